/*
 * Computes, without drawing, where each character of a label's text lands. Free text is laid out
 * either in rows with optional wrapping and box alignment, or spaced along a circular arc. Barcode
 * captions are placed in module-based slots for EAN-8, EAN-13, UPC-A and UPC-E, or spread across a
 * given width for other symbologies. Positions come from measuring single characters with
 * Graphics.MeasureString, and element sizes in millimetres are converted through the page's units
 * per inch. The auto-fit helpers call the row layout repeatedly, either binary-searching a font
 * size or deriving a horizontal scale, and write the result back into the element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace RFIDLabel.Utils
{
    public static class TextLayoutHelper
    {
        /// <summary>
        /// Units per inch of g's page, and a font's line height in them. The driver-printer page is
        /// laid out in points, where Mono's print surface still reports the printer's dpi and gives
        /// GetHeight(g) at 72/96 of the line it draws; the font there is sized in points already.
        /// </summary>
        private static float DpiX(Graphics g) => g.PageUnit == GraphicsUnit.Point ? 72f : g.DpiX;
        private static float DpiY(Graphics g) => g.PageUnit == GraphicsUnit.Point ? 72f : g.DpiY;
        public static float LineHeight(Font font, Graphics g) => g.PageUnit == GraphicsUnit.Point ? font.GetHeight() : font.GetHeight(g);

        /// <summary>
        /// Calculates the exact bounding box of each character in the text.
        /// </summary>
        public static List<RectangleF> CalculateCharRects(TextElement element, Graphics g, Font font, StringFormat format)
        {
            // The result holds exactly one rectangle per character of the formatted text, in the
            // same order, so index i refers to text[i]. A null element or empty text gives an
            // empty list. Before alignment, the first row's first character sits at (0, 0).
            var rects = new List<RectangleF>();
            string text = element != null ? element.GetFormattedText() : null;
            if (element == null || string.IsNullOrEmpty(text)) return rects;

            float charSpacingPx = UnitConverter.MmToPx(element.CharSpacing, DpiX(g));
            // HorizontalScale is clamped to at least 0.01 so the division below cannot hit zero or
            // go negative.
            float horizScale = Math.Max(0.01f, element.HorizontalScale);
            
            // The box width is divided by the scale because layout runs in unscaled units: a 50 mm
            // box at scale 0.5 leaves room for 100 mm of unscaled text, for both wrapping and
            // alignment.
            float availableWidthPx = UnitConverter.MmToPx(element.SizeInMm.Width, DpiX(g)) / horizScale;
            float availableHeightPx = UnitConverter.MmToPx(element.SizeInMm.Height, DpiY(g));

            // float.MaxValue disables wrapping, since the overflow test at the measuring step can
            // then never be true.
            float wrapWidthPx = float.MaxValue;
            if (element.TextFormatType == TextElement.TextType.MultiLine && element.AutoFitMode == TextElement.AutoFitModeType.WordWrap)
            {
                // Wrapping only applies to multi-line text in WordWrap fit mode; every other mode
                // lays out on one unbroken run per line.
                wrapWidthPx = availableWidthPx;
                // Update the element's actual logical width properties to match rendered layout width
                element.ContainerWidthPx = availableWidthPx;
            }

            float currentX = 0;
            float currentY = 0;
            
            float spacingMultiplier = 1f;
            switch (element.LineSpacing)
            {
                case TextElement.LineSpacingType.Single: spacingMultiplier = 1.0f; break;
                case TextElement.LineSpacingType.OneAndHalf: spacingMultiplier = 1.5f; break;
                case TextElement.LineSpacingType.Double: spacingMultiplier = 2.0f; break;
                case TextElement.LineSpacingType.TwoAndHalf: spacingMultiplier = 2.5f; break;
                case TextElement.LineSpacingType.Triple: spacingMultiplier = 3.0f; break;
            }
            // Unlisted spacing values keep the multiplier 1. Example: a 20-unit line height with
            // OneAndHalf gives a 30-unit pitch between row tops.
            float linePitchPx = LineHeight(font, g) * spacingMultiplier;
            
            // Each entry lists the rectangle indices of one row, so rows can be shifted
            // independently later; rows closed by a newline may be empty.
            var lines = new List<List<int>>();
            var currentLineIndices = new List<int>();

            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                
                // Carriage returns get an empty placeholder without starting a row, so a CR LF
                // pair ends exactly one row.
                if (c == '\r')
                {
                    rects.Add(RectangleF.Empty);
                    continue;
                }

                // A line feed closes the current row, even an empty one, and keeps index alignment
                // with a placeholder.
                if (c == '\n')
                {
                    lines.Add(currentLineIndices);
                    currentLineIndices = new List<int>();
                    currentX = 0;
                    currentY += linePitchPx;
                    rects.Add(RectangleF.Empty);
                    continue;
                }

                // Each character is measured alone with an unbounded layout size, so widths ignore
                // any pairing between neighbours, and the caller's format governs the measurement.
                SizeF charSize = g.MeasureString(c.ToString(), font, new SizeF(float.MaxValue, float.MaxValue), format);

                // Word wrap check
                if (element.TextFormatType == TextElement.TextType.MultiLine && currentX + charSize.Width > wrapWidthPx && currentX > 0)
                {
                    lines.Add(currentLineIndices);
                    currentLineIndices = new List<int>();
                    currentX = 0;
                    currentY += linePitchPx;
                }
                
                // rects.Count before the Add is the index the new rectangle will get.
                currentLineIndices.Add(rects.Count);
                rects.Add(new RectangleF(currentX, currentY, charSize.Width, charSize.Height));
                // Spacing is added after every character, but the last character's trailing
                // spacing never reaches a rectangle, so it does not count toward the row width
                // used for alignment.
                currentX += charSize.Width + charSpacingPx;
            }
            
            // A trailing row is kept only if it holds characters; text ending in a newline adds no
            // extra row here.
            if (currentLineIndices.Count > 0)
                lines.Add(currentLineIndices);

            // Apply Horizontal Alignment (Left, Center, Right)
            if (!element.AutoSize)
            {
                foreach (var line in lines)
                {
                    if (line.Count == 0) continue;
                    
                    // Row width spans the first character's left edge to the last character's
                    // right edge, so internal spacing counts but trailing spacing does not.
                    float lineStartX = rects[line[0]].Left;
                    float lineEndX = rects[line.Last()].Right;
                    float lineWidth = lineEndX - lineStartX;
                    
                    float xShift = 0f;
                    if (element.HorizontalAlign == TextElement.HorizontalAlignType.Center)
                    {
                        // Example: a 200-unit box and a 120-unit row shift the row right by 40 for
                        // Center and by 80 for Right. A row wider than the box gets a negative
                        // shift and pushes past the left edge.
                        xShift = (availableWidthPx - lineWidth) / 2f;
                    }
                    else if (element.HorizontalAlign == TextElement.HorizontalAlignType.Right)
                    {
                        xShift = availableWidthPx - lineWidth;
                    }
                    
                    if (xShift != 0f)
                    {
                        foreach (int idx in line)
                        {
                            var r = rects[idx];
                            rects[idx] = new RectangleF(r.X + xShift, r.Y, r.Width, r.Height);
                        }
                    }
                }
                
                // Apply Vertical Alignment (Top, Middle, Bottom)
                bool fitHeight = element.AutoSize || (element.TextFormatType == TextElement.TextType.MultiLine && element.AutoFitMode == TextElement.AutoFitModeType.WordWrap);
                // The bounds skip the empty placeholders. They already include the horizontal
                // shifts, which change neither Top nor Height.
                var textBounds = GetTextBounds(rects);
                if (!fitHeight && textBounds.Height > 0)
                {
                    float yShift = 0f;
                    if (element.VerticalAlign == TextElement.VerticalAlignType.Middle)
                    {
                        // Subtracting Top moves the block's top edge, not the origin, to the
                        // target. Example: a 100-unit box and text 40 high starting at 0 give a
                        // shift of 30 for Middle and 60 for Bottom.
                        yShift = (availableHeightPx - textBounds.Height) / 2f - textBounds.Top;
                    }
                    else if (element.VerticalAlign == TextElement.VerticalAlignType.Bottom)
                    {
                        yShift = availableHeightPx - textBounds.Height - textBounds.Top;
                    }
                    
                    if (yShift != 0f)
                    {
                        for (int i = 0; i < rects.Count; i++)
                        {
                            // Placeholders are left untouched so they still equal RectangleF.Empty
                            // and stay ignored by GetTextBounds.
                            if (rects[i] != RectangleF.Empty)
                            {
                                var r = rects[i];
                                rects[i] = new RectangleF(r.X, r.Y + yShift, r.Width, r.Height);
                            }
                        }
                    }
                }
            }
            
            return rects;
        }

        public static List<RectangleF> CalculateCircularCharRects(TextElement element, Graphics g, Font font, StringFormat format)
        {
            // Returns one rectangle per character, newlines included. Its X and Y are the
            // character's centre point on the circle, relative to the circle's centre, not a
            // top-left corner; width is the scaled glyph width and height the font line height.
            var rects = new List<RectangleF>();
            string text = element != null ? element.GetFormattedText() : null;
            if (element == null || string.IsNullOrEmpty(text)) return rects;

            float radiusPx = UnitConverter.MmToPx(element.CircularRadius, DpiX(g));
            float arcAngle = element.CircularArcAngle;
            float startAngle = element.CircularStartAngle;
            
            float totalArcLength = 0f;
            float[] charWidths = new float[text.Length];
            float charSpacingPx = UnitConverter.MmToPx(element.CharSpacing, DpiX(g));

            // Unlike the row layout, widths here are multiplied by HorizontalScale, and spacing is
            // counted only between characters, not after the last.
            for (int i = 0; i < text.Length; i++)
            {
                SizeF size = g.MeasureString(text[i].ToString(), font, new SizeF(float.MaxValue, float.MaxValue), format);
                charWidths[i] = size.Width * element.HorizontalScale;
                totalArcLength += charWidths[i];
                if (i < text.Length - 1) totalArcLength += charSpacingPx;
            }
            
            // Degrees per unit of arc length make the characters' total advance fill
            // CircularArcAngle, and Math.Max guards against division by zero when all widths are
            // zero. Example: 180 degrees over 360 units gives 0.5 degrees per unit.
            float anglePerPixel = arcAngle / Math.Max(1f, totalArcLength);
            // Starting half the first width early places the first character's centre exactly on
            // CircularStartAngle. With the example above and a 20-unit first character,
            // currentAngle starts 5 degrees before the start angle, and the centre computed below
            // lands on it.
            float currentAngle = startAngle - (charWidths[0] / 2f * anglePerPixel);
            
            // Counter-clockwise reverses the step sign and starts half a width past the start
            // angle, so the first centre again sits on the start angle while later ones move to
            // decreasing angles.
            if (element.CircularDirection == TextElement.CircularDirectionType.CounterClockwise)
            {
                anglePerPixel = -anglePerPixel;
                currentAngle = startAngle + (charWidths[0] / 2f * Math.Abs(anglePerPixel));
            }

            for (int i = 0; i < text.Length; i++)
            {
                // The -90 degree offset puts angle 0 at the top of the circle; with the y axis
                // pointing down, growing angles run clockwise.
                double angleRad = (currentAngle + charWidths[i] / 2f * anglePerPixel - 90) * Math.PI / 180.0;
                float cx = (float)(radiusPx * Math.Cos(angleRad));
                float cy = (float)(radiusPx * Math.Sin(angleRad));
                
                rects.Add(new RectangleF(cx, cy, charWidths[i], LineHeight(font, g)));
                // Advances by this character's full width plus spacing, converted to degrees; the
                // final pass adds spacing that no later character uses.
                currentAngle += (charWidths[i] + charSpacingPx) * anglePerPixel;
            }

            return rects;
        }

        public static RectangleF GetTextBounds(List<RectangleF> charRects)
        {
            // Returns the smallest rectangle enclosing every non-empty rectangle. A null list, an
            // empty list or a list of only placeholders yields RectangleF.Empty.
            if (charRects == null || charRects.Count == 0) return RectangleF.Empty;
            
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            
            foreach (var r in charRects)
            {
                if (r == RectangleF.Empty) continue;
                if (r.Left < minX) minX = r.Left;
                if (r.Top < minY) minY = r.Top;
                if (r.Right > maxX) maxX = r.Right;
                if (r.Bottom > maxY) maxY = r.Bottom;
            }
            
            // minX still at its start value means no rectangle was taken into account.
            if (minX == float.MaxValue) return RectangleF.Empty;
            
            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }

        public static List<RectangleF> CalculateEAN8CharRects(string fullText, Graphics g, Font font, float barcodeX, float actualBarsStartX, float modW, float heightPx, BarcodeTextAlignment alignment = BarcodeTextAlignment.Center)
        {
            var rects = new List<RectangleF>();
            // Needs at least eight characters, otherwise returns an empty list; only the first
            // eight are used, as two groups of four.
            if (string.IsNullOrEmpty(fullText) || fullText.Length < 8) return rects;

            using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces })
            {
                // Offsets are in modules from the first bar: 3 for the start guard, then 28 for
                // four digits of seven modules each.
                float leftGroupX = actualBarsStartX + 3 * modW;
                float leftGroupWidth = 28 * modW;
                rects.AddRange(CalculateGroupRects(fullText.Substring(0, 4), g, font, leftGroupX, leftGroupWidth, heightPx, sf, alignment));

                // The right group starts after the 5-module centre guard: 3 + 28 + 5 = 36.
                float rightGroupX = actualBarsStartX + 36 * modW;
                float rightGroupWidth = 28 * modW;
                rects.AddRange(CalculateGroupRects(fullText.Substring(4, 4), g, font, rightGroupX, rightGroupWidth, heightPx, sf, alignment));
            }
            return rects;
        }

        public static List<RectangleF> CalculateEAN13CharRects(string fullText, Graphics g, Font font, float barcodeX, float actualBarsStartX, float modW, float heightPx, BarcodeTextAlignment alignment = BarcodeTextAlignment.Center)
        {
            var rects = new List<RectangleF>();
            // Yields 13 rectangles: the leading digit centred in the space left of the bars (x = 0
            // to actualBarsStartX), then two six-digit groups.
            if (string.IsNullOrEmpty(fullText) || fullText.Length < 13) return rects;

            using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces })
            {
                // This single character is bottom-aligned on its own measured height, while group
                // characters use the font line height.
                rects.Add(CalculateCenteredCharRect(fullText[0].ToString(), g, font, 0, actualBarsStartX, heightPx, sf));

                float leftGroupX = actualBarsStartX + 3 * modW;
                float leftGroupWidth = 42 * modW;
                rects.AddRange(CalculateGroupRects(fullText.Substring(1, 6), g, font, leftGroupX, leftGroupWidth, heightPx, sf, alignment));

                // Each half spans 42 modules (six digits of seven), and the right half begins
                // after the 3 start-guard and 5 centre-guard modules: 3 + 42 + 5 = 50.
                float rightGroupX = actualBarsStartX + 50 * modW;
                float rightGroupWidth = 42 * modW;
                rects.AddRange(CalculateGroupRects(fullText.Substring(7, 6), g, font, rightGroupX, rightGroupWidth, heightPx, sf, alignment));
            }
            return rects;
        }

        public static List<RectangleF> CalculateUPCACharRects(string fullText, Graphics g, Font font, float barcodeX, float actualBarsStartX, float modW, float heightPx, float totalWidthPx, BarcodeTextAlignment alignment = BarcodeTextAlignment.Center)
        {
            var rects = new List<RectangleF>();
            // Yields 12 rectangles. The first and last digits sit outside the bars, and the ten
            // middle digits are spread five per 42-module half.
            if (string.IsNullOrEmpty(fullText) || fullText.Length < 12) return rects;

            using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces })
            {
                rects.Add(CalculateCenteredCharRect(fullText[0].ToString(), g, font, 0, actualBarsStartX, heightPx, sf));

                float leftGroupX = actualBarsStartX + 3 * modW;
                float leftGroupWidth = 42 * modW;
                rects.AddRange(CalculateGroupRects(fullText.Substring(1, 5), g, font, leftGroupX, leftGroupWidth, heightPx, sf, alignment));

                float rightGroupX = actualBarsStartX + 50 * modW;
                float rightGroupWidth = 42 * modW;
                rects.AddRange(CalculateGroupRects(fullText.Substring(6, 5), g, font, rightGroupX, rightGroupWidth, heightPx, sf, alignment));

                float checkDigitX = actualBarsStartX + 95 * modW;
                // The check digit is centred between the end of the 95-module symbol and
                // totalWidthPx. Example: with modW 2 and bars starting at 20, its slot begins at
                // 20 + 190 = 210.
                rects.Add(CalculateCenteredCharRect(fullText[11].ToString(), g, font, checkDigitX, totalWidthPx - checkDigitX, heightPx, sf));
            }
            return rects;
        }

        public static List<RectangleF> CalculateUPCECharRects(string fullText, Graphics g, Font font, float barcodeX, float actualBarsStartX, float modW, float heightPx, float totalWidthPx, BarcodeTextAlignment alignment = BarcodeTextAlignment.Center)
        {
            var rects = new List<RectangleF>();
            // Yields 8 rectangles: the leading digit left of the bars, six digits across 42
            // modules after the 3-module start guard, and the check digit right of the bars.
            if (string.IsNullOrEmpty(fullText) || fullText.Length < 8) return rects;

            using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces })
            {
                rects.Add(CalculateCenteredCharRect(fullText[0].ToString(), g, font, 0, actualBarsStartX, heightPx, sf));

                float groupX = actualBarsStartX + 3 * modW;
                float groupWidth = 42 * modW;
                rects.AddRange(CalculateGroupRects(fullText.Substring(1, 6), g, font, groupX, groupWidth, heightPx, sf, alignment));

                // The symbol ends after 3 + 42 + 6 end-guard modules, so the check digit's slot
                // begins at 51 modules.
                float checkDigitX = actualBarsStartX + 51 * modW;
                rects.Add(CalculateCenteredCharRect(fullText[7].ToString(), g, font, checkDigitX, totalWidthPx - checkDigitX, heightPx, sf));
            }
            return rects;
        }

        public static List<RectangleF> CalculateNormalBarcodeTextRects(string text, Graphics g, Font font, float widthPx, BarcodeTextAlignment alignment = BarcodeTextAlignment.Center)
        {
            // Places the text on one row at y = 0 across widthPx, each rectangle as tall as the
            // font line height; an empty string gives an empty list.
            var rects = new List<RectangleF>();
            if (string.IsNullOrEmpty(text)) return rects;

            using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces })
            {
                float[] charWidths = new float[text.Length];
                float totalTextWidth = 0f;
                for (int i = 0; i < text.Length; i++)
                {
                    charWidths[i] = g.MeasureString(text[i].ToString(), font, new SizeF(float.MaxValue, float.MaxValue), sf).Width;
                    totalTextWidth += charWidths[i];
                }

                float startX = 0f;
                float charGap = 0f;

                switch (alignment)
                {
                    case BarcodeTextAlignment.Left:
                        startX = 0f;
                        break;
                    case BarcodeTextAlignment.Right:
                        // Right and Center give a negative start when the text is wider than
                        // widthPx, so the text overhangs on the left.
                        startX = widthPx - totalTextWidth;
                        break;
                    case BarcodeTextAlignment.Center:
                        startX = (widthPx - totalTextWidth) / 2f;
                        break;
                    case BarcodeTextAlignment.Stretch:
                        if (text.Length > 1)
                        {
                            startX = 0f;
                            // Stretch spreads the leftover width over the gaps so the first
                            // character starts at 0 and the last ends at widthPx. Example: width
                            // 100 and five characters totalling 60 give a gap of 10; wider text
                            // gives a negative gap and overlapping characters.
                            charGap = (widthPx - totalTextWidth) / (text.Length - 1);
                        }
                        else
                        {
                            // A single character is centred instead, which also avoids dividing by
                            // zero.
                            startX = (widthPx - totalTextWidth) / 2f;
                        }
                        break;
                }

                float currentX = startX;
                float h = LineHeight(font, g);

                for (int i = 0; i < text.Length; i++)
                {
                    rects.Add(new RectangleF(currentX, 0, charWidths[i], h));
                    currentX += charWidths[i] + charGap;
                }
            }

            return rects;
        }

        private static RectangleF CalculateCenteredCharRect(string text, Graphics g, Font font, float x, float w, float heightPx, StringFormat sf)
        {
            // Centres the text horizontally in the slot from x to x + w and sets its bottom on
            // heightPx.
            SizeF size = g.MeasureString(text, font, new SizeF(float.MaxValue, float.MaxValue), sf);
            float charX = x + (w - size.Width) / 2f;
            float charY = heightPx - size.Height;
            return new RectangleF(charX, charY, size.Width, size.Height);
        }

        private static List<RectangleF> CalculateGroupRects(string text, Graphics g, Font font, float x, float w, float heightPx, StringFormat sf, BarcodeTextAlignment alignment)
        {
            // Follows the same alignment rules as CalculateNormalBarcodeTextRects, but within the
            // slot starting at x with width w, and with every character's bottom on heightPx.
            var rects = new List<RectangleF>();
            if (string.IsNullOrEmpty(text)) return rects;

            float[] charWidths = new float[text.Length];
            float totalTextWidth = 0f;
            for (int i = 0; i < text.Length; i++)
            {
                charWidths[i] = g.MeasureString(text[i].ToString(), font, new SizeF(float.MaxValue, float.MaxValue), sf).Width;
                totalTextWidth += charWidths[i];
            }

            float drawX = x;
            float charGap = 0f;

            switch (alignment)
            {
                case BarcodeTextAlignment.Left:
                    drawX = x;
                    break;
                case BarcodeTextAlignment.Right:
                    drawX = x + w - totalTextWidth;
                    break;
                case BarcodeTextAlignment.Center:
                    drawX = x + (w - totalTextWidth) / 2f;
                    break;
                case BarcodeTextAlignment.Stretch:
                    if (text.Length > 1)
                    {
                        drawX = x;
                        charGap = (w - totalTextWidth) / (text.Length - 1);
                    }
                    else
                    {
                        drawX = x + (w - totalTextWidth) / 2f;
                    }
                    break;
            }

            // Bottom alignment uses the font line height rather than measured glyph heights, so
            // all characters in a group share one top.
            float charY = heightPx - LineHeight(font, g);
            float currentX = drawX;

            for (int i = 0; i < text.Length; i++)
            {
                rects.Add(new RectangleF(currentX, charY, charWidths[i], LineHeight(font, g)));
                currentX += charWidths[i] + charGap;
            }

            return rects;
        }

        /// <summary>
        /// Binary searches the optimal font size that fits within targetWidthPx and targetHeightPx.
        /// </summary>
        public static float CalculateAutoFontSize(TextElement element, Graphics g, float targetWidthPx, float targetHeightPx)
        {
            float minFontSize = 1.0f;
            // The upper bound is twice the smaller target side, and 100 replaces it when it falls
            // below the lower bound of 1. Example: a 40 by 200 target searches between 1 and 80,
            // trying 40.5 first.
            float maxFontSize = Math.Min(targetHeightPx, targetWidthPx) * 2.0f;
            if (maxFontSize < minFontSize) maxFontSize = 100f;

            // Stays at 1 if no tried size fits, so the result can still overflow the target.
            float optimalSize = minFontSize;

            using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces })
            {
                // The range halves each pass, and the loop stops once it is narrower than 0.5 or
                // after 20 passes. The search relies on the laid-out text growing with font size.
                for (int i = 0; i < 20; i++) // Binary search iterations
                {
                    if (Math.Abs(maxFontSize - minFontSize) < 0.5f) break;

                    float midSize = (minFontSize + maxFontSize) / 2.0f;
                    // Every layout rule of the element, including wrap width, horizontal scale and
                    // alignment, applies to each trial size.
                    using (Font f = new Font(element.FontFamily, midSize, element.FontStyle))
                    {
                        // Trials use their own typographic format, not a caller's, and in WordWrap
                        // mode CalculateCharRects also writes ContainerWidthPx on the element.
                        var rects = CalculateCharRects(element, g, f, sf);
                        var bounds = GetTextBounds(rects);

                        if (bounds.Height <= targetHeightPx && bounds.Width <= targetWidthPx)
                        {
                            optimalSize = midSize;
                            minFontSize = midSize;
                        }
                        else
                        {
                            maxFontSize = midSize;
                        }
                    }
                }
            }

            return optimalSize;
        }

        /// <summary>
        /// Refreshes element auto-fit layout properties at simulation time
        /// (e.g., re-scales horizontal width or adjusts FontSize based on true DPI, and updates SizeInMm height).
        /// </summary>
        public static void RefreshAutoFitProperties(TextElement element, Graphics g)
        {
            // AutoSize elements are left alone; otherwise only the AutoHorizontalScale and
            // AutoFontSize modes change anything.
            if (element == null) return;
            if (element.AutoSize) return;

            // testFont is used only by the horizontal-scale branch; the font-size branch builds
            // its own trial fonts.
            using (Font testFont = new Font(element.FontFamily, element.FontSize, element.FontStyle))
            using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces })
            {
                float targetWidthPx = UnitConverter.MmToPx(element.SizeInMm.Width, DpiX(g));
                float targetHeightPx = UnitConverter.MmToPx(element.SizeInMm.Height, DpiY(g));

                if (element.AutoFitMode == TextElement.AutoFitModeType.AutoHorizontalScale)
                {
                    element.HorizontalScale = 1.0f; // Reset to base to measure natural width

                    // The reset matters because CalculateCharRects divides the box width by
                    // HorizontalScale, so an earlier scale would change the wrapping and alignment
                    // of this natural measurement.
                    var rects = CalculateCharRects(element, g, testFont, sf);
                    var bounds = GetTextBounds(rects);
                    if (bounds.Width > 0)
                    {
                        // The scale only shrinks: a 100-unit target and 125 units of natural text
                        // give 0.8, while narrower text resets to 1. Empty text leaves the scale
                        // at 1.
                        if (bounds.Width > targetWidthPx)
                        {
                            element.HorizontalScale = targetWidthPx / bounds.Width; // Scale horizontally to fit
                        }
                        else
                        {
                            element.HorizontalScale = 1.0f;
                        }
                    }
                    if (bounds.Height > 0)
                    {
                        // The box height is replaced by the measured text height, converted back
                        // to millimetres with the same vertical units per inch, so it may grow or
                        // shrink.
                        element.SizeInMm = new SizeF(element.SizeInMm.Width, UnitConverter.PxToMm(bounds.Height, DpiY(g)));
                    }
                }
                else if (element.AutoFitMode == TextElement.AutoFitModeType.AutoFontSize)
                {
                    float optimalFontSize = CalculateAutoFontSize(element, g, targetWidthPx, targetHeightPx);
                    // Differences of 0.1 or less keep the current FontSize.
                    if (Math.Abs(element.FontSize - optimalFontSize) > 0.1f)
                    {
                        element.FontSize = optimalFontSize;
                    }
                }
            }
        }
    }
}
