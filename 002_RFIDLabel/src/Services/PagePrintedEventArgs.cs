using System;

namespace RFIDLabel.Services
{
    /// <summary>
    /// Reported after each printed label: its page in the job, the record row it used, and the
    /// RFID data read from and written to its tag.
    /// </summary>
    public class PagePrintedEventArgs : EventArgs
    {
        public int PageIndex { get; }
        public int RowIndex { get; }
        public string RfidReadData { get; }
        public string HexData { get; }
        public string Data { get; }

        public PagePrintedEventArgs(int pageIndex, int rowIndex, string rfidReadData, string hexData, string data)
        {
            PageIndex = pageIndex;
            RowIndex = rowIndex;
            RfidReadData = rfidReadData;
            HexData = hexData;
            Data = data;
        }
    }
}
