using RFIDLabel.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RFIDLabel
{
    /// <summary>
    /// Line shapes get two endpoint handles and move, resize and hit-test by their endpoints. Other
    /// shapes use the base behaviour, with outline hit testing for unfilled ones.
    /// </summary>
    public class GraphicElementView : ElementView
    {
        private const int HANDLE_SIZE = 6;
        private readonly Dictionary<ResizeHandleType, RectangleF> _lineHandleRects = new Dictionary<ResizeHandleType, RectangleF>();
        private PointF _originalLineStart;
        private PointF _originalLineEnd;

        public GraphicElement GraphicElement => (GraphicElement)Element;

        public GraphicElementView(GraphicElement element, Graphics g) : base(element, g)
        {
        }

        public override void StartResizing()
        {
            base.StartResizing();

            // For line shapes, also store the original line points
            if (GraphicElement.Shape == GraphicShape.Line)
            {
                // Resize and Move add the drag delta to these snapshots rather than to the current
                // points, so the delta must be measured from where the drag started.
                _originalLineStart = GraphicElement.LineStart;
                _originalLineEnd = GraphicElement.LineEnd;
            }
        }

        // Override GetBounds to provide accurate hit testing area
        protected override RectangleF GetBounds(float dpi = 96f)
        {
            // Use the base implementation which will use the element's
            // SizeInMm and LocationInMm properties to calculate the bounds
            return base.GetBounds(dpi);
        }

        protected override void DrawElementContent(Graphics g)
        {
            ElementRenderer.DrawGraphicElement(g, GraphicElement, g.DpiX);
        }

        public override void Draw(Graphics g)
        {
            // Special handling for line to ensure handles are displayed in the right place
            if (GraphicElement.Shape == GraphicShape.Line && Selected)
            {
                // Get the base bounds normally
                var bounds = GetBounds(g.DpiX);

                // Draw the element
                var state = g.Save();
                // Line endpoints are absolute millimetres, while content is drawn in this
                // translated frame; the handles are drawn after Restore so they sit in
                // untransformed page coordinates.
                g.TranslateTransform(bounds.X, bounds.Y);
                g.RotateTransform((float)Element.Rotation);
                DrawElementContent(g);
                g.Restore(state);

                // Draw the handles at the exact line endpoints
                DrawLineResizeHandles(g);
            }
            else
            {
                // Normal drawing for other shapes
                base.Draw(g);
            }
        }

        private void UpdateLineHandleRects(float dpi)
        {
            _lineHandleRects.Clear();
            if (GraphicElement.Shape != GraphicShape.Line)
                return;

            var start = new PointF(
                UnitConverter.MmToPx(GraphicElement.LineStart.X, dpi),
                UnitConverter.MmToPx(GraphicElement.LineStart.Y, dpi));

            var end = new PointF(
                UnitConverter.MmToPx(GraphicElement.LineEnd.X, dpi),
                UnitConverter.MmToPx(GraphicElement.LineEnd.Y, dpi));

            const float hitSize = 6f;  // Hit area for handles

            // Line handles reuse TopLeft for the start point and BottomRight for the end point,
            // whatever the direction of the line.
            _lineHandleRects[ResizeHandleType.TopLeft] = new RectangleF(
                start.X - hitSize / 2,
                start.Y - hitSize / 2,
                hitSize,
                hitSize);

            _lineHandleRects[ResizeHandleType.BottomRight] = new RectangleF(
                end.X - hitSize / 2,
                end.Y - hitSize / 2,
                hitSize,
                hitSize);
        }

        private void DrawLineResizeHandles(Graphics g)
        {
            // Make sure handle rectangles are up to date
            UpdateLineHandleRects(g.DpiX);

            using (var brush = new SolidBrush(Color.Blue))
            {
                // Draw the handles at the exact line endpoints
                foreach (var rect in _lineHandleRects.Values)
                {
                    g.FillRectangle(brush, rect);
                }
            }
        }

        public override ResizeHandleType GetResizeHandleAtPoint(PointF point, float dpi = 96f)
        {
            if (GraphicElement.Shape == GraphicShape.Line)
            {
                // Handle rectangles are rebuilt for the DPI asked for, so hit tests at 96 DPI and
                // drawing at screen DPI do not share stale rectangles.
                UpdateLineHandleRects(dpi);

                foreach (var kvp in _lineHandleRects)
                {
                    if (kvp.Value.Contains(point))
                        return kvp.Key;
                }

                return ResizeHandleType.None;
            }

            return base.GetResizeHandleAtPoint(point, dpi);
        }

        public override void Resize(float dx, float dy, ResizeHandleType handleType, float dpi = 96f)
        {
            if (GraphicElement.Shape == GraphicShape.Line)
            {
                // Convert pixel delta to mm
                float dxMm = UnitConverter.PxToMm(dx, dpi);
                float dyMm = UnitConverter.PxToMm(dy, dpi);

                // Calculate the new points based on which handle is being dragged
                PointF newStart = _originalLineStart;
                PointF newEnd = _originalLineEnd;

                if (handleType == ResizeHandleType.TopLeft)
                {
                    // Moving the start point
                    newStart = new PointF(
                        _originalLineStart.X + dxMm,
                        _originalLineStart.Y + dyMm);

                    // If in straight line mode, force horizontal or vertical
                    if (GraphicElement.IsStraightLine)
                    {
                        // Determine if mostly horizontal or vertical
                        if (Math.Abs(newStart.X - newEnd.X) > Math.Abs(newStart.Y - newEnd.Y))
                        {
                            // Horizontal line
                            newStart.Y = newEnd.Y;
                        }
                        else
                        {
                            // Vertical line
                            newStart.X = newEnd.X;
                        }
                    }

                    GraphicElement.LineStart = newStart;
                }
                else if (handleType == ResizeHandleType.BottomRight)
                {
                    // Moving the end point
                    newEnd = new PointF(
                        _originalLineEnd.X + dxMm,
                        _originalLineEnd.Y + dyMm);

                    // If in straight line mode, force horizontal or vertical
                    if (GraphicElement.IsStraightLine)
                    {
                        // Determine if mostly horizontal or vertical
                        if (Math.Abs(newEnd.X - newStart.X) > Math.Abs(newEnd.Y - newStart.Y))
                        {
                            // Horizontal line
                            newEnd.Y = newStart.Y;
                        }
                        else
                        {
                            // Vertical line
                            newEnd.X = newStart.X;
                        }
                    }

                    GraphicElement.LineEnd = newEnd;
                }

                // The LineStart/LineEnd setters will update the element's bounds
                return;
            }

            base.Resize(dx, dy, handleType, dpi);
        }

        // Override Move method for lines to ensure both endpoints move together
        public override void Move(float dx, float dy, float dpi = 96f)
        {
            // Move relies on the snapshots taken in StartResizing, so that must have run for the
            // current drag.
            if (GraphicElement.Shape == GraphicShape.Line)
            {
                // Convert pixel delta to mm
                float dxMm = UnitConverter.PxToMm(dx, dpi);
                float dyMm = UnitConverter.PxToMm(dy, dpi);

                // For line element, move both endpoints
                GraphicElement.LineStart = new PointF(
                    _originalLineStart.X + dxMm,
                    _originalLineStart.Y + dyMm);

                GraphicElement.LineEnd = new PointF(
                    _originalLineEnd.X + dxMm,
                    _originalLineEnd.Y + dyMm);

                // The LineStart/LineEnd setters will update the element's bounds
                return;
            }

            // Default behavior for non-line shapes
            base.Move(dx, dy, dpi);
        }

        public override bool HitTest(PointF point)
        {
            // Handle hit testing for resize handles first
            if (Selected && GetResizeHandleAtPoint(point, 96f) != ResizeHandleType.None)
                return true;

            // Special hit testing for line shape
            if (GraphicElement.Shape == GraphicShape.Line)
            {
                const float lineHitWidth = 2f;  // Hit tolerance in mm
                float hitWidth = UnitConverter.MmToPx(lineHitWidth, 96);
                float lineWidth = UnitConverter.MmToPx(GraphicElement.LineWidthInMm, 96);
                // The pen width is the whole stroke, so 2 mm each side gives 4 mm, about 15 px at
                // 96 DPI, unless the drawn line is thicker.
                float actualWidth = Math.Max(hitWidth * 2, lineWidth);

                float startX = UnitConverter.MmToPx(GraphicElement.LineStart.X, 96);
                float startY = UnitConverter.MmToPx(GraphicElement.LineStart.Y, 96);
                float endX = UnitConverter.MmToPx(GraphicElement.LineEnd.X, 96);
                float endY = UnitConverter.MmToPx(GraphicElement.LineEnd.Y, 96);

                using (var path = new GraphicsPath())
                {
                    path.AddLine(startX, startY, endX, endY);
                    using (var pen = new Pen(Color.Black, actualWidth))
                    {
                        return path.IsOutlineVisible(point, pen);
                    }
                }
            }

            // For filled shapes, use the bounds rectangle directly
            if (GraphicElement.FillGraphic)
            {
                // Filled shapes hit anywhere inside their bounds; only unfilled shapes hit on the
                // outline.
                return base.HitTest(point);
            }

            // Get element bounds
            RectangleF bounds = GetBounds(96);

            // Transform the test point for rotation
            PointF rotatedPoint = point;
            if (Element.Rotation != 0)
            {
                // Get the point relative to the element origin
                var translated = new PointF(point.X - bounds.X, point.Y - bounds.Y);

                // Rotate by the negative angle to find local coordinates
                float angleRad = (float)(Element.Rotation * Math.PI / 180);
                var rotated = new PointF(
                    (float)(translated.X * Math.Cos(-angleRad) - translated.Y * Math.Sin(-angleRad)),
                    (float)(translated.X * Math.Sin(-angleRad) + translated.Y * Math.Cos(-angleRad))
                );

                // Translate back in local space
                rotatedPoint = new PointF(rotated.X + bounds.X, rotated.Y + bounds.Y);
            }

            // If outside the bounding box, no need to test the shape
            if (!bounds.Contains(rotatedPoint))
                return false;

            // Calculate the hit stroke width for the outline
            float lineHitSize = UnitConverter.MmToPx(1f, 96); // Convert mm to pixels
            float lineWidthPx = UnitConverter.MmToPx(GraphicElement.LineWidthInMm, 96);
            // A 1 mm margin each side of the outline gives a 2 mm stroke, unless the drawn line is
            // wider.
            float hitStrokeWidth = Math.Max(lineHitSize * 2, lineWidthPx);

            using (var path = CreateLocalPath(bounds.Size))
            {
                PointF localPoint = new PointF(rotatedPoint.X - bounds.X, rotatedPoint.Y - bounds.Y);
                using (var pen = new Pen(Color.Black, hitStrokeWidth))
                {
                    return path.IsOutlineVisible(localPoint, pen);
                }
            }
        }
        /// <summary>
        /// The path is in local coordinates with the origin at the bounds' top-left. Line and any
        /// unlisted shape give an empty path. The caller must dispose it.
        /// </summary>
        private GraphicsPath CreateLocalPath(SizeF size)
        {
            var path = new GraphicsPath();
            var rect = new RectangleF(0, 0, size.Width, size.Height);

            switch (GraphicElement.Shape)
            {
                case GraphicShape.Rectangle:
                    path.AddRectangle(rect);
                    break;

                case GraphicShape.Ellipse:
                    path.AddEllipse(rect);
                    break;

                case GraphicShape.RoundedRectangle:
                    float radius = UnitConverter.MmToPx(GraphicElement.CornerRadiusInMm, 96);
                    AddRoundedRectangleToPath(path, rect, radius);
                    break;

                case GraphicShape.Triangle:
                    path.AddPolygon(new PointF[] {
                new PointF(size.Width / 2, 0),              // Top
                new PointF(size.Width, size.Height),        // Bottom right
                new PointF(0, size.Height)                  // Bottom left
            });
                    break;

                case GraphicShape.Swallowtail:
                    path.AddPolygon(new PointF[] {
                new PointF(size.Width / 2, 0),              // Top
                new PointF(size.Width, size.Height),        // Bottom right
                new PointF(size.Width / 2, size.Height * 0.7f), // Middle notch
                new PointF(0, size.Height)                  // Bottom left
            });
                    break;
            }

            return path;
        }

        private void AddRoundedRectangleToPath(GraphicsPath path, RectangleF rect, float radius)
        {
            // Adjust radius if it's too large for the rectangle
            float diameter = radius * 2;
            // The diameter is capped by both sides, so the arcs never overlap; for example a 4 mm
            // radius on a 6 mm tall box gives a 6 mm diameter.
            if (diameter > rect.Width) diameter = rect.Width;
            if (diameter > rect.Height) diameter = rect.Height;
            // With no rounding the outline is a plain rectangle; an arc needs a non-empty box.
            if (diameter <= 0) { path.AddRectangle(rect); return; }

            RectangleF arc = new RectangleF(rect.X, rect.Y, diameter, diameter);

            // Top left arc
            path.AddArc(arc, 180, 90);

            // Top right arc
            arc.X = rect.Right - diameter;
            path.AddArc(arc, 270, 90);

            // Bottom right arc
            arc.Y = rect.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // Bottom left arc
            arc.X = rect.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();
        }
    }
}
