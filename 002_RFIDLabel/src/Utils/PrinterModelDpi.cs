namespace RFIDLabel.Utils
{
    /// <summary>
    /// Printer resolution in dots per inch.
    /// </summary>
    public enum PrinterModelDpi
    {
        /// <summary>203 dpi</summary>
        DPI203 = 203,

        /// <summary>300 dpi</summary>
        DPI300 = 300,

        /// <summary>600 dpi</summary>
        DPI600 = 600,
    }
}
