/*
 * Draws a barcode element and keeps its barcode height in step with its box after a resize.
 * Drawing uses smooth scaling when the element asks for it, or while resizing with Alt held. After
 * the base resize, a barcode with text shrinks its font and recomputes its bar height; a barcode
 * without text takes the whole box height.
 */
using RFIDLabel.Utils;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RFIDLabel
{
    /// <summary>
    /// Visual representation of a BarcodeElement
    /// </summary>
    public class BarcodeElementView : ElementView
    {
        public BarcodeElementView(BarcodeElement element, Graphics g) : base(element, g)
        {
        }

        protected override void DrawElementContent(Graphics g)
        {
            var barcode = Element as BarcodeElement;
            if (barcode == null) return;

            // Determine if smooth scaling should be used
            bool useSmoothScaling = barcode.UseSmoothScaling ||
                                  (IsResizing && (Control.ModifierKeys & Keys.Alt) == Keys.Alt);

            // Pass the useSmoothScaling flag to the renderer
            ElementRenderer.DrawBarcodeElement(g, barcode, g.DpiX, useSmoothScaling);
        }


        public override void Resize(float dx, float dy, ResizeHandleType handleType, float dpi = 96f)
        {
            // Runs first so the SizeInMm read below is already the resized box.
            base.Resize(dx, dy, handleType, dpi);

            var barcode = Element as BarcodeElement;
            if (barcode != null)
            {
                if (barcode.TextPosition != BarcodeTextPosition.None)
                {
                    // The 1x1 bitmap exists only to supply a Graphics for text measurement, and
                    // both are disposed at the end of the block.
                    using (var bitmap = new Bitmap(1, 1))
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        barcode.ShrinkFontToFitWidth(g, dpi);
                        barcode.UpdateBarcodeHeightFromTotalHeight(g, dpi);
                    }
                }
                else
                {
                    barcode.BarcodeHeightMm = barcode.SizeInMm.Height;
                }
            }
        }
    }
}
