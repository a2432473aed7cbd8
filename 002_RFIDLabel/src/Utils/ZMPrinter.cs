using System;
using System.Collections.Generic;

namespace RFIDLabel.Utils
{
    /// <summary>
    /// A driverless printer driven by ZMPCL commands.
    /// </summary>
    public class ZMPrinter : IDisposable
    {
        private readonly int _index;
        private UsbPrinter _usb;

        public ZMPrinter(int index)
        {
            _index = index;
        }

        public static List<string> FindConnectedPrinters() => new List<string>();

        public void Open() => throw new NotSupportedException();
        public void Close() { _usb?.Dispose(); _usb = null; }
        public int GetCurrentStatus() => throw new NotSupportedException();
        public string ReadRFID(RFIDElement element) => throw new NotSupportedException();
        public void WriteRFID(RFIDElement element) => throw new NotSupportedException();
        public void SetLabelDimensions(float widthMm, float heightMm, float marginRowMm, float marginColumnMm) => throw new NotSupportedException();
        public void SetDarkness(int darkness) => ZMPCL.SetDarkness(_usb, darkness);
        public void SetPrintSpeed(int speed) => ZMPCL.SetPrintSpeed(_usb, speed);
        public void ClearBuffer() => ZMPCL.ClearBuffer(_usb);
        public void DrawTextElement(TextElement element) => throw new NotSupportedException();
        public void DrawBarcodeElement(BarcodeElement element) => throw new NotSupportedException();
        public void DrawGraphicElement(GraphicElement element) => throw new NotSupportedException();
        public void DrawImageElement(ImageElement element) => throw new NotSupportedException();
        public void Print(int quantity, int copies, bool hasReadElement) => ZMPCL.Print(_usb, quantity, copies);
        public void Dispose() => Close();
    }
}
