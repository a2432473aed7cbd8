/*
 * Draws an image element's content inside its box, converting the element's millimetre size to
 * pixels at the graphics DPI. If a processed image is available, it is either fitted and centred
 * with its proportions kept, or stretched to fill the box; without one, a dashed grey outline
 * labelled "Image" marks the box.
 */
using RFIDLabel.Utils;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RFIDLabel
{
    // <summary>
    //Görsel öğe için özel view sınıfı
    // </summary>
    public class ImageElementView : ElementView
    {
        /// <summary>
        /// The cast yields null when Element is not an ImageElement, and DrawElementContent then
        /// draws nothing.
        /// </summary>
        private ImageElement ImageElement => Element as ImageElement;        // <summary>
                                                                             // Constructor - Element tipini base'e geçirir
                                                                             // </summary>
        public ImageElementView(ImageElement element, Graphics g) : base(element, g)
        {
        }


        // <summary>
        // Element içeriğini çizer - GÖRSEL İÇİN ÖZELLEŞTİRİLMİŞ
        // </summary>
        protected override void DrawElementContent(Graphics g)
        {
            if (ImageElement == null)
                return;

            // Width uses DpiX and height uses DpiY, so devices with different horizontal and
            // vertical resolution still give the right size.
            float drawWidth = UnitConverter.MmToPx(Element.SizeInMm.Width, g.DpiX);
            float drawHeight = UnitConverter.MmToPx(Element.SizeInMm.Height, g.DpiY);

            // Görsel mevcutsa çiz
            Image image = ImageElement.GetProcessedImage();
            if (image != null)
            {
                if (ImageElement.MaintainAspectRatio)
                {
                    // Aspect ratio korunarak çiz
                    float imageAspect = (float)image.Width / image.Height;
                    float elementAspect = drawWidth / drawHeight;

                    float finalWidth = drawWidth;
                    float finalHeight = drawHeight;
                    float offsetX = 0;
                    float offsetY = 0;

                    // Example: a 200x100 px box (aspect 2) with a 400x100 image (aspect 4) gives
                    // finalHeight 200/4=50 and offsetY (100-50)/2=25; a 100x100 image (aspect 1)
                    // instead gives finalWidth 100 and offsetX 50.
                    if (imageAspect > elementAspect)
                    {
                        // Resim daha geniş - yükseklik sınırla
                        finalHeight = drawWidth / imageAspect;
                        offsetY = (drawHeight - finalHeight) / 2;
                    }
                    else
                    {
                        // Resim daha uzun - genişlik sınırla
                        finalWidth = drawHeight * imageAspect;
                        offsetX = (drawWidth - finalWidth) / 2;
                    }

                    // Offsets are measured from 0,0, the box's corner, so the fitted image sits
                    // centred within the box.
                    g.DrawImage(image, offsetX, offsetY, finalWidth, finalHeight);
                }
                else
                {
                    // Aspect ratio korunmadan çiz
                    g.DrawImage(image, 0, 0, drawWidth, drawHeight);
                }
            }
            else
            {
                // Görsel yok - placeholder çiz
                using (Pen pen = new Pen(Color.LightGray, 1))
                {
                    pen.DashStyle = DashStyle.Dash;
                    // The outline covers the same drawWidth by drawHeight area an image would
                    // fill.
                    g.DrawRectangle(pen, 0, 0, drawWidth, drawHeight);

                    using (Font font = new Font("Arial", 8))
                    {
                        g.DrawString("Image", font, Brushes.LightGray, 2, 2);
                    }
                }
            }
        }
    }
}
