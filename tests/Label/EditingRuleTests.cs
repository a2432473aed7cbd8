/*
 * Checks editing rules of the label model. A document holding text, barcode, two graphic, image
 * and RFID elements must round-trip through JSON under a comma-decimal culture, and a graphic with
 * an unreadable value must be dropped on load. Barcode content must come out padded and
 * check-digited. Transform and macro commands must undo in the right order through
 * UndoRedoManager. Rendering is checked by drawing into white bitmaps at 96 dpi with Draw and
 * counting dark pixels along rows with Ink. Tests that switch the thread culture restore it in
 * finally, so later tests on the same thread keep the original culture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using RFIDLabel;
using RFIDLabel.Commands;
using RFIDLabel.Forms;
using Xunit;

namespace Tests.Label
{
    /// <summary>
    /// Rules the editing jobs rest on: saving each element type, the command classes, barcode
    /// content and the drawing of elements.
    /// </summary>
    public class EditingRuleTests
    {
        /// <summary>
        /// Builds a tiny real PNG (4×2 pixels, one of them black) and returns it as base64, so the
        /// ImageElement has image data to save and reload.
        /// </summary>
        private static string PngBase64()
        {
            using (var bitmap = new Bitmap(4, 2))
            using (var stream = new MemoryStream())
            {
                bitmap.SetPixel(1, 1, Color.Black);
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        [Fact]
        public void EveryElementTypeSurvivesSaveAndLoadInAnyCulture()
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            // de-DE writes 0.5 as "0,5", so any float saved or parsed with the current culture
            // instead of an invariant one would break the round trip.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var document = new LabelDocument { Title = "All", WidthInMm = 70, HeightInMm = 30 };
                document.AddElement(new TextElement { Text = "Ä1", CharSpacing = 0.5f, HorizontalScale = 0.75f, TextFormatType = TextElement.TextType.Circular, CircularRadius = 6.5f });
                document.AddElement(new BarcodeElement { Content = "4006381333931", Symbology = BarcodeSymbology.EAN13, TextPosition = BarcodeTextPosition.Above, GuardBarOffsetMm = 0.5f });
                var line = new GraphicElement { Shape = GraphicShape.Line, LineStyle = DashStyle.Dot, Color = Color.Red };
                line.LineStart = new PointF(1, 2);
                line.LineEnd = new PointF(21, 12);
                document.AddElement(line);
                document.AddElement(new GraphicElement { Shape = GraphicShape.RoundedRectangle, FillGraphic = true, CornerRadiusInMm = 1.5f });
                document.AddElement(new ImageElement { Base64Data = PngBase64(), ProcessingMethod = ImageProcessingenum.HalfToneFloydSteinberg, SourcePath = "", DatabaseField = "", ImageBaseDirectory = "" });
                document.AddElement(new RFIDElement { ReadBank = "EPC", KeyANewPwd = "FFFFFFFFFFFF", WriteDataType = RFIDWriteDataTypeent.Text });

                var json = document.Serialize();
                var loaded = new LabelDocument();
                Assert.True(loaded.Deserialize(JObject.Parse(json.ToString())));
                // DeepEquals compares the whole JSON tree; the message argument prints the
                // reloaded JSON when the comparison fails.
                Assert.True(JToken.DeepEquals(json, loaded.Serialize()), loaded.Serialize().ToString());
                // Spot checks follow because DeepEquals alone would still pass if a value were
                // lost both when saving and when loading.
                var text = Assert.IsType<TextElement>(loaded.Elements[0]);
                Assert.Equal(0.5f, text.CharSpacing);
                Assert.Equal(0.75f, text.HorizontalScale);
                Assert.Equal(new PointF(21, 12), ((GraphicElement)loaded.Elements[2]).LineEnd);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void TableDialogAcceptsItsDefaultLineWidthInAnyCulture()
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Show creates the dialog's controls, so clicking OK runs with the default
                // line-width text as the dialog fills it in. Under de-DE that text must parse back
                // to 0.4.
                using (var dialog = new TableSettingsDialog(50, 20))
                {
                    dialog.Show();
                    ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    Assert.Equal(0.4f, dialog.LineWidth);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void AGraphicWithABadValueIsLeftOutOnLoad()
        {
            var document = new LabelDocument();
            document.AddElement(new GraphicElement());
            document.AddElement(new TextElement());
            var json = document.Serialize();
            // Replaces the first element's colour with text no colour parser accepts. The load is
            // expected to skip that graphic and keep the text element after it.
            json["Elements"][0]["Color"] = "not a colour";
            var loaded = new LabelDocument();
            loaded.Deserialize(json);
            Assert.IsType<TextElement>(Assert.Single(loaded.Elements));
        }

        [Fact]
        public void DigitPairSymbologiesKeepEveryDigit()
        {
            // Expected outputs: 13 digits gain one check digit (…123 → …1231); "123" is
            // left-padded with zeros to 13 digits and then gets check digit 6. For Interleaved 2
            // of 5, "1a23" loses the letter and the odd-length "123" gains a leading zero, giving
            // "0123".
            Assert.Equal("12345678901231", new BarcodeElement { Symbology = BarcodeSymbology.ITF14, Content = "1234567890123" }.GetFullRenderText());
            Assert.Equal("00000000001236", new BarcodeElement { Symbology = BarcodeSymbology.ITF14, Content = "123" }.GetFullRenderText());
            Assert.Equal("0123", new BarcodeElement { Symbology = BarcodeSymbology.Interleaved2of5, Content = "1a23" }.GetFullRenderText());
        }

        [Fact]
        public void MovesKeepTextAutoSizeWhileResizesEndIt()
        {
            var text = new TextElement { LocationInMm = new PointF(1, 1), SizeInMm = new SizeF(10, 5) };
            var manager = new UndoRedoManager();
            // Only the location changes (x 1 → 4) and the size stays the same, so AutoSize must
            // stay on.
            manager.ExecuteCommand(new TransformElementCommand(text, text.LocationInMm, text.SizeInMm, new PointF(4, 1), text.SizeInMm));
            Assert.True(text.AutoSize);
            // Width changes from 10 to 20 mm, which must switch AutoSize off. Undo must restore
            // both the width and the AutoSize flag.
            manager.ExecuteCommand(new TransformElementCommand(text, text.LocationInMm, text.SizeInMm, text.LocationInMm, new SizeF(20, 5)));
            Assert.False(text.AutoSize);
            manager.Undo();
            Assert.True(text.AutoSize);
            Assert.Equal(10, text.SizeInMm.Width);
        }

        [Fact]
        public void ResizingALineScalesItsEndPointsWithItsBox()
        {
            var line = new GraphicElement { Shape = GraphicShape.Line };
            line.LineStart = new PointF(30, 5);
            line.LineEnd = new PointF(10, 5);
            // The endpoints span x 10..30, so the box is 20 wide. Widening it to 40 keeps the left
            // edge at 10 and scales each x: start 10 + (30−10)·40/20 = 50, end stays 10. The 3 mm
            // box height is centred on y 5, so the top is 3.5.
            line.SizeInMm = new SizeF(40, 3);
            Assert.Equal(new PointF(50, 5), line.LineStart);
            Assert.Equal(new PointF(10, 5), line.LineEnd);
            Assert.Equal(new RectangleF(10, 3.5f, 40, 3), new RectangleF(line.LocationInMm, line.SizeInMm));

            var manager = new UndoRedoManager();
            // Shrinking the box 10..50 to 0..20 halves the offsets: start (50−10)·20/40 = 20, end
            // 0. Undo must bring the start back to 50.
            manager.ExecuteCommand(new TransformElementCommand(line, line.LocationInMm, line.SizeInMm, new PointF(0, 3.5f), new SizeF(20, 3)));
            Assert.Equal(new PointF(20, 5), line.LineStart);
            Assert.Equal(new PointF(0, 5), line.LineEnd);
            manager.Undo();
            Assert.Equal(new PointF(50, 5), line.LineStart);
        }

        [Fact]
        public void MacroUndoesInReverseOrder()
        {
            var document = new LabelDocument();
            var text = new TextElement { Text = "old" };
            // Copies the serialized state and changes only Text in the copy. text.Serialize()
            // inside the list runs before execution, so it still captures "old" as the undo state.
            var newState = text.Serialize();
            newState["Text"] = "new";
            var manager = new UndoRedoManager();
            manager.ExecuteCommand(new MacroCommand(new List<ICommand> { new AddElementCommand(document, text), new UpdateElementCommand(text, text.Serialize(), newState) }));
            Assert.Equal("new", text.Text);
            // Undo must run the update first (Text back to "old") and then the add (document
            // empty). Redo replays them in the original order.
            manager.Undo();
            Assert.Empty(document.Elements);
            Assert.Equal("old", text.Text);
            manager.Redo();
            Assert.Equal("new", Assert.IsType<TextElement>(Assert.Single(document.Elements)).Text);
        }

        /// <summary>
        /// Fixes the bitmap at 96 dpi to match the dpi passed to the renderer, and clears it to
        /// white so only drawn pixels count as ink. The caller disposes the returned bitmap.
        /// </summary>
        private static Bitmap Draw(Action<Graphics> draw, int width, int height)
        {
            var bitmap = new Bitmap(width, height);
            bitmap.SetResolution(96, 96);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                draw(g);
            }
            return bitmap;
        }

        /// <summary>
        /// Counts pixels in columns x0 up to but not including x1 on row y whose brightness is
        /// below one half.
        /// </summary>
        private static int Ink(Bitmap bitmap, int x0, int x1, int y)
        {
            int n = 0;
            for (int x = x0; x < x1; x++) if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f) n++;
            return n;
        }

        [Fact]
        public void BarcodesSpanTheirWidthWithTextAndGuards()
        {
            // 20 mm at 96 dpi is 75.6 px; bars 10 mm high, text below.
            var code = new BarcodeElement { Symbology = BarcodeSymbology.Code128Auto, Content = "ABC123", SizeInMm = new SizeF(20, 15), BarcodeHeightMm = 10, TextPosition = BarcodeTextPosition.Below };
            using (var bitmap = Draw(g => ElementRenderer.DrawBarcodeElement(g, code, 96), 80, 60))
            {
                // 20 mm is 75.6 px, so ink in columns 0..2 and 72..75 on row 10 shows the bars
                // reach both ends of the box.
                Assert.True(Ink(bitmap, 0, 3, 10) > 0);
                Assert.True(Ink(bitmap, 72, 76, 10) > 0);
                int textInk = 0;
                // Bars end at 10 mm = 37.8 px, so rows 39..56 lie below them and inside the 15 mm
                // (56.7 px) box, where the text must show.
                for (int y = 39; y < 57; y++) textInk += Ink(bitmap, 0, 80, y);
                Assert.True(textInk > 0);
            }

            // EAN-13: the start guard reaches below the data bars, where the digits sit.
            var ean = new BarcodeElement { Symbology = BarcodeSymbology.EAN13, Content = "400638133393", SizeInMm = new SizeF(40, 15), BarcodeHeightMm = 10, TextPosition = BarcodeTextPosition.Below };
            using (var bitmap = Draw(g => ElementRenderer.DrawBarcodeElement(g, ean, 96), 160, 60))
            {
                // Treats the 151.2 px width (40 mm) as 102 equal modules and samples the middle of
                // module 7, where the start guard's first bar is expected. Row 41 lies below the
                // 37.8 px bar height.
                float modW = 151.2f / 102;
                int guardX = (int)(7 * modW + modW / 2);
                Assert.True(bitmap.GetPixel(guardX, 41).GetBrightness() < 0.5f);
                // Row 38 across modules 13..44 must be empty: the data bars stop at the bar height
                // while the guards run on lower.
                Assert.Equal(0, Ink(bitmap, (int)(13 * modW), (int)(45 * modW), 38));
            }
        }

        [Fact]
        public void SymbologiesWithoutAnEncoderAreDrawnAsAMarkedFrame()
        {
            var code = new BarcodeElement { Symbology = BarcodeSymbology.Code11, Content = "123", SizeInMm = new SizeF(20, 10), BarcodeHeightMm = 10, TextPosition = BarcodeTextPosition.None };
            using (var bitmap = Draw(g => ElementRenderer.DrawBarcodeElement(g, code, 96), 80, 40))
            {
                // Column 0 at mid-height (20 of the 37.8 px box) must be strongly red, the colour
                // of the frame drawn in place of bars.
                var corner = bitmap.GetPixel(0, 20);
                Assert.True(corner.R > 200 && corner.G < 80);
            }
        }

        [Fact]
        public void HorizontalScaleSqueezesTheText()
        {
            // Returns the rightmost dark column for six wide letters drawn at the given horizontal
            // scale. Half scale must give 40–60 % of the full-scale width.
            Func<float, int> width = scale =>
            {
                var text = new TextElement { Text = "MMMMMM", FontSize = 20, HorizontalScale = scale };
                using (var bitmap = Draw(g => ElementRenderer.DrawTextElement(g, text, 96), 300, 60))
                {
                    int right = 0;
                    for (int y = 0; y < 60; y++)
                        for (int x = 0; x < 300; x++)
                            if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f) right = Math.Max(right, x);
                    return right;
                }
            };
            Assert.InRange(width(0.5f) / (float)width(1f), 0.4f, 0.6f);
        }

        [Fact]
        public void WordWrapTextBreaksAtItsBoxWidth()
        {
            var text = new TextElement { Text = "MMM MMM MMM", FontSize = 20, AutoSize = false, SizeInMm = new SizeF(20, 40), TextFormatType = TextElement.TextType.MultiLine, AutoFitMode = TextElement.AutoFitModeType.WordWrap };
            using (var bitmap = Draw(g => ElementRenderer.DrawTextElement(g, text, 96), 300, 160))
            {
                int right = 0, bottom = 0;
                for (int y = 0; y < 160; y++)
                    for (int x = 0; x < 300; x++)
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f) { right = Math.Max(right, x); bottom = Math.Max(bottom, y); }
                // 20 mm is 75.6 px: one word a line, three lines.
                Assert.InRange(right, 1, 76);
                // A bottom beyond 80 px needs the words stacked on several lines rather than one.
                Assert.True(bottom > 80, bottom.ToString());
            }
        }

        [Fact]
        public void GraphicDialogEditsALineByItsEndPoints()
        {
            var line = new GraphicElement { Shape = GraphicShape.Line };
            line.LineStart = new PointF(10, 10);
            line.LineEnd = new PointF(40, 50);
            using (var dialog = new GraphicSettingsDialog(line))
            {
                dialog.Show();
                // The dialog's controls are private fields, read by reflection after Show has
                // created them.
                var length = (TextBox)typeof(GraphicSettingsDialog).GetField("txtLength", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                // The endpoints differ by (30, 40), so the length is 50. F2 uses the current
                // culture, matching the dialog's text in any culture.
                Assert.Equal((50.0).ToString("F2"), length.Text);
                length.Text = (100.0).ToString("F2");
                ((Button)typeof(GraphicSettingsDialog).GetField("btnOK", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
            }
            // OK edits the line in place. The start stays put and the end moves along the same
            // direction to double length: (10 + 30·2, 10 + 40·2) = (70, 90).
            Assert.Equal(new PointF(10, 10), line.LineStart);
            Assert.Equal(70, line.LineEnd.X, 3);
            Assert.Equal(90, line.LineEnd.Y, 3);
        }
    }
}
