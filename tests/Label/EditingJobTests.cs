/*
 * Editing tests that drive a shown LabelDocumentForm the way the main window does. Selection is
 * set on the canvas views, mouse input comes from calling the canvas's protected handlers through
 * reflection, and modal dialogs are answered from timer ticks. Each test then checks the edited
 * elements in millimetres and, for most jobs, that one undo reverts the whole edit. The dialog
 * tests press OK and check which settings the element keeps.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using RFIDLabel;
using RFIDLabel.Commands;
using RFIDLabel.Forms;
using Xunit;

namespace Tests.Label
{
    /// <summary>
    /// Editing jobs as the main window runs them: through LabelDocumentForm and its canvas.
    /// </summary>
    public class EditingJobTests
    {
        /// <summary>
        /// Shows the form at 900 × 600 so that its controls have handles and sizes before the test
        /// converts millimetres to canvas pixels. The caller owns and disposes the form.
        /// </summary>
        internal static LabelDocumentForm Open(params LabelElement[] elements)
        {
            var document = new LabelDocument { Title = "Edit", WidthInMm = 80, HeightInMm = 40 };
            foreach (var element in elements) document.AddElement(element);
            var form = new LabelDocumentForm(document) { Size = new Size(900, 600) };
            form.Show();
            return form;
        }

        private static void Select(LabelDocumentForm form, params LabelElement[] elements)
        {
            // Sets every view's flag, so views of elements that were not passed are deselected
            // rather than left as they were.
            foreach (var view in form.labelCanvas.ElementViews)
                view.Selected = elements.Contains(view.Element);
        }

        private static void Mouse(Control control, string method, Point at)
        {
            // OnMouseDown, OnMouseMove and OnMouseUp are protected, so they are found by name and
            // invoked as one left-button press at the given client point. This raises the same
            // events a real pointer would, without moving it.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
        }

        /// <summary>
        /// Searches all descendants by name and takes the first match; a missing control makes the
        /// indexer throw.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];

        /// <summary>
        /// A blank bitmap encoded as PNG bytes, used as a readable image whose pixel size the tests
        /// convert to millimetres.
        /// </summary>
        private static byte[] Png(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Paints the control as a repaint would, which throws on a disposed image.
        /// </summary>
        private static void Paint(Control control)
        {
            using (var bitmap = new Bitmap(control.Width, control.Height))
                control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
        }

        [Fact]
        public void LabelSetupAppliesChangedSettingsAsOneUndoStep()
        {
            using (var form = Open(new TextElement()))
            {
                string id = form.Document.Id;
                // An unchanged clone is expected to push nothing onto the undo stack.
                form.UpdateDocument((LabelDocument)form.Document.Clone());
                Assert.False(form.UndoManager.CanUndo);

                var copy = (LabelDocument)form.Document.Clone();
                // Changing only the width is expected to keep the document's Id and its single
                // element, and one undo returns the width to 80.
                copy.WidthInMm = 50;
                form.UpdateDocument(copy);
                Assert.Equal(50, form.Document.WidthInMm);
                Assert.Equal(id, form.Document.Id);
                Assert.Single(form.Document.Elements);
                form.UndoManager.Undo();
                Assert.Equal(80, form.Document.WidthInMm);
            }
        }

        [Fact]
        public void RotatingTheLabelKeepsEveryElementInPlace()
        {
            var box = new GraphicElement { Shape = GraphicShape.Rectangle, LocationInMm = new PointF(10, 5), SizeInMm = new SizeF(20, 10) };
            var line = new GraphicElement { Shape = GraphicShape.Line };
            line.LineStart = new PointF(10, 30);
            line.LineEnd = new PointF(40, 30);
            using (var form = Open(box, line))
            {
                // Turning the 80 × 40 mm label by 90° gives 40 × 80, and each point (x, y) moves
                // to (40 − y, x). So the line from (10, 30) to (40, 30) becomes (10, 10) to (10,
                // 40).
                form.RotateLabel(90);
                Assert.Equal(new SizeF(40, 80), new SizeF(form.Document.WidthInMm, form.Document.HeightInMm));
                // Old centre (20, 10) turns to (40 - 10, 20).
                var bounds = box.GetRotatedBounds();
                // The centre is the location plus the middle of the rotated bounds, which are
                // added to the location here.
                Assert.Equal(30, box.LocationInMm.X + bounds.X + bounds.Width / 2, 3);
                Assert.Equal(20, box.LocationInMm.Y + bounds.Y + bounds.Height / 2, 3);
                Assert.Equal(new PointF(10, 10), line.LineStart);
                Assert.Equal(new PointF(10, 40), line.LineEnd);

                // One undo restores the size and the old positions of both elements, so the
                // rotation is a single step.
                form.UndoManager.Undo();
                Assert.Equal(80, form.Document.WidthInMm);
                Assert.Equal(new PointF(10, 30), line.LineStart);
                Assert.Equal(new PointF(10, 5), box.LocationInMm);
            }
        }

        [Fact]
        public void BarcodeContentIsTypedIntoItsDialogFromTheCanvas()
        {
            var barcode = new BarcodeElement { Content = "12345678", LocationInMm = new PointF(5, 5), SizeInMm = new SizeF(40, 15) };
            using (var form = Open(barcode))
            using (var answer = new Timer { Interval = 100, Enabled = true })
            {
                var canvas = form.labelCanvas;
                canvas.Refresh();
                // OnDoubleClick below opens the dialog and the test reads the result right after
                // it, so the timer answers the dialog. Each tick returns until the dialog is open,
                // then stops the timer so that it answers once.
                answer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<BarcodeSettingsDialog>().FirstOrDefault();
                    if (dialog == null) return;
                    answer.Stop();
                    // The user clicks where the value box shows and types.
                    var value = dialog.Controls.Find("txtValue", true)[0];
                    var at = value.PointToScreen(new Point(value.Width / 2, value.Height / 2));
                    Control hit = dialog;
                    // Walks down from the dialog through GetChildAtPoint until no child lies under
                    // the point, so hit ends as the deepest control there. Text is typed only if
                    // that control is a text box, which checks that no other control covers the
                    // value box.
                    for (var child = hit; child != null; child = hit.GetChildAtPoint(hit.PointToClient(at))) hit = child;
                    if (hit is TextBox box) box.Text = "ABC-123";
                    ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
                };
                var paper = canvas.GetPaperPositionInCanvas();
                // EventArgs carry no position, so the cursor is put over the barcode, 60 pixels
                // into the paper from its corner, before the double click is raised.
                Cursor.Position = canvas.PointToScreen(new Point((int)paper.X + 60, (int)paper.Y + 60));
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(canvas, new object[] { System.EventArgs.Empty });
                Assert.Equal("ABC-123", barcode.Content);
            }
        }

        [Fact]
        public void ShapeToolAddsOnDragButNotOnClick()
        {
            using (var form = Open())
            {
                var canvas = form.labelCanvas;
                var paper = canvas.GetPaperPositionInCanvas();
                var at = new Point((int)paper.X + 40, (int)paper.Y + 40);
                // A press and release at one point with the graphic tool must add nothing.
                form.CurrentTool = LabelDocumentForm.ToolType.Graphic;
                Mouse(canvas, "OnMouseDown", at);
                Mouse(canvas, "OnMouseUp", at);
                Assert.Empty(form.Document.Elements);

                // The tool is chosen again before the drag, so the drag does not depend on the
                // state the click left.
                form.CurrentTool = LabelDocumentForm.ToolType.Graphic;
                var to = new Point(at.X + 120, at.Y + 60);
                Mouse(canvas, "OnMouseDown", at);
                Mouse(canvas, "OnMouseMove", to);
                Mouse(canvas, "OnMouseUp", to);
                var shape = Assert.IsType<GraphicElement>(Assert.Single(form.Document.Elements));
                // 120 canvas pixels divided by the zoom are screen pixels, and at 96 per inch that
                // is 120 / Zoom × 25.4 / 96 mm, or 31.75 mm at zoom 1. One undo then removes the
                // new shape.
                Assert.Equal(120 / canvas.Zoom * 25.4f / 96f, shape.SizeInMm.Width, 1);
                form.UndoManager.Undo();
                Assert.Empty(form.Document.Elements);
            }
        }

        [Fact]
        public void CircleStartAngleDragIsOneUndoStep()
        {
            var text = new TextElement { Text = "ABCDEF", TextFormatType = TextElement.TextType.Circular, LocationInMm = new PointF(10, 5) };
            using (var form = Open(text))
            {
                var canvas = form.labelCanvas;
                canvas.Refresh();
                Select(form, text);
                var paper = canvas.GetPaperPositionInCanvas();
                // Maps millimetres to a canvas point: the paper origin plus pixels times zoom,
                // plus half a zoom step so the point falls in the middle of the scaled pixel.
                Point At(float xMm, float yMm) => new Point(
                    (int)(paper.X + RFIDLabel.Utils.UnitConverter.MmToPx(xMm) * canvas.Zoom + canvas.Zoom / 2),
                    (int)(paper.Y + RFIDLabel.Utils.UnitConverter.MmToPx(yMm) * canvas.Zoom + canvas.Zoom / 2));
                var box = new RectangleF(text.LocationInMm, text.SizeInMm);
                // The drag is pressed at the top centre of the element's box and released right of
                // its middle height, a quarter turn clockwise about the centre. The test expects
                // this as a start angle of 90°, and one undo returns it to 0.
                Mouse(canvas, "OnMouseDown", At(box.X + box.Width / 2, box.Y));
                Mouse(canvas, "OnMouseMove", At(box.Right + 5, box.Y + box.Height / 2));
                Mouse(canvas, "OnMouseUp", At(box.Right + 5, box.Y + box.Height / 2));
                Assert.Equal(90, text.CircularStartAngle, 0);
                form.UndoManager.Undo();
                Assert.Equal(0, text.CircularStartAngle);
            }
        }

        [Fact]
        public void ClicksSelectAShapeByItsOutlineAndHandleDragsKeepBarcodeSettings()
        {
            var frame = new GraphicElement { Shape = GraphicShape.RoundedRectangle, CornerRadiusInMm = 0, LocationInMm = new PointF(5, 5), SizeInMm = new SizeF(20, 10) };
            var barcode = new BarcodeElement { Content = "12345678", UseSmoothScaling = true, LocationInMm = new PointF(40, 5), SizeInMm = new SizeF(30, 15) };
            using (var form = Open(frame, barcode))
            {
                var canvas = form.labelCanvas;
                canvas.Refresh();
                var paper = canvas.GetPaperPositionInCanvas();
                // Rounds instead of adding half a step. px offsets the point in unscaled pixels,
                // so −0.5 moves it half a pixel back inside the barcode's corner.
                Point At(float xMm, float yMm, float px = 0) => new Point(
                    (int)System.Math.Round(paper.X + (RFIDLabel.Utils.UnitConverter.MmToPx(xMm) + px) * canvas.Zoom),
                    (int)System.Math.Round(paper.Y + (RFIDLabel.Utils.UnitConverter.MmToPx(yMm) + px) * canvas.Zoom));
                void Click(Point at) { Mouse(canvas, "OnMouseDown", at); Mouse(canvas, "OnMouseUp", at); }

                // With corner radius 0 the frame spans 5 to 25 mm by 5 to 15 mm, so (5, 10) lies
                // on its left edge halfway down.
                Click(At(5, 10));
                Assert.True(canvas.ElementViews.Single(v => v.Element == frame).Selected);

                // (55, 12) lies inside the barcode, which spans 40 to 70 by 5 to 20 mm, and
                // selects it. (70, 20) is its bottom-right corner, dragged 40 pixels right to
                // widen it past its 30 mm.
                Click(At(55, 12));
                var corner = At(70, 20, -0.5f);
                Mouse(canvas, "OnMouseDown", corner);
                Mouse(canvas, "OnMouseMove", new Point(corner.X + 40, corner.Y));
                Mouse(canvas, "OnMouseUp", new Point(corner.X + 40, corner.Y));
                Assert.True(barcode.SizeInMm.Width > 31);
                Assert.True(barcode.UseSmoothScaling);
            }
        }

        [Fact]
        public void AlignDistributeAndCenterMoveTheSelectionUndoably()
        {
            var a = new GraphicElement { Shape = GraphicShape.Rectangle, LocationInMm = new PointF(0, 0), SizeInMm = new SizeF(10, 5) };
            var b = new GraphicElement { Shape = GraphicShape.Rectangle, LocationInMm = new PointF(30, 10), SizeInMm = new SizeF(10, 5) };
            var c = new GraphicElement { Shape = GraphicShape.Rectangle, LocationInMm = new PointF(80, 20), SizeInMm = new SizeF(20, 5) };
            using (var form = Open(a, b, c))
            {
                Select(form, a, b, c);
                // With widths 10, 10 and 20 between 0 and 100 mm, 60 mm of space remains. It is
                // split into two 30 mm gaps, so b moves to 10 + 30 = 40.
                form.DistributeHorizontal();
                Assert.Equal(40, b.LocationInMm.X, 3);
                // AlignTop brings each top to 0, the highest of them; one undo reverts the align
                // and puts c back at 20.
                form.AlignTop();
                Assert.All(new[] { a, b, c }, e => Assert.Equal(0, e.LocationInMm.Y, 3));
                form.UndoManager.Undo();
                Assert.Equal(20, c.LocationInMm.Y, 3);

                Select(form, a);
                // The label is 80 mm wide, so the 10 mm box is centred at (80 − 10) / 2 = 35.
                form.CenterHorizontallyOnLabel();
                Assert.Equal(35, a.LocationInMm.X, 3);
            }
        }

        [Fact]
        public void ArrowKeysNudgeAndCutPasteDeleteAreUndoable()
        {
            var text = new TextElement { Text = "A", LocationInMm = new PointF(10, 10) };
            using (var form = Open(text))
            {
                Select(form, text);
                // The plain arrow nudges 0.2 mm and Shift with the arrow nudges 5 mm: X goes from
                // 10 to 10.2 and Y from 10 to 15, and the text keeps AutoSize on.
                Assert.True(form.labelCanvas.HandleKey(Keys.Right));
                Assert.True(form.labelCanvas.HandleKey(Keys.Down | Keys.Shift));
                Assert.Equal(10.2f, text.LocationInMm.X, 3);
                Assert.Equal(15f, text.LocationInMm.Y, 3);
                Assert.True(text.AutoSize);

                form.Cut();
                Assert.Empty(form.Document.Elements);
                // The pasted copy gets a new Id and lands 5 mm right of the cut element, going
                // from 10.2 to 15.2.
                form.Paste();
                var pasted = Assert.IsType<TextElement>(Assert.Single(form.Document.Elements));
                Assert.NotEqual(text.Id, pasted.Id);
                Assert.Equal(15.2f, pasted.LocationInMm.X, 3);
                form.Delete();
                Assert.Empty(form.Document.Elements);
                // The three undos revert Delete, Paste and Cut in that order, which brings back
                // the original instance; Redo then repeats the Cut.
                form.UndoManager.Undo();
                form.UndoManager.Undo();
                form.UndoManager.Undo();
                Assert.Same(text, Assert.Single(form.Document.Elements));
                form.UndoManager.Redo();
                Assert.Empty(form.Document.Elements);
            }
        }

        [Fact]
        public void PastedRfidElementsStackBelowTheOthers()
        {
            var first = new RFIDElement();
            var second = new RFIDElement();
            using (var form = Open(first))
            {
                // NextRfidLocation places the second RFID element below the first. The gap between
                // them is the step that the pasted copies are expected to keep.
                second.LocationInMm = form.NextRfidLocation(second);
                form.Document.AddElement(second);
                Select(form, first, second);
                form.Copy();
                form.Paste();
                float step = second.LocationInMm.Y - first.LocationInMm.Y;
                Assert.True(step > 0);
                // Pasted elements follow the two originals in Elements, so Skip(2) leaves the
                // copies, stacked one and two steps below the second original.
                var pasted = form.Document.Elements.OfType<RFIDElement>().Skip(2).ToList();
                Assert.Equal(2, pasted.Count);
                Assert.Equal(second.LocationInMm.Y + step, pasted[0].LocationInMm.Y, 3);
                Assert.Equal(second.LocationInMm.Y + 2 * step, pasted[1].LocationInMm.Y, 3);
            }
        }

        [Fact]
        public void TextDialogKeepsEverySettingItShowsAndWritesTheText()
        {
            var text = new TextElement
            {
                TextFormatType = TextElement.TextType.Circular, CircularRadius = 7.5f, CircularStartAngle = 30,
                CircularDirection = TextElement.CircularDirectionType.CounterClockwise, LineSpacing = TextElement.LineSpacingType.Double,
                CharSpacing = 0.4f, UseCharTemplate = true, CharTemplate = "No.%", HasOutline = true, AutoSize = false, TextColor = Color.Red
            };
            text.DataSource.Segments.Add(new DataSourceSegment { Type = DataSourceType.Constant, Value = "42" });
            using (var form = Open(text))
            {
                // The expected JSON is the element as it was, with Text set to "42", the value its
                // constant segment makes; pressing OK must change nothing else.
                var before = text.Serialize();
                before["Text"] = "42";
                using (var dialog = new TextInputDialog(text))
                {
                    dialog.Show();
                    ((Button)dialog.AcceptButton).PerformClick();
                }
                Assert.True(JToken.DeepEquals(before, text.Serialize()), text.Serialize().ToString());
                // The template "No.%" puts the text where % stands, giving "No.42".
                Assert.Equal("No.42", text.GetFormattedText());
            }
        }

        [Fact]
        public void ImageDialogKeepsTheFixedImageThroughTheDatabaseTabAndAFileThatIsNoImage()
        {
            string base64 = Convert.ToBase64String(Png(120, 60)), broken = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            File.WriteAllBytes(broken, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            var image = new ImageElement { Base64Data = base64, SourcePath = "logo.png" };
            using (var form = Open(image))
            using (var dialog = new ImageSettingsDialog(image))
            using (var answer = new Timer { Interval = 100 })
            {
                dialog.Show();
                var tabs = Find<TabControl>(dialog, "tabControlSource");
                // Switching to the database tab and back must keep the fixed image in the original
                // preview.
                tabs.SelectedIndex = 1;
                tabs.SelectedIndex = 0;
                Assert.NotNull(Find<PictureBox>(dialog, "picOriginal").Image);
                // 120 px at 300 dpi is 10.16 mm.
                Find<TextBox>(dialog, "numWidthPercent").Text = "50";
                // Half of 10.16 mm is 5.08 mm. The expected text is formatted with F2 under the
                // current culture, so the decimal separator matches the box.
                Assert.Equal(5.08f.ToString("F2"), Find<TextBox>(dialog, "numWidth").Text);

                // The file dialog is answered on each tick until Browse returns, as it may not take
                // the first answer while it is still filling its list. Mono's file dialog opens in
                // the folder it used last, and hangs on one that is gone: it starts in the tests'.
                answer.Tick += (s, e) =>
                {
                    // The file dialog is recognised as the visible form, other than the settings
                    // dialog, that has an accept button; the broken file's path goes into its
                    // editable combo box.
                    var open = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.AcceptButton != null && f != dialog && f.Visible);
                    if (open == null) return;
                    open.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = broken;
                    ((Button)open.AcceptButton).PerformClick();
                };
                // The null-conditional calls do nothing where the MWFConfig type is absent.
                typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig")?.GetMethod("SetValue")?.Invoke(null, new object[] { "FileDialog", "LastFolder", AppDomain.CurrentDomain.BaseDirectory });
                answer.Start();
                Find<Button>(dialog, "btnBrowse").PerformClick();
                answer.Stop();
                // After the eight bytes that are no image were chosen, the preview is painted. OK
                // must then keep the old image data and source path.
                Paint(Find<PictureBox>(dialog, "picOriginal"));
                Find<Button>(dialog, "btnOK").PerformClick();
                Assert.Equal(base64, image.Base64Data);
                Assert.Equal("logo.png", image.SourcePath);
            }
            File.Delete(broken);
        }

        [Fact]
        public void ImageDialogDropsADatabaseImageThatIsMissingOrNoImage()
        {
            // Three folders are tried: good holds a PNG named after the record's code, broken
            // holds eight bytes that are no image, and empty holds nothing.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), workbook = DataTests.WriteWorkbook();
            string good = Directory.CreateDirectory(Path.Combine(root, "good")).FullName;
            string broken = Directory.CreateDirectory(Path.Combine(root, "broken")).FullName;
            string empty = Directory.CreateDirectory(Path.Combine(root, "empty")).FullName;
            // The first record's Code is A100.
            File.WriteAllBytes(Path.Combine(good, "A100"), Png(120, 60));
            File.WriteAllBytes(Path.Combine(broken, "A100"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            var image = new ImageElement { IsDatabaseLinked = true, DatabaseField = "Code", ImageBaseDirectory = good };
            using (var form = Open(image))
            {
                form.LoadDatabase(workbook, "Parts", true);
                using (var dialog = new ImageSettingsDialog(image))
                {
                    dialog.Show();
                    var folder = Find<TextBox>(dialog, "txtImageDir");
                    var processed = Find<PictureBox>(dialog, "picProcessed");
                    // With the database bound and the good folder set, the processed preview shows
                    // the record's image.
                    Assert.NotNull(processed.Image);
                    // A folder that lacks the file must still leave the preview paintable.
                    folder.Text = empty;
                    Paint(processed);
                    folder.Text = good;
                    folder.Text = broken;
                    // With the broken file no image size is known, and after a 10 mm width is
                    // entered the test expects the width percentage to read 0.00.
                    Find<TextBox>(dialog, "numWidth").Text = "10";
                    Assert.Equal(0f.ToString("F2"), Find<TextBox>(dialog, "numWidthPercent").Text);
                    Paint(processed);
                }
            }
            File.Delete(workbook);
            Directory.Delete(root, true);
        }

        [Fact]
        public void RfidDialogKeepsReadBankAndKeyPasswords()
        {
            // Pressing OK without edits must keep the read bank and both new key passwords; the OK
            // button is taken from the dialog's non-public btnOK field.
            var rfid = new RFIDElement { ReadBank = "USER", KeyANewPwd = "A1A1A1A1A1A1", KeyBNewPwd = "B2B2B2B2B2B2" };
            using (var form = Open(rfid))
            using (var dialog = new RFIDSettingsDialog(rfid))
            {
                dialog.Show();
                ((Button)typeof(RFIDSettingsDialog).GetField("btnOK", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
                Assert.Equal("USER", rfid.ReadBank);
                Assert.Equal("A1A1A1A1A1A1", rfid.KeyANewPwd);
                Assert.Equal("B2B2B2B2B2B2", rfid.KeyBNewPwd);
            }
        }

        [Fact]
        public void RfidDialogTakesTheKillPasswordFromAChosenColumn()
        {
            var document = new LabelDocument { DatabaseColumns = new System.Collections.Generic.List<string> { "Code", "Kill", "IsSelected" } };
            // The element is linked to a document with the columns Code, Kill and IsSelected.
            // Choosing Kill and pressing OK is expected to store that column and mark the kill
            // password as taken from the database.
            var rfid = new RFIDElement { ParentDocument = document, UseKillPwd = true };
            using (var dialog = new RFIDSettingsDialog(rfid))
            {
                dialog.Show();
                ((ComboBox)dialog.Controls.Find("cmbKillPwdField", true).Single()).SelectedItem = "Kill";
                ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
            }
            Assert.Equal("Kill", rfid.KillPwdField);
            Assert.True(rfid.KillPwdFromDb);
        }
    }
}
