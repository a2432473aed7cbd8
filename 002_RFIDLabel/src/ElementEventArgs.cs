/*
 * Event data that hands a single label element to event handlers.
 */
using System;

namespace RFIDLabel
{
    public class ElementEventArgs : EventArgs
    {
        public ILabelElement Element { get; }

        public ElementEventArgs(ILabelElement element)
        {
            Element = element;
        }
    }
}
