/*
 * Turns label elements into GDI+ drawing at a given dpi: text glyph by glyph from rectangles laid
 * out by TextLayoutHelper, barcodes from a ZXing.Net bit matrix, shapes as paths, and images
 * scaled into their box. Each public Draw method works in the element's own frame, from (0,0) to
 * its size converted from millimetres. Methods that change Graphics settings restore them before
 * returning. Barcode drawing calls Encode, which sets the writer hints and maps the symbology
 * through MapToZXingFormat, then takes a 2D, linear or placeholder path. DrawChars draws both the
 * digits under EAN/UPC bars and ordinary barcode text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using RFIDLabel.Utils;
using ZXing;
using ZXing.Common;
using ZXing.QrCode.Internal;

namespace RFIDLabel
{
    /// <summary>
    /// Draws each element type at the origin of the given Graphics (the caller has already moved
    /// and rotated it to the element), with millimetres turned into pixels at the given dpi. The
    /// canvas views and both print paths draw through here.
    /// </summary>
    public static class ElementRenderer
    {
        /// <summary>
        /// Draws the formatted text one glyph at a time. Given charRects are reused only when there
        /// is exactly one per character of the current text; otherwise the rects are recomputed by
        /// the circular or normal layout, so a list left over from before an edit is ignored rather
        /// than misplacing glyphs.
        /// </summary>
        public static void DrawTextElement(Graphics g, TextElement element, float dpi, List<RectangleF> charRects = null)
        {
            string text = element.GetFormattedText();
            // Empty text draws nothing at all, not even the black background or the outline.
            if (string.IsNullOrEmpty(text)) return;
            // A hidden text (only the canvas draws it) shows in light gray, as TextView prepares it.
            Color color = element.Visible ? element.TextColor : Color.LightGray;
            // The box size in pixels bounds the black background and the outline.
            float w = UnitConverter.MmToPx(element.SizeInMm.Width, dpi);
            float h = UnitConverter.MmToPx(element.SizeInMm.Height, dpi);
            using (var font = CreateFont(g, element.FontFamily, element.FontSize, element.FontStyle, dpi))
            using (var format = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces })
            using (var brush = new SolidBrush(element.IsBlackBgWhiteText ? Color.White : color))
            {
                // With the black background on, the element colour fills the whole box and the
                // glyphs are drawn over it in white.
                if (element.IsBlackBgWhiteText)
                    using (var bg = new SolidBrush(color))
                        g.FillRectangle(bg, 0, 0, w, h);
                bool circular = element.TextFormatType == TextElement.TextType.Circular;
                var rects = charRects != null && charRects.Count == text.Length
                    ? charRects
                    : circular
                        ? TextLayoutHelper.CalculateCircularCharRects(element, g, font, format)
                        : TextLayoutHelper.CalculateCharRects(element, g, font, format);
                // Clamped so a zero or negative HorizontalScale still gives a positive scale
                // transform.
                float scale = Math.Max(0.01f, element.HorizontalScale);
                for (int i = 0; i < text.Length && i < rects.Count; i++)
                {
                    // Characters with an empty rect, and control characters such as line breaks,
                    // get no glyph.
                    if (rects[i] == RectangleF.Empty || char.IsControl(text[i])) continue;
                    // The Restore below undoes each glyph's transforms, so every glyph starts
                    // again from the element origin.
                    var state = g.Save();
                    if (circular)
                    {
                        // Circular rects hold the point on the circle (centre at the middle of the
                        // box) and the scaled width; the glyph is centred there, turned along the
                        // circle, and straddles the path by half its height.
                        float angle = (float)(Math.Atan2(rects[i].Y, rects[i].X) * 180.0 / Math.PI) + 90f;
                        // Atan2 gives the point's direction from the centre, and adding 90 turns
                        // the glyph along the circle: a point straight above the centre (X 0, Y
                        // -r) gives -90 + 90 = 0, an upright glyph. The Inside direction adds a
                        // further half turn, so glyphs read from inside the circle.
                        if (element.CircularTextDirection == TextElement.CircularTextDirectionType.Inside) angle += 180f;
                        g.TranslateTransform(w / 2f + rects[i].X, h / 2f + rects[i].Y);
                        g.RotateTransform(angle);
                        g.ScaleTransform(scale, 1f);
                        // Width holds the scaled width, and the scale transform multiplies x
                        // again, so dividing by scale centres the glyph: with Width 6 and scale
                        // 0.5 the offset is -6, which becomes -3 after scaling, half of 6.
                        g.DrawString(text[i].ToString(), font, brush, -rects[i].Width / scale / 2f, -rects[i].Height / 2f, format);
                    }
                    else
                    {
                        // Rects are laid out unscaled; the horizontal scale squeezes positions and
                        // glyphs alike.
                        g.TranslateTransform(rects[i].X * scale, rects[i].Y);
                        // Scaling comes after the translation, so the glyph's left edge stays at
                        // its scaled position: a rect at X 20 with scale 0.5 starts at 10, and the
                        // glyph is half as wide.
                        g.ScaleTransform(scale, 1f);
                        g.DrawString(text[i].ToString(), font, brush, 0, 0, format);
                    }
                    g.Restore(state);
                }
            }
            // The outline goes on top of the text and the background, around the full box, in the
            // element's pen width and dash style.
            if (element.HasOutline)
                using (var pen = new Pen(element.OutlineColor, element.OutlineThickness) { DashStyle = element.OutlineStyle })
                    g.DrawRectangle(pen, 0, 0, w, h);
        }

        /// <summary>
        /// In pixel units the font is sized for dpi: Mono draws and measures a point font on a
        /// bitmap at 96 dpi whatever the bitmap's resolution. In point units (the driver-printer
        /// page) it is sized in world units, that is points: Mono's print surface also turns a
        /// point font's size into pixels at 96 dpi and draws those as points, 96/72 too large.
        /// </summary>
        private static Font CreateFont(Graphics g, FontFamily family, float sizePt, FontStyle style, float dpi) =>
            g.PageUnit == GraphicsUnit.Pixel ? new Font(family, sizePt * dpi / 72f, style, GraphicsUnit.Pixel)
            : new Font(family, sizePt, style, g.PageUnit == GraphicsUnit.Point ? GraphicsUnit.World : GraphicsUnit.Point);

        /// <summary>
        /// Draws the bars (or modules) of the element's content across its width and
        /// BarcodeHeightMm, and the human-readable text above or below, laid out as
        /// BarcodeElement.UpdateBarcodeHeightFromTotalHeight reserves it. EAN/UPC digits go under
        /// their bar groups with the guard bars reaching down between them. Symbologies that
        /// ZXing.Net cannot write are drawn as a crossed frame named after the symbology.
        /// </summary>
        public static void DrawBarcodeElement(Graphics g, BarcodeElement element, float dpi, bool smooth = false)
        {
            // The width and total height come from the element box. BarcodeHeightMm is the height
            // of the bars alone; the rest of the box is left for the text.
            float width = UnitConverter.MmToPx(element.SizeInMm.Width, dpi);
            float totalHeight = UnitConverter.MmToPx(element.SizeInMm.Height, dpi);
            float barHeight = UnitConverter.MmToPx(element.BarcodeHeightMm, dpi);
            // GetFullRenderText is what gets encoded; the human-readable text is read separately
            // and may differ from it.
            string content = element.GetFullRenderText();
            // Nothing is drawn for empty content, or when the box or the bars are less than one
            // pixel.
            if (string.IsNullOrEmpty(content) || width < 1 || barHeight < 1) return;
            var sym = element.Symbology;
            bool eanLayout = sym == BarcodeSymbology.EAN13 || sym == BarcodeSymbology.EAN8 || sym == BarcodeSymbology.UPCA || sym == BarcodeSymbology.UPCE;
            // With no text position the display string is empty, which turns off every text step
            // below.
            string display = element.TextPosition == BarcodeTextPosition.None ? "" : element.GetHumanReadableText();
            // Saved so that the smoothing and pixel offset modes set here are restored at the end.
            var state = g.Save();
            // Without smoothing, antialiasing is off and pixels are offset by half, so bar edges
            // stay hard; with smoothing, output is antialiased at high quality.
            g.SmoothingMode = smooth ? SmoothingMode.AntiAlias : SmoothingMode.None;
            g.PixelOffsetMode = smooth ? PixelOffsetMode.HighQuality : PixelOffsetMode.Half;
            using (var font = CreateFont(g, element.FontFamily, element.FontSize, element.FontStyle, dpi))
            using (var textBrush = new SolidBrush(element.IsBlackBgWhiteText ? Color.White : element.TextColor))
            {
                // The text height is one line of the font, or zero when there is no text.
                float textHeight = string.IsNullOrEmpty(display) ? 0f : TextLayoutHelper.LineHeight(font, g);
                // When the text sits above, the bars move down by one line plus TextOffsetMm. The
                // Max keeps a negative offset from lifting them above the top of the box.
                float barsTop = element.TextPosition == BarcodeTextPosition.Above && textHeight > 0
                    ? Math.Max(0f, textHeight + UnitConverter.MmToPx(element.TextOffsetMm, dpi)) : 0f;
                // Symbologies outside IsWritableByZXing skip encoding. They, and any content the
                // writer rejects, end up as the placeholder.
                BitMatrix matrix = IsWritableByZXing(sym) ? Encode(element, content) : null;
                if (matrix == null)
                {
                    DrawUnavailable(g, sym, width, barHeight, barsTop);
                }
                else if (matrix.Height > 1)
                {
                    // 2D symbols fill the bar area module by module; all but PDF417 keep square
                    // modules.
                    float mw = width / matrix.Width, mh = barHeight / matrix.Height;
                    // Example: a 25 by 25 QR matrix in 200 by 100 px gives module sizes of 8 by 4,
                    // so both become 4. PDF417 keeps 8 by 4 and stretches to fill the area.
                    if (sym != BarcodeSymbology.PDF417) mw = mh = Math.Min(mw, mh);
                    for (int y = 0; y < matrix.Height; y++)
                        for (int x = 0; x < matrix.Width; x++)
                            if (matrix[x, y])
                            {
                                // The dots variant draws each dark module as a circle inside its
                                // cell.
                                if (sym == BarcodeSymbology.QRCodeDots) g.FillEllipse(Brushes.Black, x * mw, barsTop + y * mh, mw, mh);
                                else g.FillRectangle(Brushes.Black, x * mw, barsTop + y * mh, mw, mh);
                            }
                }
                else
                {
                    // The EAN/UPC layout applies only when the text is below the bars and there is
                    // something to show. Text above falls back to ordinary barcode text.
                    bool ean = eanLayout && element.TextPosition == BarcodeTextPosition.Below && display.Length > 0;
                    // EAN-13, UPC-A and UPC-E keep 7 modules left of the bars for the leading
                    // digit; UPC-A and UPC-E also keep 7 on the right for the check digit.
                    int lead = ean && sym != BarcodeSymbology.EAN8 ? 7 : 0;
                    // EAN-8 gets neither side space.
                    int trail = ean && (sym == BarcodeSymbology.UPCA || sym == BarcodeSymbology.UPCE) ? 7 : 0;
                    // Example: EAN-13's 95-module row plus 7 lead modules in 204 px gives a module
                    // width of 2, with the bars starting at x 14.
                    float modW = width / (matrix.Width + lead + trail);
                    float barsStartX = lead * modW;
                    // Guard bars may reach down to the bottom of the box, less the space taken
                    // above the bars.
                    float guardHeight = ean ? totalHeight - barsTop : barHeight;
                    // Guard bars run 2 mm plus GuardBarOffsetMm below the ordinary bars. The Min
                    // at the fill below keeps them within guardHeight.
                    float guardBottom = ean ? barHeight + UnitConverter.MmToPx(2.0f + element.GuardBarOffsetMm, dpi) : barHeight;
                    for (int x = 0; x < matrix.Width; x++)
                    {
                        if (!matrix[x, 0]) continue;
                        // Each run of dark modules is filled as one rectangle.
                        int run = 1;
                        while (x + run < matrix.Width && matrix[x + run, 0]) run++;
                        // In the EAN layout only guard modules get the longer height. Every other
                        // bar, and every bar outside that layout, stops at barHeight.
                        float bottom = ean && IsGuardModule(sym, x) ? Math.Min(guardBottom, guardHeight) : barHeight;
                        // The fill's last argument is a height measured from barsTop, not a bottom
                        // coordinate.
                        g.FillRectangle(Brushes.Black, barsStartX + x * modW, barsTop, run * modW, bottom);
                        // Together with the loop's increment, this moves x to the first module
                        // after the run.
                        x += run - 1;
                    }
                    if (ean)
                    {
                        // The digit rects place each group under its half of the bars, using
                        // barsStartX and the module width. UPC-A and UPC-E also get the full width
                        // so they can place the trailing digit.
                        var rects = sym == BarcodeSymbology.EAN13 ? TextLayoutHelper.CalculateEAN13CharRects(display, g, font, 0, barsStartX, modW, totalHeight, element.TextAlignment)
                            : sym == BarcodeSymbology.EAN8 ? TextLayoutHelper.CalculateEAN8CharRects(display, g, font, 0, barsStartX, modW, totalHeight, element.TextAlignment)
                            : sym == BarcodeSymbology.UPCA ? TextLayoutHelper.CalculateUPCACharRects(display, g, font, 0, barsStartX, modW, totalHeight, width, element.TextAlignment)
                            : TextLayoutHelper.CalculateUPCECharRects(display, g, font, 0, barsStartX, modW, totalHeight, width, element.TextAlignment);
                        // When the layout returns rects, display is cleared so the general text
                        // step below does not draw the digits a second time. With no rects, the
                        // digits fall through and are drawn as ordinary text.
                        if (rects.Count > 0)
                        {
                            DrawChars(g, display, rects, 0f, font, textBrush, element.IsBlackBgWhiteText);
                            display = "";
                        }
                    }
                }
                if (display.Length > 0)
                {
                    // Other symbologies, and EAN/UPC text that did not lay out, are drawn as one
                    // line across the full width, placed by TextAlignment.
                    var rects = TextLayoutHelper.CalculateNormalBarcodeTextRects(display, g, font, width, element.TextAlignment);
                    // Text above starts at the top of the box; text below starts TextOffsetMm
                    // under the bars.
                    float top = element.TextPosition == BarcodeTextPosition.Above ? 0f : barHeight + UnitConverter.MmToPx(element.TextOffsetMm, dpi);
                    DrawChars(g, display, rects, top, font, textBrush, element.IsBlackBgWhiteText);
                }
            }
            g.Restore(state);
        }

        /// <summary>
        /// Draws each character at its rect, shifted down by top. When the black background is on,
        /// one black fill first covers the bounds that GetTextBounds gives for the rects.
        /// Characters beyond the number of rects are not drawn.
        /// </summary>
        private static void DrawChars(Graphics g, string text, List<RectangleF> rects, float top, Font font, Brush brush, bool blackBackground)
        {
            using (var format = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces })
            {
                if (blackBackground)
                {
                    var bounds = TextLayoutHelper.GetTextBounds(rects);
                    g.FillRectangle(Brushes.Black, bounds.X, top + bounds.Y, bounds.Width, bounds.Height);
                }
                for (int i = 0; i < text.Length && i < rects.Count; i++)
                    g.DrawString(text[i].ToString(), font, brush, rects[i].X, top + rects[i].Y, format);
            }
        }

        /// <summary>
        /// Start, centre and end guards of the EAN/UPC bar patterns (module indexes).
        /// </summary>
        private static bool IsGuardModule(BarcodeSymbology sym, int x)
        {
            // Indexes count modules from the matrix's first column. EAN-13 and UPC-A (the default
            // case) have 95 modules: start 0 to 2, centre 45 to 49, end 92 to 94. EAN-8 has 67,
            // with its centre at 31 to 35 and its end from 64. UPC-E has no centre guard, and its
            // end guard starts at 45.
            switch (sym)
            {
                case BarcodeSymbology.EAN8: return x < 3 || (x >= 31 && x < 36) || x >= 64;
                case BarcodeSymbology.UPCE: return x < 3 || x >= 45;
                default: return x < 3 || (x >= 45 && x < 50) || x >= 92;
            }
        }

        /// <summary>
        /// ZXing.Net 0.16.11 has no writer for these.
        /// </summary>
        private static bool IsWritableByZXing(BarcodeSymbology sym)
        {
            // Anything not listed counts as writable, including symbologies that MapToZXingFormat
            // sends to the Code 128 default.
            switch (sym)
            {
                case BarcodeSymbology.UPC2DigitExt:
                case BarcodeSymbology.UPC5DigitExt:
                case BarcodeSymbology.Industrial2of5:
                case BarcodeSymbology.Standard2of5:
                case BarcodeSymbology.Code11:
                case BarcodeSymbology.PostNet:
                case BarcodeSymbology.GS1DataBarExpandedStacked:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The smallest matrix of the content (one row for linear codes), or null when the content
        /// does not fit the symbology.
        /// </summary>
        private static BitMatrix Encode(BarcodeElement element, string content)
        {
            var sym = element.Symbology;
            var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.MARGIN, element.Margin } };
            // A null level is treated as empty, which selects the defaults below.
            string level = element.ErrorCorrectionLevel ?? "";
            switch (sym)
            {
                case BarcodeSymbology.QRCode:
                case BarcodeSymbology.QRCodeDots:
                case BarcodeSymbology.GS1_QRCode:
                    // Only the first letter counts: L, Q and H pick those levels, and anything
                    // else, including an empty string, gives M.
                    hints[EncodeHintType.ERROR_CORRECTION] = level.StartsWith("L") ? ErrorCorrectionLevel.L : level.StartsWith("Q") ? ErrorCorrectionLevel.Q : level.StartsWith("H") ? ErrorCorrectionLevel.H : ErrorCorrectionLevel.M;
                    // The character set is UTF-8 unless the element names another.
                    hints[EncodeHintType.CHARACTER_SET] = element.CharacterEncoding ?? "UTF-8";
                    break;
                case BarcodeSymbology.PDF417:
                    // PDF417 takes a numeric level. Text that does not parse leaves the writer at
                    // its own default.
                    if (int.TryParse(level, out int pdfLevel)) hints[EncodeHintType.ERROR_CORRECTION] = pdfLevel;
                    hints[EncodeHintType.CHARACTER_SET] = element.CharacterEncoding ?? "UTF-8";
                    break;
                case BarcodeSymbology.DataMatrix:
                case BarcodeSymbology.Aztec:
                    hints[EncodeHintType.CHARACTER_SET] = element.CharacterEncoding ?? "UTF-8";
                    break;
                case BarcodeSymbology.GS1_DataMatrix:
                case BarcodeSymbology.GS1_128:
                case BarcodeSymbology.EAN128Auto:
                case BarcodeSymbology.EAN128A:
                case BarcodeSymbology.EAN128B:
                case BarcodeSymbology.EAN128C:
                    // "(AI)data(AI)data": the writer adds the leading FNC1; later AIs are
                    // separated by FNC1 and the brackets are not encoded.
                    hints[EncodeHintType.GS1_FORMAT] = true;
                    // Each bracketed AI of 2 to 4 digits, in round or square brackets, becomes the
                    // FNC1 marker followed by its digits. For example, "(01)123(10)AB" becomes
                    // marker, 01123, marker, 10AB.
                    content = System.Text.RegularExpressions.Regex.Replace(content.Trim(), @"[\(\[](\d{2,4})[\)\]]", "\u00f1$1");
                    if (content.Length > 0 && content[0] == '\u00f1') content = content.Substring(1);
                    break;
            }
            try
            {
                return new MultiFormatWriter().encode(content, MapToZXingFormat(sym), 0, 0, hints);
            }
            catch (Exception)
            {
                // Any encoder exception, such as content the symbology cannot hold, becomes null,
                // and the caller then draws the placeholder.
                return null;
            }
        }

        /// <summary>
        /// Draws a red frame with both diagonals and the symbology name over the bar area. The -1
        /// keeps the right and bottom lines inside the width and height.
        /// </summary>
        private static void DrawUnavailable(Graphics g, BarcodeSymbology sym, float width, float height, float top)
        {
            using (var pen = new Pen(Color.Red))
            using (var font = new Font(FontFamily.GenericSansSerif, 7f))
            {
                g.DrawRectangle(pen, 0, top, width - 1, height - 1);
                g.DrawLine(pen, 0, top, width - 1, top + height - 1);
                g.DrawLine(pen, 0, top + height - 1, width - 1, top);
                g.DrawString(sym.ToString(), font, Brushes.Red, 2, top + 2);
            }
        }

        /// <summary>
        /// Draws the shape in the element colour. Closed shapes are either filled or outlined,
        /// never both.
        /// </summary>
        public static void DrawGraphicElement(Graphics g, GraphicElement element, float dpi)
        {
            float w = UnitConverter.MmToPx(element.SizeInMm.Width, dpi);
            float h = UnitConverter.MmToPx(element.SizeInMm.Height, dpi);
            // The pen is at least one pixel wide, so a thin line still shows at low dpi.
            using (var pen = new Pen(element.Color, Math.Max(1f, UnitConverter.MmToPx(element.LineWidthInMm, dpi))) { DashStyle = element.LineStyle })
            using (var brush = new SolidBrush(element.Color))
            {
                if (element.Shape == GraphicShape.Line)
                {
                    // Line ends are stored in label coordinates. Subtracting the element location
                    // puts them in the element frame that the Graphics has already been moved to.
                    var origin = element.LocationInMm;
                    g.DrawLine(pen,
                        UnitConverter.MmToPx(element.LineStart.X - origin.X, dpi), UnitConverter.MmToPx(element.LineStart.Y - origin.Y, dpi),
                        UnitConverter.MmToPx(element.LineEnd.X - origin.X, dpi), UnitConverter.MmToPx(element.LineEnd.Y - origin.Y, dpi));
                    return;
                }
                using (var path = new GraphicsPath())
                {
                    switch (element.Shape)
                    {
                        case GraphicShape.Ellipse:
                            path.AddEllipse(0, 0, w, h);
                            break;
                        case GraphicShape.RoundedRectangle:
                            // The radius is capped at half the shorter side: a 100 by 40 px box
                            // with a 60 px radius uses 20, so the corner arcs meet.
                            float r = Math.Min(Math.Min(w, h) / 2f, UnitConverter.MmToPx(element.CornerRadiusInMm, dpi));
                            // A zero radius falls back to a plain rectangle.
                            if (r <= 0) { path.AddRectangle(new RectangleF(0, 0, w, h)); break; }
                            // The arcs go clockwise from the top-left corner. Each arc is joined
                            // to the previous one by a straight edge, and CloseFigure adds the
                            // last side.
                            path.AddArc(0, 0, 2 * r, 2 * r, 180, 90);
                            path.AddArc(w - 2 * r, 0, 2 * r, 2 * r, 270, 90);
                            path.AddArc(w - 2 * r, h - 2 * r, 2 * r, 2 * r, 0, 90);
                            path.AddArc(0, h - 2 * r, 2 * r, 2 * r, 90, 90);
                            path.CloseFigure();
                            break;
                        case GraphicShape.Triangle:
                            // The apex sits at the middle of the top edge, and the base runs along
                            // the bottom.
                            path.AddPolygon(new[] { new PointF(w / 2, 0), new PointF(w, h), new PointF(0, h) });
                            break;
                        case GraphicShape.Swallowtail:
                            // A notch is cut into the right side, with its inner point at 80% of
                            // the width, halfway down.
                            path.AddPolygon(new[] { new PointF(0, 0), new PointF(w, 0), new PointF(w * 0.8f, h / 2), new PointF(w, h), new PointF(0, h) });
                            break;
                        default:
                            path.AddRectangle(new RectangleF(0, 0, w, h));
                            break;
                    }
                    if (element.FillGraphic) g.FillPath(brush, path);
                    else g.DrawPath(pen, path);
                }
            }
        }

        public static void DrawImageElement(Graphics g, ImageElement element, float dpi)
        {
            // Nothing is drawn when there is no processed image.
            var image = element.GetProcessedImage();
            if (image == null) return;
            float w = UnitConverter.MmToPx(element.SizeInMm.Width, dpi), h = UnitConverter.MmToPx(element.SizeInMm.Height, dpi);
            // Fitting needs non-zero image and box heights; otherwise the image is stretched to
            // fill the box.
            if (element.MaintainAspectRatio && image.Height > 0 && h > 0)
            {
                // Fitted and centred inside the box, as ImageElementView shows it.
                float aspect = (float)image.Width / image.Height;
                // Example: a 200 by 100 image (aspect 2) in a 100 by 100 box is relatively wider
                // than the box, so it is drawn 100 by 50 at y 25.
                if (aspect > w / h) g.DrawImage(image, new RectangleF(0, (h - w / aspect) / 2, w, w / aspect));
                else g.DrawImage(image, new RectangleF((w - h * aspect) / 2, 0, h * aspect, h));
                return;
            }
            g.DrawImage(image, new RectangleF(0, 0, w, h));
        }

        /// <summary>
        /// Several symbologies share one ZXing format: Code 39 and its extended form, the QR
        /// variants, the 2 of 5 codes on ITF, and both DataMatrix kinds. Every symbology not
        /// listed, including the EAN 128 variants, is written as Code 128.
        /// </summary>
        public static BarcodeFormat MapToZXingFormat(BarcodeSymbology symbology)
        {
            switch (symbology)
            {
                case BarcodeSymbology.EAN13: return BarcodeFormat.EAN_13;
                case BarcodeSymbology.EAN8: return BarcodeFormat.EAN_8;
                case BarcodeSymbology.UPCA: return BarcodeFormat.UPC_A;
                case BarcodeSymbology.UPCE: return BarcodeFormat.UPC_E;
                case BarcodeSymbology.UPC2DigitExt:
                case BarcodeSymbology.UPC5DigitExt: return BarcodeFormat.UPC_EAN_EXTENSION;
                case BarcodeSymbology.QRCode:
                case BarcodeSymbology.QRCodeDots:
                case BarcodeSymbology.GS1_QRCode: return BarcodeFormat.QR_CODE;
                case BarcodeSymbology.PDF417: return BarcodeFormat.PDF_417;
                case BarcodeSymbology.Code39:
                case BarcodeSymbology.Code39Extended: return BarcodeFormat.CODE_39;
                case BarcodeSymbology.Code93: return BarcodeFormat.CODE_93;
                case BarcodeSymbology.ITF14: return BarcodeFormat.ITF;
                case BarcodeSymbology.Interleaved2of5:
                case BarcodeSymbology.Industrial2of5:
                case BarcodeSymbology.Standard2of5: return BarcodeFormat.ITF;
                case BarcodeSymbology.DataMatrix:
                case BarcodeSymbology.GS1_DataMatrix: return BarcodeFormat.DATA_MATRIX;
                case BarcodeSymbology.Codabar: return BarcodeFormat.CODABAR;
                case BarcodeSymbology.Aztec: return BarcodeFormat.AZTEC;
                case BarcodeSymbology.GS1DataBarExpandedStacked: return BarcodeFormat.RSS_EXPANDED;
                default: return BarcodeFormat.CODE_128;
            }
        }
    }
}
