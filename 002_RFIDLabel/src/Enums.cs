/*
 * Enumerations for barcode, data-source, shape, printer and RFID settings. Each member's
 * underlying value is its position counted from zero, so if these values are ever stored or passed
 * on as numbers, reordering or inserting members shifts every later value.
 */
namespace RFIDLabel
{
    /// <summary>
    /// For example, Code128Auto is 0, QRCode is 5, Aztec is 31 and GS1DataBarExpandedStacked is 32.
    /// </summary>
    public enum BarcodeSymbology
    {
        Code128Auto,
        Code128A,
        Code128B,
        Code128C,
        EAN13,
        QRCode,
        QRCodeDots,
        PDF417,
        Code39,
        Code39Extended,
        Code93,
        UPCA,
        UPCE,
        UPC2DigitExt,
        UPC5DigitExt,
        EAN8,
        EAN128Auto,
        EAN128A,
        EAN128B,
        EAN128C,
        ITF14,
        DataMatrix,
        GS1_128,
        GS1_DataMatrix,
        GS1_QRCode,
        Interleaved2of5,
        Industrial2of5,
        Standard2of5,
        Code11,
        Codabar,
        PostNet,
        Aztec,
        GS1DataBarExpandedStacked
    }

    public enum BarcodeTextAlignment
    {
        Left,
        Right,
        Center,
        Stretch
    }

    public enum BarcodeTextPosition
    {
        None,
        Above,
        Below
    }

    public enum DataSourceType
    {
        Constant,
        InputFirst,
        InputEvery,
        SerialNumber,
        Database,
        ReadRFID
    }

    public enum GraphicShape
    {
        Rectangle,
        RoundedRectangle,
        Ellipse,
        Triangle,
        Swallowtail,
        /// <summary>
        /// Line is the one shape that TransformElementCommand moves through LineStart and LineEnd
        /// rather than through location and size.
        /// </summary>
        Line
    }

    /// <summary>
    /// Printer type (Windows GDI or ZMPCL)
    /// </summary>
    public enum PrinterType
    {
        /// <summary>
        /// As the zero value, WindowsGDI is what an unassigned PrinterType field holds.
        /// </summary>
        WindowsGDI,
        ZMPCL
    }

    public enum RFIDAccessent
    {
        Ropen,
        Rlock,
        RUnlock,
        permanentLlock,
        PermanentlyUnlock,
        UnlockFirstlock,
        UnlockFirstPermanentlock
    }

    public enum RFIDAlignmentent
    {
        first0,
        firstF,
        after0,
        afterF
    }

    public enum RFIDReadFormatent
    {
        YS,
        FM,
        YSto10,
        FMto10,
        YStoASCII,
        FMtoASCII,
        YStoLower,
        YStoUpper,
        YStoChar,
        FMtoMOD97
    }

    public enum RFIDWriteDataTypeent
    {
        Hex,
        Text
    }
}
