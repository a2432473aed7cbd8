/*
 * Holds a label shape's settings and, for lines, two end points in page millimetres that decide
 * the element's box. Writing Shape to Line, LineStart, LineEnd or SizeInMm each ends in
 * UpdateBoundsFromLinePoints. That method derives LocationInMm and a box at least 3 mm on each
 * side from the points. Serialize and Deserialize round-trip every property through a JObject,
 * writing the points only for lines.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Newtonsoft.Json.Linq;

namespace RFIDLabel
{
    public class GraphicElement : LabelElement
    {
        private GraphicShape _shape;
        private float _lineWidthInMm = 0.3f;
        private System.Drawing.Drawing2D.DashStyle _lineStyle;
        private System.Drawing.Color _color = Color.Black;
        private bool _fillGraphic;
        private float _cornerRadiusInMm = 2f;
        /// <summary>
        /// Absolute page coordinates in mm, the same space as LocationInMm, not offsets from it.
        /// </summary>
        private PointF _lineStart;
        private PointF _lineEnd;
        private bool _isStraightLine = false;



        public GraphicShape Shape
        {
            get => _shape;
            set
            {
                if (SetProperty(ref _shape, value))
                {
                    // When changing to Line shape, initialize the line points
                    if (value == GraphicShape.Line)
                    {
                        // Spans the current box diagonally, e.g. location (10,5) and size 20x10
                        // give start (10,5) and end (30,15).
                        _lineStart = LocationInMm;
                        _lineEnd = new PointF(
                            LocationInMm.X + SizeInMm.Width,
                            LocationInMm.Y + SizeInMm.Height);
                    }
                    // Returns at once for non-line shapes, so only a switch to Line refits the
                    // box.
                    UpdateBoundsFromLinePoints();
                }
            }
        }

        public float LineWidthInMm
        {
            get => _lineWidthInMm;
            set => SetProperty(ref _lineWidthInMm, value);
        }

        public System.Drawing.Drawing2D.DashStyle LineStyle
        {
            get => _lineStyle;
            set => SetProperty(ref _lineStyle, value);
        }

        public Color Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        public bool FillGraphic
        {
            get => _fillGraphic;
            set => SetProperty(ref _fillGraphic, value);
        }

        public float CornerRadiusInMm
        {
            get => _cornerRadiusInMm;
            set => SetProperty(ref _cornerRadiusInMm, value);
        }

        /// <summary>
        /// Start point of the line (only used for Line shape)
        /// </summary>
        public PointF LineStart
        {
            get => _lineStart;
            set
            {
                // Unlike the other properties this skips SetProperty, so the box is refitted and a
                // change raised on every write, even with an equal value.
                _lineStart = value;
                UpdateBoundsFromLinePoints();
                ParentDocument?.RaiseElementChanged(this);
            }
        }

        /// <summary>
        /// End point of the line (only used for Line shape)
        /// </summary>
        public PointF LineEnd
        {
            get => _lineEnd;
            set
            {
                _lineEnd = value;
                UpdateBoundsFromLinePoints();
                ParentDocument?.RaiseElementChanged(this);
            }
        }

        /// <summary>
        /// Whether the line should be constrained to horizontal or vertical only
        /// </summary>
        public bool IsStraightLine
        {
            get => _isStraightLine;
            set => SetProperty(ref _isStraightLine, value);
        }

        // Override SizeInMm to ensure minimum size only (no maximum)
        public override SizeF SizeInMm
        {
            get => base.SizeInMm;
            set
            {
                // Enforce minimum size only (no maximum)
                float constrainedWidth = Math.Max(3f, value.Width);
                float constrainedHeight = Math.Max(3f, value.Height);
                SizeF oldSize = base.SizeInMm;

                // Set to base property (bypassing our override)
                base.SizeInMm = new SizeF(constrainedWidth, constrainedHeight);

                // If this is a line, update the line points
                if (Shape == GraphicShape.Line)
                {
                    // Both end points scale with the box about its top-left, so a horizontal line
                    // in its padded box stays horizontal and a reversed line keeps its direction.
                    float sx = constrainedWidth / oldSize.Width, sy = constrainedHeight / oldSize.Height;
                    // Example: location (10,5), old 20x3, new 40x3, start (10,6.5) and end
                    // (30,6.5) give sx=2 and sy=1, so start stays (10,6.5) and end becomes
                    // (50,6.5).
                    _lineStart = new PointF(LocationInMm.X + (_lineStart.X - LocationInMm.X) * sx, LocationInMm.Y + (_lineStart.Y - LocationInMm.Y) * sy);
                    _lineEnd = new PointF(LocationInMm.X + (_lineEnd.X - LocationInMm.X) * sx, LocationInMm.Y + (_lineEnd.Y - LocationInMm.Y) * sy);
                    UpdateBoundsFromLinePoints();
                }
            }
        }

        /// <summary>
        /// Example: a line from (10,6) to (30,6) is 20 wide and 0 high, so the box becomes 20x3 and
        /// offsetY is 1.5. Location is (10,4.5), which puts the line in the box's vertical middle.
        /// </summary>
        private void UpdateBoundsFromLinePoints()
        {
            if (Shape != GraphicShape.Line) return;

            // Calculate the bounds from the line points
            float minX = Math.Min(_lineStart.X, _lineEnd.X);
            float minY = Math.Min(_lineStart.Y, _lineEnd.Y);
            float maxX = Math.Max(_lineStart.X, _lineEnd.X);
            float maxY = Math.Max(_lineStart.Y, _lineEnd.Y);

            float width = maxX - minX;
            float height = maxY - minY;

            // Ensure minimum size for the bounding box
            float boundsWidth = Math.Max(3f, width);
            float boundsHeight = Math.Max(3f, height);

            // Adjust the location to keep the line centered
            float offsetX = (boundsWidth - width) / 2;
            float offsetY = (boundsHeight - height) / 2;

            // Both writes sit inside this flag; setters that call here, such as LineStart and
            // LineEnd, raise their own change afterwards.
            _suppressNotifications = true;
            LocationInMm = new PointF(minX - offsetX, minY - offsetY);
            // Writes the base property because the override would rescale the points and call back
            // into this method.
            base.SizeInMm = new SizeF(boundsWidth, boundsHeight);
            _suppressNotifications = false;
        }

        /// <summary>
        /// For lines the result is relative to LocationInMm and at least 0.1 mm on each side. For
        /// the line (10,6)-(30,6) in box (10,4.5) this gives (0,1.5,20,0.1), not the padded 3 mm
        /// box.
        /// </summary>
        public override RectangleF GetRotatedBounds()
        {
            // For line shapes, return a special bounds that only covers the actual line
            if (Shape == GraphicShape.Line)
            {
                float minX = Math.Min(_lineStart.X, _lineEnd.X);
                float minY = Math.Min(_lineStart.Y, _lineEnd.Y);
                float maxX = Math.Max(_lineStart.X, _lineEnd.X);
                float maxY = Math.Max(_lineStart.Y, _lineEnd.Y);

                float width = maxX - minX;
                float height = maxY - minY;

                // Return bounds centered on the line
                return new RectangleF(
                    minX - LocationInMm.X,
                    minY - LocationInMm.Y,
                    Math.Max(0.1f, width),
                    Math.Max(0.1f, height));
            }

            return base.GetRotatedBounds();
        }

        /// <summary>
        /// SizeInMm goes through the override and so is clamped. The line points set after it are
        /// fixed page coordinates that are not tied to the location; a later change of Shape to
        /// Line replaces them from the box.
        /// </summary>
        public GraphicElement()
        {
            Name = "Graphic";
            SizeInMm = new SizeF(20, 10);  // Default size

            // Initialize line points
            _lineStart = new PointF(0, 0);
            _lineEnd = new PointF(20, 10);
        }


        public override ILabelElement Clone()
        {
            return (GraphicElement)base.Clone();
        }

        /// <summary>
        /// Shape is written by name, LineStyle as its integer value and Color as an HTML colour
        /// string. The four point coordinates exist only for lines.
        /// </summary>
        public override JObject Serialize()
        {
            var obj = base.Serialize();
            obj["Type"] = "GraphicElement";

            // Serialize graphic properties
            obj["Shape"] = Shape.ToString();
            obj["LineWidth"] = LineWidthInMm;
            obj["LineStyle"] = (int)LineStyle;
            obj["Color"] = System.Drawing.ColorTranslator.ToHtml(Color);
            obj["FillGraphic"] = FillGraphic;
            obj["CornerRadius"] = CornerRadiusInMm;

            // Serialize line properties
            obj["IsStraightLine"] = IsStraightLine;
            if (Shape == GraphicShape.Line)
            {
                obj["LineStartX"] = LineStart.X;
                obj["LineStartY"] = LineStart.Y;
                obj["LineEndX"] = LineEnd.X;
                obj["LineEndY"] = LineEnd.Y;
            }

            return obj;
        }
        /// <summary>
        /// base.Deserialize runs first, so LocationInMm and SizeInMm are restored before Shape is
        /// set.
        /// </summary>
        public override bool Deserialize(JObject obj)
        {
            if (!base.Deserialize(obj))
                return false;

            try
            {
                // Deserialize graphic properties
                if (obj["Shape"] != null)
                {
                    // Switching to Line through the setter seeds the points from the restored box.
                    // Enum.Parse throws on an unknown name, which lands in the catch.
                    Shape = (GraphicShape)Enum.Parse(typeof(GraphicShape), obj["Shape"].ToString());
                }

                // Missing keys fall back to defaults: 0.3 mm width, DashStyle value 0 (Solid), no
                // fill, 2 mm corners and no straight-line mode. Color stays as it was when the key
                // is missing or empty.
                LineWidthInMm = obj["LineWidth"]?.ToObject<float>() ?? 0.3f;
                LineStyle = (DashStyle)(obj["LineStyle"]?.ToObject<int>() ?? 0);

                string colorStr = obj["Color"]?.ToString();
                if (!string.IsNullOrEmpty(colorStr))
                {
                    Color = System.Drawing.ColorTranslator.FromHtml(colorStr);
                }

                FillGraphic = obj["FillGraphic"]?.ToObject<bool>() ?? false;
                CornerRadiusInMm = obj["CornerRadius"]?.ToObject<float>() ?? 2f;

                // Deserialize line properties
                IsStraightLine = obj["IsStraightLine"]?.ToObject<bool>() ?? false;
                // Without LineStartX the points stay as the Shape setter left them. Any other
                // missing coordinate reads as 0.
                if (Shape == GraphicShape.Line && obj["LineStartX"] != null)
                {
                    // Writes the fields directly, so no change event fires per point; the box is
                    // refitted once afterwards.
                    _lineStart = new PointF(
                        obj["LineStartX"]?.ToObject<float>() ?? 0,
                        obj["LineStartY"]?.ToObject<float>() ?? 0);
                    _lineEnd = new PointF(
                        obj["LineEndX"]?.ToObject<float>() ?? 0,
                        obj["LineEndY"]?.ToObject<float>() ?? 0);
                    UpdateBoundsFromLinePoints();
                }

                return true;
            }
            catch
            {
                // Any conversion or parse failure returns false, but properties assigned before
                // the failure keep their new values.
                return false;
            }
        }
    }
}
