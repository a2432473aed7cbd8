/*
 * Draws an RFID label element as a navy rounded rectangle sized from the element's millimetre
 * dimensions. It overlays a shared icon when one could be loaded, and adds a small white "READ"
 * caption when the element's ReadTag is true. The icon is static, so all views share one image,
 * loaded from Resources/Icons/RFID.png under the application's startup folder.
 */
using System;
using System.Drawing;

namespace RFIDLabel
{
    public class RFIDElementView : ElementView
    {
        /// <summary>
        /// Stays null if the file is absent or fails to load. Each new view then tries again until
        /// a load succeeds, and while it is null no icon is drawn.
        /// </summary>
        private static Image _rfidIcon;

        public RFIDElementView(RFIDElement element, Graphics g)
            : base(element, g)
        {
            if (_rfidIcon == null)
            {
                try
                {
                    // Try to load the RFID icon
                    string path = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Resources", "Icons", "RFID.png");
                    if (System.IO.File.Exists(path))
                        _rfidIcon = Image.FromFile(path);
                }
                catch { }
            }
        }

        protected override void DrawElementContent(Graphics g)
        {
            // The DPI scale has to be applied to both width and height, each with its own axis's
            // DPI.
            RectangleF rect = new RectangleF(
                0,
                0,
                Utils.UnitConverter.MmToPx(Element.SizeInMm.Width, g.DpiX),
                Utils.UnitConverter.MmToPx(Element.SizeInMm.Height, g.DpiY)
            );

            using (Brush bgBrush = new SolidBrush(Color.Navy))
            {
                // Each corner arc uses a bounding square whose side is 20% of the shorter side, so
                // a 40×30 px element gets 6 px squares, a 3 px corner radius.
                float radius = Math.Min(rect.Width, rect.Height) * 0.2f; // For rounded rect
                using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    path.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
                    path.AddArc(rect.X + rect.Width - radius, rect.Y, radius, radius, 270, 90);
                    path.AddArc(rect.X + rect.Width - radius, rect.Y + rect.Height - radius, radius, radius, 0, 90);
                    path.AddArc(rect.X, rect.Y + rect.Height - radius, radius, radius, 90, 90);
                    path.CloseFigure();
                    
                    g.FillPath(bgBrush, path);
                }
            }

            // Let's draw an icon inside
            if (_rfidIcon != null)
            {
                // The icon is stretched over the whole rectangle without keeping its aspect ratio.
                g.DrawImage(_rfidIcon, rect);
            }

            // Draw a small "READ" text
            if ((Element as RFIDElement)?.ReadTag == true)
            {
                // A Font built with a float size is measured in points, so 1 pt is very small. The
                // text is centred horizontally and sits 1 unit above the bottom edge.
                using (Font f = new Font("Arial", 1.0f, FontStyle.Bold))
                using (Brush b = new SolidBrush(Color.White))
                {
                    string txt = "READ";
                    SizeF sz = g.MeasureString(txt, f);
                    float x = rect.X + (rect.Width - sz.Width) / 2;
                    float y = rect.Y + rect.Height - (sz.Height + 1);
                    g.DrawString(txt, f, b, x, y);
                }
            }
        }
    }
}
