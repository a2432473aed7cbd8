/*
 * Draws a text label element and keeps its size, font size or horizontal scale in step with how
 * its text lays out. InitializeResources builds the GDI+ font, format and brushes and rebuilds
 * them whenever the element changes, while the per-character rectangles from TextLayoutHelper are
 * cached in _charRects. DrawElementContent creates any missing resources, runs UpdateLayout only
 * when the base view has flagged a pending layout, and then passes the cached rectangles to
 * ElementRenderer. A resize turns AutoSize off. For circular text it also keeps the box square and
 * sets the circle radius from it, and the edge-midpoint handles become start-angle handles.
 */
using RFIDLabel.Controls;
using RFIDLabel.Utils;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

namespace RFIDLabel
{
    /// <summary>
    /// 文本元素的视图实现
    /// </summary>
    public class TextView : ElementView, IDisposable
    {


        private StringFormat _stringFormat;
        private Font _font;
        private SolidBrush _brush;
        private SolidBrush _bgBrush;
        /// <summary>
        /// Cached per-character layout rectangles from TextLayoutHelper. UpdateLayout fills them,
        /// DrawElementContent reuses them between layouts, and OnElementChanged clears them.
        /// </summary>
        private List<RectangleF> _charRects = new List<RectangleF>();

        /// <summary>
        /// The `as` cast yields null when the base element is not a TextElement, so
        /// InitializeResources and DrawElementContent check for null before using it.
        /// </summary>
        public TextElement Element { get { return base.Element as TextElement; } }

        /// <summary>
        /// 构造函数
        /// </summary>
        public TextView(TextElement textElement, Graphics g) : base(textElement, g)
        {
        }

        public override void UpdateElement(LabelElement element, Graphics g)
        {
            base.UpdateElement(element, g);
            // The new element may have a different font or colors, so every GDI+ object is rebuilt
            // after the base class has switched elements.
            InitializeResources();
        }

