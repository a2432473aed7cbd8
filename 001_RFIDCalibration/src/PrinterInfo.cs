namespace RFIDCalibration
{
    /// <summary>
    /// The printer chosen before: InitPrinterInfo looks it up again by name on the first query.
    /// </summary>
    public class PrinterInfo
    {
        public string printername;
    }
}
