/*
 * Holds the settings of one barcode element on a label and turns its raw Content into the text a
 * given symbology encodes, by dropping characters that symbology cannot carry, padding or trimming
 * to fixed lengths and appending mod-10 check digits where the symbology uses them.
 * GetFullRenderText is the single entry point for that normalized text. GetHumanReadableText
 * applies the optional character template on top of it. The three layout methods measure that
 * display text and then change BarcodeHeightMm, SizeInMm or FontSize, so they should run after
 * Content, Symbology and the font settings are final. Clone, Serialize and Deserialize carry the
 * same property set on top of the base element's own state.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZXing;
using ZXing.Common;
using RFIDLabel.Utils;

namespace RFIDLabel
{
    public class BarcodeElement : LabelElement
    {
        /// <summary>
        /// Default content; under EAN or UPC symbologies it is re-padded, trimmed and given a check
        /// digit rather than encoded as typed.
        /// </summary>
        private string _content = "12345678";
        public string Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        private BarcodeSymbology _symbology;
        public BarcodeSymbology Symbology
        {
            get => _symbology;
            set => SetProperty(ref _symbology, value);
        }

        private int _segmentsPerRow;
        public int SegmentsPerRow
        {
            get => _segmentsPerRow;
            set => SetProperty(ref _segmentsPerRow, value);
        }

        private int _maxRows;
        public int MaxRows
        {
            get => _maxRows;
            set => SetProperty(ref _maxRows, value);
        }

        private BarcodeTextPosition _textPosition = BarcodeTextPosition.Below;
        public BarcodeTextPosition TextPosition
        {
            get => _textPosition;
            set => SetProperty(ref _textPosition, value);
        }

        private BarcodeTextAlignment _textAlignment = BarcodeTextAlignment.Center;
        public BarcodeTextAlignment TextAlignment
        {
            get => _textAlignment;
            set => SetProperty(ref _textAlignment, value);
        }

        /// <summary>
        /// Gap between bars and text; the layout methods clamp a negative value to zero when they
        /// size the text band.
        /// </summary>
        private float _textOffsetMm;
        public float TextOffsetMm
        {
            get => _textOffsetMm;
            set => SetProperty(ref _textOffsetMm, value);
        }

        private FontFamily _fontFamily = new FontFamily("Arial");
        public FontFamily FontFamily
        {
            get => _fontFamily;
            set => SetProperty(ref _fontFamily, value);
        }

        private float _fontSize = 10f;
        public float FontSize
        {
            get => _fontSize;
            set => SetProperty(ref _fontSize, value);
        }

        private FontStyle _fontStyle;
        public FontStyle FontStyle
        {
            get => _fontStyle;
            set => SetProperty(ref _fontStyle, value);
        }

        private Color _textColor = Color.Black;
        public Color TextColor
        {
            get => _textColor;
            set => SetProperty(ref _textColor, value);
        }

        private bool _isBlackBgWhiteText;
        public bool IsBlackBgWhiteText
        {
            get => _isBlackBgWhiteText;
            set => SetProperty(ref _isBlackBgWhiteText, value);
        }

        private string _errorCorrectionLevel = "M";
        public string ErrorCorrectionLevel
        {
            get => _errorCorrectionLevel;
            set => SetProperty(ref _errorCorrectionLevel, value);
        }

        private int _margin;
        public int Margin
        {
            get => _margin;
            set => SetProperty(ref _margin, value);
        }

        private bool _useSmoothScaling;
        public bool UseSmoothScaling
        {
            get => _useSmoothScaling;
            set => SetProperty(ref _useSmoothScaling, value);
        }

        private bool _useCharacterTemplate;
        public bool UseCharacterTemplate
        {
            get => _useCharacterTemplate;
            set => SetProperty(ref _useCharacterTemplate, value);
        }

        private string _characterTemplate = "";
        public string CharacterTemplate
        {
            get => _characterTemplate;
            set => SetProperty(ref _characterTemplate, value);
        }

        private string _characterEncoding = "UTF-8";
        public string CharacterEncoding
        {
            get => _characterEncoding;
            set => SetProperty(ref _characterEncoding, value);
        }

        /// <summary>
        /// Height of the bar area alone; the element's total height is this plus the text band
        /// worked out by the layout methods.
        /// </summary>
        private float _barcodeHeightMm = 15f;
        public float BarcodeHeightMm
        {
            get => _barcodeHeightMm;
            set => SetProperty(ref _barcodeHeightMm, value);
        }

        /// <summary>
        /// Extra height added to the fixed 2 mm guard-bar overhang for EAN13, EAN8, UPCA and UPCE
        /// when the layout methods size the text band.
        /// </summary>
        private float _guardBarOffsetMm = 0f;
        public float GuardBarOffsetMm
        {
            get => _guardBarOffsetMm;
            set => SetProperty(ref _guardBarOffsetMm, value);
        }

        /// <summary>
        /// Writes the backing field directly rather than going through the BarcodeHeightMm setter,
        /// so SetProperty does not run during construction.
        /// </summary>
        public BarcodeElement()
        {
            Name = "Barcode";
            SizeInMm = new SizeF(40f, 20f);
            _barcodeHeightMm = 15f;
        }

        // ─── Text computation helpers ──────────────────────────────────────

        /// <summary>
        /// Returns the full text/content to render (e.g. including hidden mandatory characters)
        /// before applying any character templates.
        /// </summary>
        public string GetFullRenderText()
        {
            // Null or empty content yields an empty string for every symbology, so the EAN and UPC
            // helpers below only ever see non-empty text from this path.
            if (string.IsNullOrEmpty(Content)) return "";

            string currentText = Content;

            switch (Symbology)
            {
                case BarcodeSymbology.Code128A:
                case BarcodeSymbology.EAN128A:
                {
                    // The text is upper-cased first, then any character above code 127 is dropped;
                    // lower-case letters are kept in their upper-case form.
                    currentText = currentText.ToUpper();
                    StringBuilder sb = new StringBuilder();
                    foreach (char c in currentText)
                        if (c <= 127) sb.Append(c); // Code128A supports 0-127 control characters
                    return sb.ToString();
                }

                case BarcodeSymbology.Code128C:
                case BarcodeSymbology.EAN128C:
                case BarcodeSymbology.ITF14:
                case BarcodeSymbology.Interleaved2of5:
                case BarcodeSymbology.Industrial2of5:
                case BarcodeSymbology.Standard2of5:
                {
                    // Every non-digit is removed, so "12-34 5" becomes "12345".
                    StringBuilder sb = new StringBuilder();
                    foreach (char c in currentText)
                        if (char.IsDigit(c)) sb.Append(c);
                    string digits = sb.ToString();
                    // Input with no digits at all falls back to the two-character "00", which
                    // keeps the even-length rule below satisfied.
                    if (string.IsNullOrEmpty(digits)) return "00";
                    // ITF14 takes its own padding to 13 digits and check digit, before any
                    // leading zero could push a real digit out of the 13 kept.
                    if (Symbology == BarcodeSymbology.ITF14)
                        return CalculateITF14FullText(digits);
                    // Code 128 subset C and the 2-of-5 family encode digits in pairs, so an odd
                    // count gets a leading zero; for example, "123" becomes "0123".
                    if (digits.Length % 2 != 0) digits = "0" + digits;
                    return digits;
                }

                case BarcodeSymbology.Codabar:
                {
                    // Only the 16 data characters and the four guard letters survive; for example,
                    // "b12x3" becomes "B123".
                    currentText = currentText.ToUpper();
                    string validChars = "0123456789-$:/.+";
                    string guardChars = "ABCD";
                    StringBuilder sb = new StringBuilder();
                    foreach (char c in currentText)
                        if (validChars.Contains(c.ToString()) || guardChars.Contains(c.ToString()))
                            sb.Append(c);
                    string text = sb.ToString();

                    if (string.IsNullOrEmpty(text))
                        return "A012345A";

                    // A guard letter in first or last place is kept as the start or stop
                    // character, and a missing one is replaced by 'A'; "B123" becomes "B123A" and
                    // "12-34" becomes "A12-34A".
                    char start = guardChars.Contains(text[0].ToString()) ? text[0] : 'A';
                    char end = (text.Length > 1 && guardChars.Contains(text[text.Length - 1].ToString())) ? text[text.Length - 1] : 'A';

                    StringBuilder mid = new StringBuilder();
                    // The index bounds skip the guard letters already used as start and stop; for
                    // a one-character input such as "C", endIdx is also 1, so the result is "CA".
                    int startIdx = guardChars.Contains(text[0].ToString()) ? 1 : 0;
                    int endIdx = (text.Length > 1 && guardChars.Contains(text[text.Length - 1].ToString())) ? text.Length - 1 : text.Length;
                    // Guard letters in the middle of the text fail the validChars test and are
                    // dropped, so "A1B2A" becomes "A12A".
                    for (int i = startIdx; i < endIdx; i++)
                    {
                        if (validChars.Contains(text[i].ToString()))
                            mid.Append(text[i]);
                    }

                    return start.ToString() + mid.ToString() + end.ToString();
                }

                // These helpers filter the raw Content again themselves, so each one can also be
                // called with unfiltered text.
                case BarcodeSymbology.EAN13:
                    return CalculateEAN13FullText(Content);

                case BarcodeSymbology.EAN8:
                    return CalculateEAN8FullText(Content);

                case BarcodeSymbology.UPCA:
                    return CalculateUPCAFullText(Content);

                case BarcodeSymbology.UPCE:
                    return CalculateUPCEFullText(Content);

                case BarcodeSymbology.UPC2DigitExt:
                    return CalculateUPC2DigitExtFullText(Content);

                case BarcodeSymbology.UPC5DigitExt:
                    return CalculateUPC5DigitExtFullText(Content);

                case BarcodeSymbology.PostNet:
                    return CalculatePostNetFullText(Content);
            }

            // Any symbology not listed above gets the content unchanged, without case or character
            // filtering.
            return currentText;
        }

        /// <summary>
        /// Returns the text string to actually display underneath/overlaying the barcode,
        /// applying the CharacterTemplate and returning the full data string for standard barcodes.
        /// </summary>
        public string GetHumanReadableText()
        {
            string fullText = GetFullRenderText();

            // The template is used only when the flag is on and the template is non-empty;
            // otherwise the display text is exactly the full encoded text, check digit included.
            if (UseCharacterTemplate && !string.IsNullOrEmpty(CharacterTemplate))
            {
                return ApplyCharacterTemplate(fullText, CharacterTemplate);
            }

            return fullText;
        }

        /// <summary>
        /// Supports three template forms: a numeric format mask, a plain prefix, or a pattern in
        /// which '?' takes one data character and '%' takes all remaining characters.
        /// </summary>
        private string ApplyCharacterTemplate(string data, string template)
        {
            if (string.IsNullOrEmpty(template)) return data;

            // The regex only matches masks like "0.0" or "0.00", so "0" needs its own test; with
            // "0.00", data "12" becomes "12.00", and the parse and the decimal separator follow
            // the current culture.
            if (System.Text.RegularExpressions.Regex.IsMatch(template, @"^0\.0+$") || template == "0")
            {
                if (double.TryParse(data, out double numVal))
                {
                    return numVal.ToString(template);
                }
            }

            StringBuilder sb = new StringBuilder();
            int dataIdx = 0;

            // A template with neither wildcard is a plain prefix; "SN:" with "123" gives "SN:123".
            // Non-numeric data under a "0" template also lands here, so "0" with "AB" gives "0AB".
            if (!template.Contains("?") && !template.Contains("%"))
            {
                return template + data;
            }

            // Literal template characters are copied as they are; "??-%" with "123456" gives
            // "12-3456". Data left over after the template ends is dropped, so "??" with "12345"
            // gives "12".
            for (int i = 0; i < template.Length; i++)
            {
                char tChar = template[i];
                if (tChar == '?')
                {
                    if (dataIdx < data.Length)
                        sb.Append(data[dataIdx++]);
                }
                else if (tChar == '%')
                {
                    // Append the REST of the data
                    if (dataIdx < data.Length)
                        sb.Append(data.Substring(dataIdx));
                    // Reaching '%' ends the walk, so any template characters after it never appear
                    // in the output.
                    dataIdx = data.Length;
                    break;
                }
                else
                {
                    sb.Append(tChar);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Works out the bar height from the element's total height by subtracting a text band. The
        /// band is the larger of the guard overhang and the measured text height plus the clamped
        /// offset. For example, with a total height of 20 mm, text measuring 3.5 mm and an offset
        /// of 1 mm, the band is max(2, 4.5) = 4.5 and the bar height becomes 15.5 mm.
        /// </summary>
        public void UpdateBarcodeHeightFromTotalHeight(Graphics g, float dpi)
        {
            float textHeightMm = 0;
            // EAN and UPC guard bars reach below the other bars, so these four symbologies reserve
            // at least 2 mm plus GuardBarOffsetMm even when no text is shown.
            float guardOverhang = (Symbology == BarcodeSymbology.EAN13 || Symbology == BarcodeSymbology.EAN8 || Symbology == BarcodeSymbology.UPCA || Symbology == BarcodeSymbology.UPCE) ? (2.0f + GuardBarOffsetMm) : 0f;

            if (TextPosition != BarcodeTextPosition.None)
            {
                string displayStr = GetHumanReadableText();
                if (!string.IsNullOrEmpty(displayStr))
                {
                    using (Font testFont = new Font(FontFamily, FontSize, FontStyle))
                    {
                        float boxWidthPx = UnitConverter.MmToPx(SizeInMm.Width, dpi);
                        var rects = TextLayoutHelper.CalculateNormalBarcodeTextRects(displayStr, g, testFont, boxWidthPx, TextAlignment);
                        RectangleF bounds = TextLayoutHelper.GetTextBounds(rects);
                        float heightMm = UnitConverter.PxToMm(bounds.Height, dpi);
                        // The text is laid out against the current box width in pixels and
                        // converted back to millimetres at the same dpi, so the band height
                        // follows the font, the alignment and any wrapping done by the layout
                        // helper.
                        textHeightMm = Math.Max(guardOverhang, heightMm + Math.Max(0f, TextOffsetMm));
                    }
                }
            }
            else
            {
                textHeightMm = guardOverhang;
            }

            // The 2 mm floor keeps the bars visible even when the text band fills or exceeds the
            // whole element height.
            BarcodeHeightMm = Math.Max(2f, SizeInMm.Height - textHeightMm);
        }

        /// <summary>
        /// Does the reverse of UpdateBarcodeHeightFromTotalHeight. It keeps BarcodeHeightMm as it
        /// is and sets SizeInMm to that height plus the same text band. The width is widened only
        /// when the text plus 0.5 mm of padding would overflow it, and it is never narrowed.
        /// </summary>
        public void ExpandSizeToFitFont(Graphics g, float dpi)
        {
            float textHeightMm = 0;
            float newWidthMm = SizeInMm.Width;
            float guardOverhang = (Symbology == BarcodeSymbology.EAN13 || Symbology == BarcodeSymbology.EAN8 || Symbology == BarcodeSymbology.UPCA || Symbology == BarcodeSymbology.UPCE) ? (2.0f + GuardBarOffsetMm) : 0f;

            if (TextPosition != BarcodeTextPosition.None)
            {
                string displayStr = GetHumanReadableText();
                if (!string.IsNullOrEmpty(displayStr))
                {
                    using (Font testFont = new Font(FontFamily, FontSize, FontStyle))
                    {
                        float boxWidthPx = UnitConverter.MmToPx(SizeInMm.Width, dpi);
                        var rects = TextLayoutHelper.CalculateNormalBarcodeTextRects(displayStr, g, testFont, boxWidthPx, TextAlignment);
                        RectangleF bounds = TextLayoutHelper.GetTextBounds(rects);
                        float heightMm = UnitConverter.PxToMm(bounds.Height, dpi);
                        
                        // Horizontal expansion if text exceeds width
                        float paddingPx = UnitConverter.MmToPx(0.5f, dpi);
                        // For example, at a box width of 30 mm and a text width of 31 mm, the new
                        // width is 31.5 mm; at 29 mm of text the width stays at 30 mm.
                        if (bounds.Width + paddingPx > boxWidthPx)
                        {
                            newWidthMm = UnitConverter.PxToMm(bounds.Width + paddingPx, dpi);
                        }

                        // Uses the same band formula as UpdateBarcodeHeightFromTotalHeight, so
                        // calling the two methods in turn without other changes should keep the
                        // bar height stable.
                        textHeightMm = Math.Max(guardOverhang, heightMm + Math.Max(0f, TextOffsetMm));
                    }
                }
            }
            else
            {
                textHeightMm = guardOverhang;
            }

            // Now update SizeInMm dynamically: Total height = Barcode + Text, Total width = max(currentWidth, textWidth)
            SizeInMm = new SizeF(newWidthMm, BarcodeHeightMm + textHeightMm);
        }

        /// <summary>
        /// Reduces FontSize in 0.5 pt steps until the display text plus 0.5 mm of padding fits the
        /// box width. If even 5 pt does not fit, it sets 5 pt and widens the box instead. The text
        /// is always measured centre-aligned here, whatever TextAlignment holds.
        /// </summary>
        public void ShrinkFontToFitWidth(Graphics g, float dpi)
        {
            if (TextPosition == BarcodeTextPosition.None) return;
            
            string displayStr = GetHumanReadableText();
            if (string.IsNullOrEmpty(displayStr)) return;

            float boxWidthPx = UnitConverter.MmToPx(SizeInMm.Width, dpi);
            float paddingPx = UnitConverter.MmToPx(0.5f, dpi);
            float minFontSizePt = 5.0f;

            using (Font testFont = new Font(FontFamily, FontSize, FontStyle))
            {
                // First measurement at the current size; if the text already fits, nothing
                // changes.
                var rects = TextLayoutHelper.CalculateNormalBarcodeTextRects(displayStr, g, testFont, boxWidthPx, BarcodeTextAlignment.Center);
                RectangleF bounds = TextLayoutHelper.GetTextBounds(rects);

                if (bounds.Width + paddingPx > boxWidthPx)
                {
                    // Shrink old font size
                    float tempSize = FontSize;
                    bool found = false;
                    // Each pass lowers the size before measuring it, so a 10 pt font is tried at
                    // 9.5, 9.0 and so on down to 5.0; the last pass can reach exactly the 5 pt
                    // floor and still count as found.
                    while (tempSize > minFontSizePt)
                    {
                        tempSize -= 0.5f;
                        using (Font smallerFont = new Font(FontFamily, tempSize, FontStyle))
                        {
                            var rctsTest = TextLayoutHelper.CalculateNormalBarcodeTextRects(displayStr, g, smallerFont, boxWidthPx, BarcodeTextAlignment.Center);
                            RectangleF testBounds = TextLayoutHelper.GetTextBounds(rctsTest);
                            if (testBounds.Width + paddingPx <= boxWidthPx)
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (found)
                    {
                        // The Math.Max guards the floor, although the loop never steps below it.
                        FontSize = Math.Max(minFontSizePt, tempSize);
                    }
                    else
                    {
                        // Even minimum font size is too wide, expand barcode width horizontally
                        FontSize = minFontSizePt;
                        // Re-measures at the 5 pt floor so the new box width is the text width
                        // plus padding; only the width changes, and the height is kept.
                        using (Font minFont = new Font(FontFamily, minFontSizePt, FontStyle))
                        {
                            var rctsMin = TextLayoutHelper.CalculateNormalBarcodeTextRects(displayStr, g, minFont, boxWidthPx, BarcodeTextAlignment.Center);
                            RectangleF minBounds = TextLayoutHelper.GetTextBounds(rctsMin);
                            float requiredWidthMm = UnitConverter.PxToMm(minBounds.Width + paddingPx, dpi);
                            SizeInMm = new SizeF(requiredWidthMm, SizeInMm.Height);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses only the first 12 digits after left-padding with zeros, so a typed 13th digit is
        /// discarded and recomputed. Any input beyond 12 digits is ignored.
        /// </summary>
        private static string CalculateEAN13FullText(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in (text ?? ""))
                if (char.IsDigit(c)) sb.Append(c);
            string digits = sb.ToString().PadLeft(12, '0').Substring(0, 12);

            int sum = 0;
            for (int i = 0; i < 12; i++)
            {
                int d = int.Parse(digits[i].ToString());
                // Weights run 1,3,1,3 from the left. For 400638133393, the weight-1 digits sum to
                // 20 and the weight-3 digits sum to 23, which gives 20 + 69 = 89.
                sum += (i % 2 == 0) ? d : (d * 3);
            }
            // The check digit brings the weighted sum up to a multiple of ten, and a remainder of
            // 0 gives 0 rather than 10; 89 gives 1, so the result is 4006381333931.
            int checkDigit = (10 - (sum % 10)) % 10;
            return digits + checkDigit.ToString();
        }

        /// <summary>
        /// Seven data digits with weights starting at 3; for 9638507, the weight-3 digits sum to 24
        /// and the weight-1 digits sum to 14, which gives 86 and check digit 4, so the result is
        /// 96385074.
        /// </summary>
        private static string CalculateEAN8FullText(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in (text ?? ""))
                if (char.IsDigit(c)) sb.Append(c);
            string digits = sb.ToString().PadLeft(7, '0').Substring(0, 7);

            int sum = 0;
            for (int i = 0; i < 7; i++)
            {
                int d = int.Parse(digits[i].ToString());
                sum += (i % 2 == 0) ? (d * 3) : d;
            }
            int checkDigit = (10 - (sum % 10)) % 10;
            return digits + checkDigit.ToString();
        }

        /// <summary>
        /// Eleven data digits with weights starting at 3; for 03600029145, the sum is 42 + 16 = 58,
        /// which gives check digit 2, so the result is 036000291452.
        /// </summary>
        private static string CalculateUPCAFullText(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in (text ?? ""))
                if (char.IsDigit(c)) sb.Append(c);
            string digits = sb.ToString().PadLeft(11, '0').Substring(0, 11);

            int sum = 0;
            for (int i = 0; i < 11; i++)
            {
                int d = int.Parse(digits[i].ToString());
                sum += (i % 2 == 0) ? (d * 3) : d;
            }
            int checkDigit = (10 - (sum % 10)) % 10;
            return digits + checkDigit.ToString();
        }

        /// <summary>
        /// Input of up to six digits gets number system 0; seven or more digits take the first as
        /// the number system and the next six as the body, and later digits are dropped. The result
        /// is always eight characters, but the check digit comes from the expanded 11-digit UPC-A
        /// form.
        /// </summary>
        private static string CalculateUPCEFullText(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in (text ?? ""))
                if (char.IsDigit(c)) sb.Append(c);
            string digits = sb.ToString();
            if (digits.Length < 6) digits = digits.PadLeft(6, '0');

            string numberSystem = "0";
            string mainCode = "";
            if (digits.Length >= 7)
            {
                numberSystem = digits.Substring(0, 1);
                mainCode = digits.Substring(1, 6);
            }
            else
            {
                mainCode = digits.Substring(0, 6);
            }

            string expandedUPCAWithoutCheck = "";
            char m1 = mainCode[0], m2 = mainCode[1], m3 = mainCode[2], m4 = mainCode[3], m5 = mainCode[4], m6 = mainCode[5];
            // The last body digit decides where the zeros go when the code is expanded to UPC-A;
            // for example, body 425261 ends in '1', so it expands to 0 + 42 + 1 + 0000 + 526 =
            // 04210000526.
            if (m6 == '0' || m6 == '1' || m6 == '2')
            {
                expandedUPCAWithoutCheck = numberSystem + m1 + m2 + m6 + "0000" + m3 + m4 + m5;
            }
            else if (m6 == '3')
            {
                expandedUPCAWithoutCheck = numberSystem + m1 + m2 + m3 + "00000" + m4 + m5;
            }
            else if (m6 == '4')
            {
                expandedUPCAWithoutCheck = numberSystem + m1 + m2 + m3 + m4 + "00000" + m5;
            }
            else
            {
                expandedUPCAWithoutCheck = numberSystem + m1 + m2 + m3 + m4 + m5 + "0000" + m6;
            }

            int sum = 0;
            for (int i = 0; i < 11; i++)
            {
                int d = int.Parse(expandedUPCAWithoutCheck[i].ToString());
                sum += (i % 2 == 0) ? (d * 3) : d;
            }
            int checkDigit = (10 - (sum % 10)) % 10;

            // Continuing that example, the weighted sum is 39 + 7 = 46, which gives check digit 4,
            // so the output is 04252614; the check digit is appended to the short form, not the
            // expanded one.
            return numberSystem + mainCode + checkDigit.ToString();
        }

        /// <summary>
        /// The two add-on helpers keep only digits, left-pad with zeros and trim to a fixed length
        /// without adding a check digit; "7" becomes "07", and "123456" becomes "12345" for the
        /// five-digit form.
        /// </summary>
        private static string CalculateUPC2DigitExtFullText(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in (text ?? ""))
                if (char.IsDigit(c)) sb.Append(c);
            return sb.ToString().PadLeft(2, '0').Substring(0, 2);
        }

        private static string CalculateUPC5DigitExtFullText(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in (text ?? ""))
                if (char.IsDigit(c)) sb.Append(c);
            return sb.ToString().PadLeft(5, '0').Substring(0, 5);
        }

        /// <summary>
        /// Uses 13 data digits with weights starting at 3; for 1540014128876, the sum is 75 + 22 =
        /// 97, which gives check digit 3, so the result is 15400141288763.
        /// </summary>
        private static string CalculateITF14FullText(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in (text ?? ""))
                if (char.IsDigit(c)) sb.Append(c);
            string digits13 = sb.ToString().PadLeft(13, '0').Substring(0, 13);

            int sum = 0;
            for (int i = 0; i < 13; i++)
            {
                int d = int.Parse(digits13[i].ToString());
                sum += (i % 2 == 0) ? (d * 3) : d;
            }
            int checkDigit = (10 - (sum % 10)) % 10;
            return digits13 + checkDigit.ToString();
        }

        /// <summary>
        /// Pads or trims to one of three lengths (5, 9 or 11 digits) with no check digit; input
        /// with no digits becomes "00000" through the padding.
        /// </summary>
        private static string CalculatePostNetFullText(string text)
        {
            if (string.IsNullOrEmpty(text)) return "00000";
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
                if (char.IsDigit(c)) sb.Append(c);
            string digits = sb.ToString();

            // The length brackets work this way: 0 to 5 digits pad to 5, 6 to 9 pad to 9, 10 pads
            // to 11, and 12 or more keep the first 11. For example, "1234567" becomes "001234567".
            if (digits.Length <= 5) return digits.PadLeft(5, '0');
            if (digits.Length <= 9) return digits.PadLeft(9, '0');
            if (digits.Length < 11) return digits.PadLeft(11, '0');
            return digits.Substring(0, 11);
        }

        /// <summary>
        /// The base clone supplies the shared element state; every barcode-specific property is
        /// then set through its public setter.
        /// </summary>
        public override ILabelElement Clone()
        {
            var c = (BarcodeElement)base.Clone();
            c.Content = Content;
            c.Symbology = Symbology;
            c.SegmentsPerRow = SegmentsPerRow;
            c.MaxRows = MaxRows;
            c.TextPosition = TextPosition;
            c.TextAlignment = TextAlignment;
            c.TextOffsetMm = TextOffsetMm;
            c.FontFamily = FontFamily;
            c.FontSize = FontSize;
            c.FontStyle = FontStyle;
            c.TextColor = TextColor;
            c.IsBlackBgWhiteText = IsBlackBgWhiteText;
            c.ErrorCorrectionLevel = ErrorCorrectionLevel;
            c.Margin = Margin;
            c.UseSmoothScaling = UseSmoothScaling;
            c.UseCharacterTemplate = UseCharacterTemplate;
            c.CharacterTemplate = CharacterTemplate;
            c.CharacterEncoding = CharacterEncoding;
            c.BarcodeHeightMm = BarcodeHeightMm;
            c.GuardBarOffsetMm = GuardBarOffsetMm;
            return c;
        }

        /// <summary>
        /// Enums are stored by name, the font family by its name and the colour as a packed ARGB
        /// integer, which matches the parsing done in Deserialize.
        /// </summary>
        public override JObject Serialize()
        {
            var obj = base.Serialize();
            obj["Content"] = Content;
            obj["Symbology"] = Symbology.ToString();
            obj["SegmentsPerRow"] = SegmentsPerRow;
            obj["MaxRows"] = MaxRows;
            obj["TextPosition"] = TextPosition.ToString();
            obj["TextAlignment"] = TextAlignment.ToString();
            obj["TextOffsetMm"] = TextOffsetMm;
            obj["FontFamily"] = FontFamily.Name;
            obj["FontSize"] = FontSize;
            obj["FontStyle"] = FontStyle.ToString();
            obj["TextColor"] = TextColor.ToArgb();
            obj["IsBlackBgWhiteText"] = IsBlackBgWhiteText;
            obj["ErrorCorrectionLevel"] = ErrorCorrectionLevel;
            obj["Margin"] = Margin;
            obj["UseSmoothScaling"] = UseSmoothScaling;
            obj["UseCharacterTemplate"] = UseCharacterTemplate;
            obj["CharacterTemplate"] = CharacterTemplate;
            obj["CharacterEncoding"] = CharacterEncoding;
            obj["BarcodeHeightMm"] = BarcodeHeightMm;
            obj["GuardBarOffsetMm"] = GuardBarOffsetMm;
            return obj;
        }

        /// <summary>
        /// Returns false without touching any barcode property when the base element fails to load.
        /// </summary>
        public override bool Deserialize(JObject obj)
        {
            if (!base.Deserialize(obj)) return false;

            // Most keys keep the current value when absent, but the smoothing, inversion,
            // template, encoding and guard-offset settings reset to fixed defaults instead.
            Content = obj["Content"]?.Value<string>() ?? Content;

            string symStr = obj["Symbology"]?.Value<string>();
            // An enum name that is missing or unknown leaves the current value in place instead of
            // failing the load.
            if (Enum.TryParse(symStr, out BarcodeSymbology parsedSym))
                Symbology = parsedSym;

            SegmentsPerRow = obj["SegmentsPerRow"]?.Value<int>() ?? SegmentsPerRow;
            MaxRows = obj["MaxRows"]?.Value<int>() ?? MaxRows;

            string posStr = obj["TextPosition"]?.Value<string>();
            if (Enum.TryParse(posStr, out BarcodeTextPosition parsedPos))
                TextPosition = parsedPos;

            string alignStr = obj["TextAlignment"]?.Value<string>();
            if (Enum.TryParse(alignStr, out BarcodeTextAlignment parsedAlign))
                TextAlignment = parsedAlign;

            TextOffsetMm = obj["TextOffsetMm"]?.Value<float>() ?? TextOffsetMm;

            string fontFam = obj["FontFamily"]?.Value<string>() ?? FontFamily.Name;
            // A new FontFamily is always created, even when the key is missing. A family that is
            // not installed here (the constructor throws) keeps the current one, so the label
            // still loads.
            try { FontFamily = new FontFamily(fontFam); }
            catch (ArgumentException) { }
            FontSize = obj["FontSize"]?.Value<float>() ?? FontSize;
            string styleStr = obj["FontStyle"]?.Value<string>();
            if (Enum.TryParse(styleStr, out FontStyle parsedStyle))
                FontStyle = parsedStyle;

            if (obj["TextColor"] != null)
                TextColor = Color.FromArgb(obj["TextColor"].Value<int>());

            // A missing key resets these to false, "", "UTF-8" and 0 rather than keeping the
            // values the element held before the load.
            IsBlackBgWhiteText = obj["IsBlackBgWhiteText"]?.Value<bool>() ?? false;
            ErrorCorrectionLevel = obj["ErrorCorrectionLevel"]?.Value<string>() ?? ErrorCorrectionLevel;
            Margin = obj["Margin"]?.Value<int>() ?? Margin;
            UseSmoothScaling = obj["UseSmoothScaling"]?.Value<bool>() ?? false;
            UseCharacterTemplate = obj["UseCharacterTemplate"]?.Value<bool>() ?? false;
            CharacterTemplate = obj["CharacterTemplate"]?.Value<string>() ?? "";
            CharacterEncoding = obj["CharacterEncoding"]?.Value<string>() ?? "UTF-8";
            // A label without this key takes the element's full height, as loaded by
            // base.Deserialize, as its bar height.
            BarcodeHeightMm = obj["BarcodeHeightMm"]?.Value<float>() ?? SizeInMm.Height;
            GuardBarOffsetMm = obj["GuardBarOffsetMm"]?.Value<float>() ?? 0f;

            return true;
        }
    }
}