        /// <summary>
        /// 初始化资源
        /// </summary>
        private void InitializeResources()
        {
            // Releases the previous objects first, so calling this repeatedly does not leave the
            // old font, format or brushes undisposed.
            DisposeResources();

            if (Element == null)
            {
                return;
            }
            // A copy of the typographic format, so the flag, alignment and trimming changes below
            // do not affect the shared GenericTypographic instance.
            _stringFormat = new StringFormat(StringFormat.GenericTypographic);
            _stringFormat.Alignment = StringAlignment.Near;
            _stringFormat.LineAlignment = StringAlignment.Near;
            // Assigning FormatFlags replaces the typographic defaults with MeasureTrailingSpaces
            // alone, so trailing spaces count toward the measured width of the character
            // rectangles.
            _stringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
            _stringFormat.Trimming = StringTrimming.None;

            _font = new Font(Element.FontFamily, Element.FontSize, Element.FontStyle);
            // Visible elements use the element's text color. Hidden ones are still drawn, but in
            // light gray. In black-background mode that color goes to the background brush and the
            // text brush is white; otherwise _bgBrush stays null.
            if (Element.Visible)
            {
                if (Element.IsBlackBgWhiteText == false)
                {
                    _brush = new SolidBrush(Element.TextColor);
                }
                else
                {
                    _bgBrush = new SolidBrush(Element.TextColor);
                    _brush = new SolidBrush(Color.White);
                }
            }
            else
            {
                if (Element.IsBlackBgWhiteText == false)
                {
                    _brush = new SolidBrush(Color.LightGray);
                }
                else
                {
                    _bgBrush = new SolidBrush(Color.LightGray);
                    _brush = new SolidBrush(Color.White);
                }
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        private void DisposeResources()
        {
            if (_stringFormat != null)
            {
                _stringFormat.Dispose();
                _stringFormat = null;
            }

            if (_font != null)
            {
                _font.Dispose();
                _font = null;
            }

            if (_brush != null)
            {
                _brush.Dispose();
                _brush = null;
            }

            if (_bgBrush != null)
            {
                _bgBrush.Dispose();
                _bgBrush = null;
            }
        }

        /// <summary>
        /// 释放所有资源
        /// </summary>
        public void Dispose()
        {
            // DisposeResources nulls each field after disposing it, so a second Dispose call, or a
            // later InitializeResources call, finds nothing to release.
            DisposeResources();
        }

        public override void OnElementChanged()
        {
            base.OnElementChanged();
            InitializeResources();
            // The cached rectangles belong to the old text and font, so they are dropped together
            // with the rebuilt resources.
            _charRects.Clear();
        }

        private void UpdateLayout(Graphics g)
        {
            // Every element change made during layout falls between BeginUpdate and EndUpdate. The
            // finally block makes sure EndUpdate also runs on the early return statements of the
            // circular and resizing branches.
            Element.BeginUpdate();
            try
            {
                // With AutoSize on, the element box always follows the measured text. Without it,
                // the text type and fit mode decide whether the box, the font size or the
                // horizontal scale gives way.
                if (Element.AutoSize)
                {
                    if (_font == null)
                    {
                        InitializeResources();
                    }

                    if (Element.TextFormatType == TextElement.TextType.Circular)
                    {
                        _charRects = TextLayoutHelper.CalculateCircularCharRects(Element, g, _font, _stringFormat);

                        // 环形文本的布局计算
                        float radiusPx = UnitConverter.MmToPx(Element.CircularRadius, g.DpiX);
                        float height = _font.GetHeight(g);
                        // The diameter is two radii plus one line height, so glyphs on the circle
                        // stay inside the box. For example, a 40 px radius and a 20 px font height
                        // give a 100 px square box.
                        float diameterPx = (radiusPx * 2) + height;

                        Element.SizeInMm = new SizeF(
                            UnitConverter.PxToMm(diameterPx, g.DpiX),
                            UnitConverter.PxToMm(diameterPx, g.DpiY) // 确保高度也更新
                        );
                        return; // 环形文本不需要进入后续的通用布局逻辑
                    }


                    _charRects = TextLayoutHelper.CalculateCharRects(Element, g, _font, _stringFormat);

                    RectangleF bounds = TextLayoutHelper.GetTextBounds(_charRects );

                    // An empty text measures as a zero-sized rectangle, and the check keeps the
                    // last box size instead of collapsing the element to nothing.
                    if (bounds.Width > 0 && bounds.Height > 0)
                    {
                        // 更新元素尺寸
                        Element.SizeInMm = new SizeF(
                            UnitConverter.PxToMm(bounds.Width * Element.HorizontalScale, g.DpiX),
                            UnitConverter.PxToMm(bounds.Height, g.DpiY)
                        );
                    }
                }
                else
                {
                    // The current box, obtained at the horizontal DPI, is the target that the
                    // fixed-size modes below fit the text into.
                    RectangleF boxBounds = GetBounds(g.DpiX);
                    //文本类型
                    if (Element.TextFormatType == TextElement.TextType.Circular)
                    {
                        _charRects = TextLayoutHelper.CalculateCircularCharRects(Element, g, _font, _stringFormat);

                        // 环形文本的布局计算
                        float radiusPx = UnitConverter.MmToPx(Element.CircularRadius, g.DpiX);
                        float height = _font.GetHeight(g);
                        float diameterPx = (radiusPx * 2) + height;

                        Element.SizeInMm = new SizeF(
                            UnitConverter.PxToMm(diameterPx, g.DpiX),
                            UnitConverter.PxToMm(diameterPx, g.DpiY)
                        );
                    }
                    else if (Element.TextFormatType == TextElement.TextType.SingleLine)
                    {
                        // While the user is dragging a handle, a single-line text takes its font
                        // size from the box height and then stretches horizontally to fill the box
                        // width. Otherwise the box is sized to the text.
                        if(IsResizing)
                        {

                            UpdateCharRectsWithAutoFontSize(g);
                            RectangleF bounds = TextLayoutHelper.GetTextBounds(_charRects);
                            if (bounds.Width > 0)
                            {
                                // For example, a 200 px box holding text that measures 160 px wide
                                // gives a horizontal scale of 1.25.
                                Element.HorizontalScale = boxBounds.Width / bounds.Width;
                            }
                        }
                        else
                        {
                            _charRects = TextLayoutHelper.CalculateCharRects(Element, g, _font, _stringFormat);
                            RectangleF bounds = TextLayoutHelper.GetTextBounds(_charRects);
                            if (bounds.Width > 0 && bounds.Height > 0)
                            {
                                // 更新元素尺寸
                                Element.SizeInMm = new SizeF(
                                    UnitConverter.PxToMm(bounds.Width * Element.HorizontalScale, g.DpiX),
                                    UnitConverter.PxToMm(bounds.Height, g.DpiY)
                                );
                            }
                        }
                    }
                    else
                    {
                        //自适应类型
                        if (Element.AutoFitMode == TextElement.AutoFitModeType.WordWrap)
                        {
                            _charRects = TextLayoutHelper.CalculateCharRects(Element, g, _font, _stringFormat);
                            RectangleF bounds = TextLayoutHelper.GetTextBounds(_charRects);
                            if (bounds.Height > 0)
                            {
                                // 更新元素高度
                                Element.SizeInMm = new SizeF(
                                    Element.SizeInMm.Width,
                                    UnitConverter.PxToMm(bounds.Height, g.DpiY)
                                );
                            }
                        }
                        else if (Element.AutoFitMode == TextElement.AutoFitModeType.AutoHorizontalScale)
                        {
                            _charRects = TextLayoutHelper.CalculateCharRects(Element, g, _font, _stringFormat);
                            RectangleF bounds = TextLayoutHelper.GetTextBounds(_charRects);
                            if (bounds.Width > 0)
                            {
                                // Text is only compressed and never stretched. For example, 300 px
                                // of text in a 200 px box gives a scale of about 0.667, while text
                                // narrower than the box gets a scale of 1.
                                if (bounds.Width > boxBounds.Width)
                                {
                                    Element.HorizontalScale = boxBounds.Width / bounds.Width;
                                }
                                else
                                {
                                    Element.HorizontalScale = 1.0f;
                                }
                            }
                            if (bounds.Height > 0)
                            {
                                Element.SizeInMm = new SizeF(
                                    Element.SizeInMm.Width,
                                    UnitConverter.PxToMm(bounds.Height, g.DpiY)
                                );
                            }
                        }
                        else if (Element.AutoFitMode == TextElement.AutoFitModeType.AutoFontSize)
                        {
                            // During a drag the box drives the font size, and the element size is
                            // left as the user sets it, which is why this branch returns before
                            // the size update below.
                            if (IsResizing)
                            {
                                Element.HorizontalScale = 1.0f;
                                var size = TextLayoutHelper.CalculateAutoFontSize(Element, g, boxBounds.Width, boxBounds.Height);
                                // The 0.1 tolerance means small changes in the computed size leave
                                // the font alone, so the font is not recreated on every mouse
                                // move.
                                if (Math.Abs(Element.FontSize - size) > 0.1f)
                                {
                                    Element.FontSize = size;
                                    InitializeResources();
                                }
                                _charRects = TextLayoutHelper.CalculateCharRects(Element, g, _font, _stringFormat);
                                return;
                            }
                            _charRects = TextLayoutHelper.CalculateCharRects(Element, g, _font, _stringFormat);
                            RectangleF bounds = TextLayoutHelper.GetTextBounds(_charRects);
                            if (bounds.Width > 0 && bounds.Height > 0)
                            {
                                // 更新元素尺寸
                                Element.SizeInMm = new SizeF(
                                    UnitConverter.PxToMm(bounds.Width * Element.HorizontalScale, g.DpiX),
                                    UnitConverter.PxToMm(bounds.Height, g.DpiY)
                                );
                            }

                        }
                    }
                }
            }
            finally
            {
                Element.EndUpdate(false);
            }
        }

        /// <summary>
        /// 自动字体大小计算，增加最大高度限制，避免超出元素高度
        /// </summary>
        private void UpdateCharRectsWithAutoFontSize(Graphics g)
        {
            // 按照元素高度基准计算字号
            float targetHeightPx = UnitConverter.MmToPx(Element.SizeInMm.Height, g.DpiY);
            // A zero or negative target becomes 1, which makes both search bounds 1. The loop is
            // then skipped and the font size ends at 1.
            if (targetHeightPx <= 0) targetHeightPx = 1f;

            float minFontSize = 1f;

            float low = minFontSize;
            // The target height in pixels serves as the font-size upper bound, and the search
            // narrows the range until it is no wider than 0.5.
            float high = targetHeightPx;
            if (high < low) high = low;

            while ((high - low) > 0.5f)
            {
                // Each step lays the text out with a trial font. If the result fits the target
                // height, the lower bound rises; otherwise the upper bound falls. For example,
                // with a 40 px target the first trial is 20.5; if that fits, the next is 30.25.
                float mid = (low + high) / 2f;
                if (mid <= 0f) break;
                // The trial font only serves this one measurement and is disposed at the end of
                // each iteration.
                using (Font testFont = new Font(Element.FontFamily, mid, Element.FontStyle))
                {
                    var charRects = TextLayoutHelper.CalculateCharRects(Element, g, testFont, _stringFormat);
                    var bounds = TextLayoutHelper.GetTextBounds(charRects);
                    if (bounds.Height <= targetHeightPx)
                    {
                        low = mid;
                    }
                    else
                    {
                        high = mid;
                    }
                }
            }
            // The lower bound is the largest tested size that fitted, or 1 if none did. The real
            // resources and rectangles are rebuilt with it, so drawing uses the chosen size.
            Element.FontSize = low;
            InitializeResources();
            _charRects = TextLayoutHelper.CalculateCharRects(Element, g, _font, _stringFormat);
        }

        /// <summary>
        /// 判断是否可以自动高度，如果启用自动尺寸，则不允许手动调整高度
        /// </summary>
        /// <returns></returns>
        protected override bool IsAutoHeight()
        {
            // A box whose height always comes from the text (AutoSize, or multi-line word wrap) is
            // reported as auto-height.
            if (Element.AutoSize)
            {
                return true;
            }
            else if(Element.TextFormatType == TextElement.TextType.MultiLine)
            {
                if (Element.AutoFitMode == TextElement.AutoFitModeType.WordWrap)
                {
                    return true;
                }
            }
            return false; 
        }

        public override void Resize(float dx, float dy, ElementView.ResizeHandleType handleType, float dpi = 96)
        {
            // Any manual resize turns AutoSize off, so the size the user drags to is not
            // overwritten by the next UpdateLayout.
            if(Element!=null && Element.AutoSize)
            {
                Element.AutoSize = false;
            }
            if (Element.TextFormatType == TextElement.TextType.Circular)
            {
                // Edge-midpoint handles on a circular element arrive here as CircularStartAngle
                // through GetResizeHandleAtPoint, so this resize changes neither the size nor the
                // position.
                if (handleType == ResizeHandleType.CircularStartAngle)
                {
                    // 不缩放，只调整起始角度
                    return;
                }

                // 获取固定边
                PointF fixedPoint;
                PointF topLeft = Element.LocationInMm;
                SizeF size = Element.SizeInMm;
                fixedPoint = PointF.Empty;

                // 确定固定边
                switch (handleType)
                {
                    case ResizeHandleType.TopLeft:
                        fixedPoint = new PointF(topLeft.X + size.Width, topLeft.Y + size.Height);
                        break;
                    case ResizeHandleType.TopRight:
                        fixedPoint = new PointF(topLeft.X, topLeft.Y + size.Height);
                        break;
                    case ResizeHandleType.BottomLeft:
                        fixedPoint = new PointF(topLeft.X + size.Width, topLeft.Y);
                        break;
                    case ResizeHandleType.BottomRight:
                        fixedPoint = new PointF(topLeft.X, topLeft.Y);
                        break;
                }

                // 执行基础调整
                base.Resize(dx, dy, handleType, dpi);

                // 保持形状
                float newSize = Math.Max(Element.SizeInMm.Width, Element.SizeInMm.Height);
                // The larger side wins. For example, a 30 by 24 mm result becomes 30 by 30 mm, so
                // the circle's box stays square.
                Element.SizeInMm = new SizeF(newSize, newSize);

                // 调整位置以保持固定边
                switch (handleType)
                {
                    case ResizeHandleType.TopLeft:
                        Element.LocationInMm = new PointF(
                            fixedPoint.X - newSize,
                            fixedPoint.Y - newSize
                        );
                        break;
                    case ResizeHandleType.TopRight:
                        Element.LocationInMm = new PointF(
                            fixedPoint.X,
                            fixedPoint.Y - newSize
                        );
                        break;
                    case ResizeHandleType.BottomLeft:
                        Element.LocationInMm = new PointF(
                            fixedPoint.X - newSize,
                            fixedPoint.Y
                        );
                        break;
                    case ResizeHandleType.BottomRight:
                        Element.LocationInMm = new PointF(
                            fixedPoint.X,
                            fixedPoint.Y
                        );
                        break;
                }
                // A screen Graphics supplies the DPI and the font height, because no drawing
                // surface is passed into Resize.
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    // 更新环形半径，确保文本与背景圆同心且不超出
                    float diameterPx = UnitConverter.MmToPx(newSize, g.DpiX);
                    float textHeight = _font.GetHeight(g);
                    // This reverses the layout formula: a 100 px diameter with a 20 px line height
                    // gives a 40 px radius. The radius is held to at least 0.1 px when the text is
                    // taller than the box.
                    float radiusPx = (diameterPx - textHeight) / 2;
                    Element.CircularRadius = UnitConverter.PxToMm(Math.Max(0.1f, radiusPx), g.DpiX);
                }
            }
            else
            {
                base.Resize(dx, dy, handleType, dpi);
            }
        }

        protected override void UpdateHandleRects(float dpi = 96)
        {

            if (Element.TextFormatType == TextElement.TextType.Circular)
            {
                var bounds = GetBounds(dpi);
                SizeF size = bounds.Size;
                // For circular text, the eight handles are 1-by-1 rectangles at the corners and
                // edge midpoints, measured from the element's own origin.
                _handleRects.Clear();
                // 四角手柄
                _handleRects[ResizeHandleType.TopLeft] = new RectangleF(0f, 0f, 1f, 1f);
                _handleRects[ResizeHandleType.TopRight] = new RectangleF(size.Width - 1f, 0f, 1f, 1f);
                _handleRects[ResizeHandleType.BottomRight] = new RectangleF(size.Width - 1f, size.Height - 1f, 1f, 1f);
                _handleRects[ResizeHandleType.BottomLeft] = new RectangleF(0f, size.Height - 1f, 1f, 1f);

                // 四边中点手柄
                _handleRects[ResizeHandleType.Top] = new RectangleF(size.Width / 2f, 0f, 1f, 1f);
                _handleRects[ResizeHandleType.Bottom] = new RectangleF(size.Width / 2f, size.Height - 1f, 1f, 1f);
                _handleRects[ResizeHandleType.Left] = new RectangleF(0f, size.Height / 2f, 1f, 1f);
                _handleRects[ResizeHandleType.Right] = new RectangleF(size.Width - 1f, size.Height / 2f, 1f, 1f);
            }
            else
            {
                base.UpdateHandleRects(dpi);
            }
        }

        public override ResizeHandleType GetResizeHandleAtPoint(PointF point, float dpi = 96)
        {
            var type = base.GetResizeHandleAtPoint( point, dpi);
            // 对环形文本中间的手势转换为开始角度的调整
            if (Element.TextFormatType == TextElement.TextType.Circular)
            {
                switch (type)
                {
                    case ResizeHandleType.Top:
                    case ResizeHandleType.Bottom:
                    case ResizeHandleType.Left:
                    case ResizeHandleType.Right:
                        return ResizeHandleType.CircularStartAngle;
                }
            }
           return type;
        }

        /// <summary>
        /// 绘制文本元素的实际内容
        /// </summary>
        protected override void DrawElementContent(Graphics g)
        {
            if (Element == null)
            {
                return;
            }

            // A missing font, format or text brush means the resources were never built or were
            // disposed, so all of them are rebuilt before layout and drawing.
            if (_font == null || _stringFormat == null || _brush == null)
            {
                InitializeResources();
            }

            // Layout runs only when the base view has flagged it, and the flag is cleared
            // afterwards, so a plain redraw reuses the cached rectangles and the current element
            // size.
            if (_needsLayoutUpdate)
            {
                UpdateLayout(g);
                _needsLayoutUpdate = false;
            }

            // 获取元素位置和大小
            RectangleF bounds = GetBounds(96);
            // An opaque element gets a white background behind the text, while a transparent one
            // lets whatever is underneath show through.
            if (!Element.TransparentBg)
            {
                using (SolidBrush brush = new SolidBrush(Color.White))
                {
                    g.FillRectangle(brush, 0, 0, bounds.Width, bounds.Height);
                }
            }
            // 绘制文本
            ElementRenderer.DrawTextElement(g, Element, g.DpiY, _charRects);
        }
    }
}
