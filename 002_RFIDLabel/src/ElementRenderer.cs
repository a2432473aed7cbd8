using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using RFIDLabel.Utils;
using ZXing;
using ZXing.Common;

namespace RFIDLabel
{
    /// <summary>
    /// Draws each element type at the origin of the given Graphics (the caller has already moved
    /// and rotated it to the element), with millimetres turned into pixels at the given dpi. The
    /// canvas views and both print paths draw through here.
    /// </summary>
    public static class ElementRenderer
    {
        public static void DrawTextElement(Graphics g, TextElement element, float dpi, List<RectangleF> charRects = null)
        {
            string text = element.GetFormattedText();
            if (string.IsNullOrEmpty(text)) return;
            // In pixel units the font is sized for dpi: Mono draws and measures a point font on a
            // bitmap at 96 dpi whatever the bitmap's resolution.
            using (var font = g.PageUnit == GraphicsUnit.Pixel
                ? new Font(element.FontFamily, element.FontSize * dpi / 72f, element.FontStyle, GraphicsUnit.Pixel)
                : new Font(element.FontFamily, element.FontSize, element.FontStyle))
            using (var format = new StringFormat(StringFormat.GenericTypographic))
            using (var brush = new SolidBrush(element.IsBlackBgWhiteText ? Color.White : element.TextColor))
            {
                if (element.IsBlackBgWhiteText)
                    g.FillRectangle(Brushes.Black, 0, 0, UnitConverter.MmToPx(element.SizeInMm.Width, dpi), UnitConverter.MmToPx(element.SizeInMm.Height, dpi));
                var rects = charRects != null && charRects.Count == text.Length
                    ? charRects
                    : element.TextFormatType == TextElement.TextType.Circular
                        ? TextLayoutHelper.CalculateCircularCharRects(element, g, font, format)
                        : TextLayoutHelper.CalculateCharRects(element, g, font, format);
                float scale = Math.Max(0.01f, element.HorizontalScale);
                for (int i = 0; i < text.Length && i < rects.Count; i++)
                {
                    var state = g.Save();
                    g.TranslateTransform(rects[i].X, rects[i].Y);
                    g.ScaleTransform(scale, 1f);
                    g.DrawString(text[i].ToString(), font, brush, 0, 0, format);
                    g.Restore(state);
                }
            }
        }

        public static void DrawBarcodeElement(Graphics g, BarcodeElement element, float dpi, bool smooth = false)
        {
            float width = UnitConverter.MmToPx(element.SizeInMm.Width, dpi);
            float height = UnitConverter.MmToPx(element.BarcodeHeightMm, dpi);
            string content = element.GetFullRenderText();
            if (string.IsNullOrEmpty(content) || width < 1 || height < 1) return;
            var writer = new BarcodeWriterPixelData
            {
                Format = MapToZXingFormat(element.Symbology),
                // Bars are drawn at the device's resolution when it is finer than dpi (printing in
                // points).
                Options = new EncodingOptions { Width = (int)(width * Math.Max(1f, g.DpiX / dpi)), Height = (int)height, Margin = 0, PureBarcode = true }
            };
            ZXing.Rendering.PixelData pixels;
            try
            {
                pixels = writer.Write(content);
            }
            catch (Exception)
            {
                g.DrawRectangle(Pens.Red, 0, 0, width - 1, height - 1);
                return;
            }
            using (var bitmap = new Bitmap(pixels.Width, pixels.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                var data = bitmap.LockBits(new Rectangle(0, 0, pixels.Width, pixels.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);
                System.Runtime.InteropServices.Marshal.Copy(pixels.Pixels, 0, data.Scan0, pixels.Pixels.Length);
                bitmap.UnlockBits(data);
                var state = g.Save();
                g.InterpolationMode = smooth ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
                g.PixelOffsetMode = PixelOffsetMode.Half;
                g.DrawImage(bitmap, new RectangleF(0, 0, width, height));
                g.Restore(state);
            }
        }

        public static void DrawGraphicElement(Graphics g, GraphicElement element, float dpi)
        {
            float w = UnitConverter.MmToPx(element.SizeInMm.Width, dpi);
            float h = UnitConverter.MmToPx(element.SizeInMm.Height, dpi);
            using (var pen = new Pen(element.Color, Math.Max(1f, UnitConverter.MmToPx(element.LineWidthInMm, dpi))) { DashStyle = element.LineStyle })
            using (var brush = new SolidBrush(element.Color))
            {
                if (element.Shape == GraphicShape.Line)
                {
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
                            float r = Math.Min(Math.Min(w, h) / 2f, UnitConverter.MmToPx(element.CornerRadiusInMm, dpi));
                            if (r <= 0) { path.AddRectangle(new RectangleF(0, 0, w, h)); break; }
                            path.AddArc(0, 0, 2 * r, 2 * r, 180, 90);
                            path.AddArc(w - 2 * r, 0, 2 * r, 2 * r, 270, 90);
                            path.AddArc(w - 2 * r, h - 2 * r, 2 * r, 2 * r, 0, 90);
                            path.AddArc(0, h - 2 * r, 2 * r, 2 * r, 90, 90);
                            path.CloseFigure();
                            break;
                        case GraphicShape.Triangle:
                            path.AddPolygon(new[] { new PointF(w / 2, 0), new PointF(w, h), new PointF(0, h) });
                            break;
                        case GraphicShape.Swallowtail:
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
            var image = element.GetProcessedImage();
            if (image == null) return;
            g.DrawImage(image, new RectangleF(0, 0, UnitConverter.MmToPx(element.SizeInMm.Width, dpi), UnitConverter.MmToPx(element.SizeInMm.Height, dpi)));
        }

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
