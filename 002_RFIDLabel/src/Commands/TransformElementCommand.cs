using System.Drawing;

namespace RFIDLabel.Commands
{
    /// <summary>
    /// Command: Transform an element (position/size).
    /// </summary>
    public class TransformElementCommand : ICommand
    {
        /// <summary>
        /// Old and new geometry are captured once, at construction. Execute and Unexecute only
        /// replay these values, so each can run any number of times in undo/redo order.
        /// </summary>
        private readonly ILabelElement _element;
        private readonly PointF _oldLocation;
        private readonly SizeF _oldSize;
        private readonly PointF _newLocation;
        private readonly SizeF _newSize;

        // TextElement AutoSize care (store)
        private bool _oldAutoSize;

        // Line-specific state
        private PointF _oldLineStart, _oldLineEnd;
        private PointF _newLineStart, _newLineEnd;
        private bool _isLine;

        /// <summary>
        /// Standard constructor (all element types)
        /// </summary>
        public TransformElementCommand(
            ILabelElement element,
            PointF oldLocation,
            SizeF oldSize,
            PointF newLocation,
            SizeF newSize)
        {
            _element = element;
            _oldLocation = oldLocation;
            _oldSize = oldSize;
            _newLocation = newLocation;
            _newSize = newSize;

            // Store AutoSize state for TextElement
            if (element is TextElement te)
            {
                // This is read before Execute turns AutoSize off, so Unexecute can restore
                // whatever value the text had.
                _oldAutoSize = te.AutoSize;
            }

            // For Line element, store old and new start/end points
            if (element is GraphicElement ge && ge.Shape == GraphicShape.Line)
            {
                // The shape is read only here. A line is handled by its endpoints in both
                // directions, even if its shape changes later.
                _isLine = true;
                _oldLineStart = ge.LineStart;
                _oldLineEnd = ge.LineEnd;
                // Shift both end points by the location delta, and scale them with the box when
                // the size changes
                float dx = newLocation.X - oldLocation.X;
                float dy = newLocation.Y - oldLocation.Y;
                float sx = newSize.Width / oldSize.Width - 1, sy = newSize.Height / oldSize.Height - 1;
                _newLineStart = new PointF(_oldLineStart.X + dx + (_oldLineStart.X - oldLocation.X) * sx, _oldLineStart.Y + dy + (_oldLineStart.Y - oldLocation.Y) * sy);
                _newLineEnd = new PointF(_oldLineEnd.X + dx + (_oldLineEnd.X - oldLocation.X) * sx, _oldLineEnd.Y + dy + (_oldLineEnd.Y - oldLocation.Y) * sy);
            }
        }

        /// <summary>
        /// LINE element ONLY — updates LineStart/LineEnd directly, bypassing LocationInMm derivation.
        /// </summary>
        public TransformElementCommand(
            GraphicElement line,
            PointF oldStart, PointF oldEnd,
            PointF newStart, PointF newEnd)
        {
            _element = line;
            _isLine = true;
            _oldLineStart = oldStart;
            _oldLineEnd = oldEnd;
            _newLineStart = newStart;
            _newLineEnd = newEnd;

            // These are still used for fallback path but won't be touched for Line
            _oldLocation = line.LocationInMm;
            _oldSize = line.SizeInMm;
            _newLocation = line.LocationInMm;
            _newSize = line.SizeInMm;
        }

        public void Execute()
        {
            // Batch mode holds notifications until EndUpdate, so listeners see one change covering
            // both values. The finally block runs EndUpdate even if a setter throws.
            _element.BeginUpdate();
            try
            {
                if (_isLine && _element is GraphicElement ge)
                {
                    ge.LineStart = _newLineStart;
                    ge.LineEnd = _newLineEnd;
                }
                else
                {
                    _element.LocationInMm = _newLocation;
                    _element.SizeInMm = _newSize;
                }

                if (_element is TextElement te && _newSize != _oldSize)
                {
                    // A resize turns AutoSize off; a move leaves it. Only Unexecute brings back
                    // the earlier value.
                    te.AutoSize = false;
                }
            }
            finally
            {
                _element.EndUpdate(notify: true);
            }
        }

        public void Unexecute()
        {
            _element.BeginUpdate();
            try
            {
                if (_isLine && _element is GraphicElement ge)
                {
                    ge.LineStart = _oldLineStart;
                    ge.LineEnd = _oldLineEnd;
                }
                else
                {
                    _element.LocationInMm = _oldLocation;
                    _element.SizeInMm = _oldSize;
                }

                if (_element is TextElement te)
                {
                    te.AutoSize = _oldAutoSize;
                }
            }
            finally
            {
                _element.EndUpdate(notify: true);
            }
        }
    }
}
