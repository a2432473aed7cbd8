using System;

namespace RFIDLabel
{
    /// <summary>
    /// Carries the mouse position on the label, in millimetres.
    /// </summary>
    public class MousePositionEventArgs : EventArgs
    {
        public float X { get; }
        public float Y { get; }

        public MousePositionEventArgs(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}
