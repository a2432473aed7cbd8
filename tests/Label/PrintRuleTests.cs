/*
 * Checks the exact bytes a file-backed printer receives and how the print service reacts to
 * printer states. Each test instance creates its own temp folder and points USB_PRINTER_DIR and
 * READER09_STORE at it. It clears both variables and deletes the folder on dispose. Sent() reads
 * back received.bin from that folder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RFIDLabel;
using RFIDLabel.Services;
using RFIDLabel.Utils;
using Xunit;

namespace Tests.Label
{
    /// <summary>
    /// The rules under the print jobs, on the stand-in printer of stubs/UsbPrint.
    /// </summary>
    [Collection("Printer")]
    public class PrintRuleTests : IDisposable
    {
        /// <summary>
        /// The random folder is the parent of "P", and Dispose deletes that parent, so nothing the
        /// test writes stays in the temp path.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "P");

        public PrintRuleTests()
        {
            Directory.CreateDirectory(_dir);
            // Environment variables are process-wide. They are set for each instance and cleared
            // in Dispose, and the Printer collection keeps tests that share them from overlapping.
            Environment.SetEnvironmentVariable("USB_PRINTER_DIR", _dir);
            Environment.SetEnvironmentVariable("READER09_STORE", Path.Combine(_dir, "tags.txt"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("USB_PRINTER_DIR", null);
            Environment.SetEnvironmentVariable("READER09_STORE", null);
            Directory.Delete(Path.GetDirectoryName(_dir), true);
        }

        /// <summary>
        /// Decodes with code page 28591 rather than UTF-8, so each received byte becomes exactly
        /// one character and the string asserts compare byte for byte.
        /// </summary>
        private string Sent() => Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(Path.Combine(_dir, "received.bin")));

        private static ZMPrinter Open()
        {
            var printer = new ZMPrinter(0xFF);
            printer.Open(ZMPrinter.FindConnectedPrinters()[0]);
            return printer;
        }

        [Fact]
        public void LabelSizeAndPlacesAreInPrinterDots()
        {
            using (var printer = Open())
            {
                printer.SetLabelDimensions(50, 30, 2, 3);
                printer.DrawGraphicElement(new GraphicElement { LocationInMm = new PointF(10, 5) });
                printer.Print(1, 1, false);
            }
            // EndsWith ignores what the job sends before these commands. The numbers fit 11.8 dots
            // per mm: 30 mm gives 354, the 2 mm gap 23.6 rounded to 24, and the 5 mm y gives 59.
            // The x of 153 and width of 661 match 13 mm and 56 mm.
            Assert.EndsWith("Q354,24\r\nq661\r\nGG153,59,\"E0\"\r\nW1,1\r\n", Sent());
        }

        [Fact]
        public void RfidCommandsFollowTheElementSettingsAndReadsAnswerWhatWasWritten()
        {
            var uhf = new RFIDElement
            {
                Data = "AB", WriteDataType = RFIDWriteDataTypeent.Text, Alignment = RFIDAlignmentent.first0, IsDoubleWord = true,
                WriteBank = "USER", WriteStartBlock = 2, Power = "24db", UseKillPwd = true, KillPwd = "11112222",
                EpcAccess = RFIDAccessent.Rlock, UserAccess = RFIDAccessent.RUnlock, NewAccessPwd = "12345678", OldAccessPwd = "87654321"
            };
            var hf = new RFIDElement { EncoderType = "HF ISO 15693", Data = "0102030405", Alignment = RFIDAlignmentent.afterF, WriteStartBlock = 4 };
            using (var printer = Open())
            {
                // Darkness is set in its own session. The full-string assert below still passes,
                // so none of this session's bytes are in received.bin when it is checked.
                printer.SetDarkness(7);
            }
            using (var printer = Open())
            {
                printer.WriteRFID(uhf);
                printer.WriteRFID(hf);
                printer.Print(1, 2, false);
                // Each read returns 16 hex digits. USER holds the double word 00004142 behind
                // leading zeros, HF block 4 holds the ten written digits padded with F, and the
                // never-written TID bank gives null.
                Assert.Equal("0000000000004142", printer.ReadRFID(new RFIDElement { ReadTag = true, ReadBank = "USER" }));
                Assert.Equal("0102030405FFFFFF", printer.ReadRFID(new RFIDElement { ReadTag = true, EncoderType = "HF ISO 15693", WriteStartBlock = 4 }));
                Assert.Null(printer.ReadRFID(new RFIDElement { ReadTag = true, ReadBank = "TID" }));
            }
            // Text "AB" becomes hex 4142, and first0 alignment with IsDoubleWord pads it at the
            // front to 00004142.
            Assert.Equal("00004142", uhf.HexData);
            Assert.Equal("RW24,24\r\nRF1,0,0,2,0,\"11112222\"\r\nRF1,0,2,2,0,\"12345678\"\r\nRZ1,1,\"12345678\"\r\nRZ2,3,\"87654321\"\r\n" +
                "RF1,0,2,2,3,\"00004142\"\r\nHS0,0,1,12\r\nHF2,4,2,\"0102030405FFFFFF\"\r\nW1,2\r\nRD3,1,0,0\r\n^HR,4\r\nRD2,1,0,0\r\n", Sent());
        }

        [Fact]
        public void PcxHasOneBitPerPixelInRunsAndTransparentIsWhite()
        {
            using (var bitmap = new Bitmap(20, 2, PixelFormat.Format32bppArgb))
            {
                for (int x = 0; x < 20; x++)
                {
                    bitmap.SetPixel(x, 0, Color.FromArgb(0, 0, 0, 0));
                    bitmap.SetPixel(x, 1, x < 8 ? Color.Black : Color.White);
                }
                byte[] pcx = PCXConverter.BmpToPcxBytes(bitmap);
                Assert.Equal(new byte[] { 10, 5, 1, 1, 0, 0, 0, 0, 19, 0, 1, 0 }, pcx.Take(12));
                // There is one plane and 4 bytes per line: 20 pixels fill 3 bytes, rounded up to
                // the even count PCX requires.
                Assert.Equal(new byte[] { 1, 4, 0 }, pcx.Skip(65).Take(3));
                // Pixel data follows the 128-byte header, and white is bit 1. Row 0 (transparent,
                // so white) is FF FF F0 00 and encodes as C2 FF, C1 F0, 00, because F0 is at least
                // C0 and needs a count byte. Row 1 is 00 FF F0 00 and encodes as 00, C1 FF, C1 F0,
                // 00, so runs never cross rows.
                Assert.Equal(new byte[] { 0xC2, 0xFF, 0xC1, 0xF0, 0x00, 0x00, 0xC1, 0xFF, 0xC1, 0xF0, 0x00 }, pcx.Skip(128));
            }
        }

        [Fact]
        public void PrinterStatusPausesAbortsOrLetsTheJobGoOn()
        {
            var document = new LabelDocument { PrinterType = PrinterType.ZMPCL, Printer = ZMPrinter.FindConnectedPrinters()[0] };
            string state = Path.Combine(_dir, "state");
            int Run(string status)
            {
                File.WriteAllText(state, "status=" + status + "\n");
                var service = new PrintService { Quantity = 1 };
                // The message box is answered OK as soon as it shows.
                using (var timer = new Timer { Interval = 200, Enabled = true })
                {
                    // Every 200 ms the tick clicks the accept button of every open form, so a
                    // message box shown during Print is answered without a person.
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) (f.AcceptButton as Button)?.PerformClick();
                    };
                    service.Print(document);
                }
                return service.ActuallyPrintedCount;
            }
            // Statuses 7 and 88 let the single label print. Status 86 prints nothing and leaves
            // the static Appconfig.IsCancelled set.
            Assert.Equal(1, Run("7"));
            Assert.Equal(1, Run("88"));
            Assert.Equal(0, Run("86"));
            Assert.True(Appconfig.IsCancelled);
        }

        [Fact]
        public void NoLabelsAreAskedNoPageIsPrinted()
        {
            var service = new PrintService { Quantity = 0 };
            // The handler throws if even one page is reported.
            service.PagePrinted += (s, e) => throw new InvalidOperationException();
            service.Print(new LabelDocument { PrinterType = PrinterType.WindowsGDI, Printer = "NoSuchQueue" });
            Assert.Equal(0, service.ActuallyPrintedCount);
        }
    }
}
