/*
 * Draws a millimetre scale along one edge of a label document form, lined up with the paper on the
 * canvas. On each paint it reads the paper position, DpiFactor, Zoom and the selected range in
 * millimetres from the parent LabelDocumentForm. It maps millimetres to pixels as offset plus mm
 * times DpiFactor times ZoomScale, then draws a highlight band, numbered major ticks and shorter
 * minor ticks. The horizontal and vertical painters run the same steps with the axes swapped.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RFIDLabel
{
    public class Ruler : Control
    {
        public const int RulerSize = 20; // thickness in pixels

        /// <summary>
        /// Set only in the constructor; OnPaint uses it to pick one of the two painters.
        /// </summary>
        private RulerOrientation orientation;

        /// <summary>
        /// Pixels per millimetre before zoom, read from the parent form on every access so a change
        /// there shows on the next paint. The constant is used only when the parent is not a
        /// LabelDocumentForm.
        /// </summary>
        public float DpiFactor
        {
            get
            {
                var parentForm = this.Parent as LabelDocumentForm;
                if (parentForm != null)
                {
                    return parentForm.DpiFactor;
                }
                return 3.7795277f;
            }
        }

        /// <summary>
        /// Falls back to 1 when there is no LabelDocumentForm parent or that form has no canvas.
        /// </summary>
        public float ZoomScale
        {
            get
            {
                var parentForm = this.Parent as LabelDocumentForm;
                if (parentForm != null && parentForm.labelCanvas != null)
                {
                    return parentForm.labelCanvas.Zoom;
                }
                return 1.0f;
            }
        }

        // Tick intervals
        private int majorTickInterval = 10; // mm
        /// <summary>
        /// Minor spacing in mm. The minor loop skips multiples of the major interval, so those
        /// ticks are not drawn twice.
        /// </summary>
        private int minorTickInterval = 1;  // mm

        public Ruler(RulerOrientation orientation)
        {
            this.orientation = orientation;
            // Double buffering, user painting and painting only in WM_PAINT together stop the
            // flicker of a separate background erase.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(this.BackColor);

            if (orientation == RulerOrientation.Horizontal)
            {
                DrawHorizontalRuler(g);
            }
            else
            {
                DrawVerticalRuler(g);
            }
        }

        private void DrawHorizontalRuler(Graphics g)
        {
            Pen tickPen = new Pen(Color.Black);
            Font rulerFont = new Font("Arial", 7.0f);
            
            int width = this.Width;
            int height = this.Height;

            float offset = 0;
            RectangleF selectionRange = RectangleF.Empty; // in mm
            
            // The pixel for 0 mm is the paper's X in the canvas plus RulerSize. Without a
            // LabelDocumentForm parent the offset stays 0 and no highlight is drawn.
            var parentForm = this.Parent as LabelDocumentForm;
            if (parentForm != null)
            {
                offset = parentForm.labelCanvas.GetPaperPositionInCanvas().X + RulerSize; // Pixel offset
                selectionRange = parentForm.SelectionRange;
            }

            float startX = offset;

            // The highlight is painted before the ticks so they stay visible on top of it, and it
            // uses the same mm-to-pixel scale as the ticks.
            if (selectionRange != RectangleF.Empty)
            {
                using (SolidBrush highlightBrush = new SolidBrush(Color.LightSteelBlue))
                {
                    float startPx = startX + (selectionRange.X * DpiFactor * ZoomScale);
                    float wPx = selectionRange.Width * DpiFactor * ZoomScale;
                    g.FillRectangle(highlightBrush, startPx, 0, wPx, height);
                }
            }

            // Calculate visible mm range
            // x_pixel = startX + x_mm * Dpi * Zoom
            // x_mm = (x_pixel - startX) / Dpi / Zoom
            
            float minMm = (-startX) / ZoomScale / DpiFactor;
            // For example, with startX 60, 6 pixels per mm after zoom and width 300, the visible
            // range is -10 mm to 40 mm.
            float maxMm = (width - startX) / ZoomScale / DpiFactor;

            // Casting to int truncates toward zero, so the first tick is never past the first
            // visible multiple of the interval. Any extra tick it starts with falls outside the
            // control and is dropped by the pos check.
            float startMm = (int)(minMm / majorTickInterval) * majorTickInterval;
            for (float i = startMm; i <= maxMm; i += majorTickInterval)
            {
                float pos = startX + (i * DpiFactor * ZoomScale);
                if (pos >= 0 && pos <= width)
                {
                    // Major ticks are 16 pixels long, multiples of 5 mm get 10 and other
                    // millimetres get 6, so the length of a tick shows its step.
                    g.DrawLine(tickPen, pos, height - 16, pos, height);
                    
                    if (i % 10 == 0)
                    {
                        g.DrawString(i.ToString("F0"), rulerFont, Brushes.Black, pos + 1, 0);
                    }
                }
            }
            
            // Minor ticks
             float startMinorMm = (int)(minMm / minorTickInterval) * minorTickInterval;
            // Steps 1 mm at a time over the same range. For the example range of -10 to 40 mm that
            // is 51 values, and the 6 multiples of 10 among them are skipped.
            for (float i = startMinorMm; i <= maxMm; i += minorTickInterval)
            {
                if (i % majorTickInterval == 0) continue; // Already drawn major
                
                float pos = startX + (i * DpiFactor * ZoomScale);
                 if (pos >= 0 && pos <= width)
                {
                     // Draw shorter tick
                     if (i % 5 == 0)
                         g.DrawLine(tickPen, pos, height - 10, pos, height);
                     else
                         g.DrawLine(tickPen, pos, height - 6, pos, height);
                }
            }
            tickPen.Dispose();
            rulerFont.Dispose();
        }

        /// <summary>
        /// Mirrors DrawHorizontalRuler using the paper's Y and the control height, with ticks
        /// extending left from the right edge and numbers drawn at the left edge just below each
        /// tick.
        /// </summary>
        private void DrawVerticalRuler(Graphics g)
        {
            Pen tickPen = new Pen(Color.Black);
            Font rulerFont = new Font("Arial", 7.0f);

            int width = this.Width;
            int height = this.Height;

            float offset = 0;
            RectangleF selectionRange = RectangleF.Empty; // in mm

            var parentForm = this.Parent as LabelDocumentForm;
            if (parentForm != null)
            {
                offset = parentForm.labelCanvas.GetPaperPositionInCanvas().Y + RulerSize;
                selectionRange = parentForm.SelectionRange;
            }

            float startY = offset;

            if (selectionRange != RectangleF.Empty)
            {
                using (SolidBrush highlightBrush = new SolidBrush(Color.LightSteelBlue))
                {
                    float startPx = startY + (selectionRange.Y * DpiFactor * ZoomScale);
                    float hPx = selectionRange.Height * DpiFactor * ZoomScale;
                    g.FillRectangle(highlightBrush, 0, startPx, width, hPx);
                }
            }

            float minMm = (-startY) / ZoomScale / DpiFactor;
            float maxMm = (height - startY) / ZoomScale / DpiFactor;

            float startMm = (int)(minMm / majorTickInterval) * majorTickInterval;
            for (float i = startMm; i <= maxMm; i += majorTickInterval)
            {
                float pos = startY + (i * DpiFactor * ZoomScale);
                if (pos >= 0 && pos <= height)
                {
                    g.DrawLine(tickPen, width - 16, pos, width, pos);
                    
                    if (i % 10 == 0)
                    {
                        g.DrawString(i.ToString("F0"), rulerFont, Brushes.Black, 0, pos + 1);
                    }
                }
            }
            
            // Minor ticks
             float startMinorMm = (int)(minMm / minorTickInterval) * minorTickInterval;
            for (float i = startMinorMm; i <= maxMm; i += minorTickInterval)
            {
                if (i % majorTickInterval == 0) continue; // Already drawn major
                
                float pos = startY + (i * DpiFactor * ZoomScale);
                 if (pos >= 0 && pos <= height)
                {
                     // Draw shorter tick
                     if (i % 5 == 0)
                         g.DrawLine(tickPen, width - 10, pos, width, pos);
                     else
                         g.DrawLine(tickPen, width - 6, pos, width, pos);
                }
            }
            tickPen.Dispose();
            rulerFont.Dispose();
        }
    }
}
