/*
 * Runs whole print jobs through MainForm.PrintAndAdvance on a driverless printer and on a driver
 * print queue, and checks what each produces. Document builds the shared label bound to a
 * three-row table. Print runs that label with a PrintService asking for two labels, takes copies
 * from the Copies column, and records each PagePrinted event together with the text element's text
 * at that moment. The driverless test points environment variables at a temporary folder and
 * checks received.bin, the tag file and the RFID log. The driver test polls the queue's output
 * folder for a new PDF and measures its first page with pdftotext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using RFIDLabel;
using RFIDLabel.Services;
using RFIDLabel.Utils;
using Xunit;

namespace Tests.Label
{
    /// <summary>
    /// The print jobs as File > Print runs them. The driverless printer is the stand-in of
    /// stubs/UsbPrint (a folder named by USB_PRINTER_DIR); the driver printer is the CUPS queue
    /// named by RFIDLABEL_PRINTER (default RFIDLabelPDF, a cups-pdf queue writing into
    /// RFIDLABEL_PRINTER_OUT, default /var/spool/cups-pdf/labels).
    /// </summary>
    [Collection("Printer")]
    public class PrintJobTests
    {
        /// <summary>
        /// Text with a serial number, a barcode, an image, an RFID element bound to the
        /// spreadsheet's EPC column (three records, printing from the first; copies from the
        /// Copies column) and one that reads each tag's TID into a log file.
        /// </summary>
        internal static LabelDocument Document(PrinterType type, string printer)
        {
            var table = new DataTable();
            table.Columns.Add("EPC");
            table.Columns.Add("Copies");
            for (int i = 1; i <= 3; i++)
                table.Rows.Add("E2000000000000000000000" + i, i + 1);
            // A GUID in the title gives each run's job a distinct name.
            var document = new LabelDocument { Title = "Job" + Guid.NewGuid().ToString("N"), WidthInMm = 50, HeightInMm = 30, PrinterType = type, Printer = printer, DatabaseTableData = table };
            var text = new TextElement { Text = "No. 001", LocationInMm = new PointF(2, 2), SizeInMm = new SizeF(30, 6) };
            text.DataSource.Segments.Add(new DataSourceSegment { Type = DataSourceType.Constant, Value = "No. " });
            // Constant "No. " plus a serial number starting at 001. After two labels the serial
            // has advanced to 003.
            text.DataSource.Segments.Add(new DataSourceSegment { Type = DataSourceType.SerialNumber, Value = "001" });
            var barcode = new BarcodeElement { Content = "12345678", LocationInMm = new PointF(2, 10), SizeInMm = new SizeF(30, 10) };
            var image = new ImageElement { LocationInMm = new PointF(35, 10), SizeInMm = new SizeF(10, 10) };
            using (var bitmap = new Bitmap(20, 20))
            using (var g = Graphics.FromImage(bitmap))
            using (var png = new MemoryStream())
            {
                g.FillEllipse(Brushes.Black, 0, 0, 20, 20);
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                image.Base64Data = Convert.ToBase64String(png.ToArray());
            }
            var rfid = new RFIDElement { LocationInMm = new PointF(-5, 0) };
            rfid.DataSource.Segments.Add(new DataSourceSegment { Type = DataSourceType.Database, Value = "EPC" });
            // Reads each tag's TID bank and appends "serial,data" lines to a fresh temporary file,
            // which the tests delete afterwards.
            var read = new RFIDElement { ReadTag = true, ReadBank = "TID", SaveToFile = true, SaveFileFormat = "PRINTSERIALNUM,DATAREAD", SaveFilePath = Path.GetTempFileName() };
            foreach (var element in new ILabelElement[] { text, barcode, image, rfid, read }) document.AddElement(element);
            return document;
        }

        /// <summary>
        /// Prints two labels through MainForm's print job; returns the pages and the label texts
        /// seen on each of them.
        /// </summary>
        internal static List<PagePrintedEventArgs> Print(LabelDocument document, List<string> texts)
        {
            var pages = new List<PagePrintedEventArgs>();
            var service = new PrintService { Quantity = 2, CopiesFromField = true, CopiesFieldName = "Copies" };
            // Captures the text at each page event, so the serial number seen on each label can be
            // compared.
            service.PagePrinted += (s, e) =>
            {
                pages.Add(e);
                texts.Add(document.Elements.OfType<TextElement>().First().Text);
            };
            MainForm.PrintAndAdvance(service, document);
            Assert.Equal(2, service.ActuallyPrintedCount);
            return pages;
        }

        [Fact]
        public void DriverlessJobSendsTwoEncodedLabelsToThePrinter()
        {
            // The printer folder sits inside a random parent with the tag file beside it, so
            // deleting the parent in finally removes both. The folder name LabelPrinter reappears
            // in the detected printer name.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "LabelPrinter");
            string store = Path.Combine(Path.GetDirectoryName(dir), "tags.txt");
            Directory.CreateDirectory(dir);
            // Sets bank2 to the value every page's RfidReadData, and every log line, is later
            // expected to hold.
            File.WriteAllText(Path.Combine(dir, "state"), "bank2=E2003412AABBCCDD\n");
            Environment.SetEnvironmentVariable("USB_PRINTER_DIR", dir);
            Environment.SetEnvironmentVariable("READER09_STORE", store);
            try
            {
                Assert.Equal(new[] { "USB001 (LabelPrinter)" }, ZMPrinter.FindConnectedPrinters());
                var document = Document(PrinterType.ZMPCL, "USB001 (LabelPrinter)");
                var texts = new List<string>();
                var pages = Print(document, texts);

                Assert.Equal(new[] { "No. 001", "No. 002" }, texts);
                Assert.Equal(new[] { "E20000000000000000000001", "E20000000000000000000002" }, pages.Select(p => p.HexData));
                Assert.All(pages, p => Assert.Equal("E2003412AABBCCDD", p.RfidReadData));
                var log = document.Elements.OfType<RFIDElement>().Last().SaveFilePath;
                Assert.Equal(new[] { "1,E2003412AABBCCDD", "2,E2003412AABBCCDD" }, File.ReadAllLines(log));
                File.Delete(log);
                // Two records were printed starting from index 0, so the document now points at
                // the third record.
                Assert.Equal(2, document.CurrentRecordIndex);
                Assert.Equal("No. 003", document.Elements.OfType<TextElement>().First().Text);
                Assert.Equal("12345678", document.Elements.OfType<BarcodeElement>().First().Content);

                // Code page 28591 maps each byte to exactly one char, so string indices equal byte
                // offsets; the Substring of each graphic's payload below depends on this.
                string sent = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(Path.Combine(dir, "received.bin")));
                // Matches one header block per label: group 1 is its RF1 line, group 2 its three
                // GG lines and group 3 its copy count, expected as 2 and 3 from the Copies column.
                var labels = Regex.Matches(sent, "Q354,24\r\nq638\r\nH15\r\nS40\r\nN\r\nRW12,12\r\n(RF1[^\r]*)\r\n(GG[^\r]*\r\n){3}W1,(\\d)\r\n");
                Assert.Equal(new[] { "RF1,0,0,6,1,\"E20000000000000000000001\"", "RF1,0,0,6,1,\"E20000000000000000000002\"" },
                    labels.Cast<Match>().Select(m => m.Groups[1].Value));
                Assert.Equal(new[] { "2", "3" }, labels.Cast<Match>().Select(m => m.Groups[3].Value));
                // Each GM header gives a name and a byte length; the payload is the length bytes
                // that follow the header.
                var graphics = Regex.Matches(sent, "GM\"(E\\d)\"(\\d+)\r\n").Cast<Match>()
                    .Select(m => sent.Substring(m.Index + m.Length, int.Parse(m.Groups[2].Value))).ToList();
                Assert.Equal(6, graphics.Count(g => g.StartsWith("\x0A\x05\x01\x01")));
                // Indices 1 and 4 are three apart, the same slot in each label's group of three
                // graphics, so that payload must not change between labels.
                Assert.Equal(graphics[1], graphics[4]);
                Assert.Equal(new[] { "E20000000000000000000001", "E20000000000000000000002" }, File.ReadAllLines(store));
            }
            finally
            {
                // Clears the variables so later tests do not find this folder.
                Environment.SetEnvironmentVariable("USB_PRINTER_DIR", null);
                Environment.SetEnvironmentVariable("READER09_STORE", null);
                Directory.Delete(Path.GetDirectoryName(dir), true);
            }
        }

        [Fact]
        public void DriverJobPrintsTwoPagesOnTheCupsQueue()
        {
            string queue = Environment.GetEnvironmentVariable("RFIDLABEL_PRINTER") ?? "RFIDLabelPDF";
            string outDir = Environment.GetEnvironmentVariable("RFIDLABEL_PRINTER_OUT") ?? "/var/spool/cups-pdf/labels";
            var document = Document(PrinterType.WindowsGDI, queue);
            var text = document.Elements.OfType<TextElement>().First();
            text.FontSize = 36; // "No. 001" then nearly fills the 50 mm label
            text.AutoSize = false;
            text.SizeInMm = new SizeF(46, 14);
            text.HorizontalAlign = TextElement.HorizontalAlignType.Center;
            // Snapshots existing files, so the new PDF is found by difference.
            var before = Directory.Exists(outDir) ? Directory.GetFiles(outDir) : new string[0];
            var texts = new List<string>();
            Print(document, texts);

            Assert.Equal(new[] { "No. 001", "No. 002" }, texts);
            Assert.Equal(2, document.CurrentRecordIndex);
            string pdf = null;
            // Polls for up to 60 × 500 ms = 30 s for the queue to write the PDF.
            for (int i = 0; i < 60 && pdf == null; i++)
            {
                Thread.Sleep(500);
                pdf = Directory.Exists(outDir) ? Directory.GetFiles(outDir, "*.pdf").Except(before).FirstOrDefault() : null;
            }
            Assert.NotNull(pdf);
            // Waits once more before reading the file, giving the writer time to finish it.
            Thread.Sleep(500);
            // "/Type /Page" not followed by s excludes the /Pages tree node, so only the two label
            // pages are counted.
            Assert.Equal(2, Regex.Matches(File.ReadAllText(pdf, Encoding.ASCII), "/Type\\s*/Page[^s]").Count);
            // The first page's text is whole, as wide (in points) as its font makes it, and centred in its box.
            var pdftotext = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-bbox -l 1 \"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
            var words = Regex.Matches(pdftotext.StandardOutput.ReadToEnd(), "xMin=\"([\\d.]+)\".*xMax=\"([\\d.]+)\".*>(.*)</word>").Cast<Match>().Take(2).ToList();
            Assert.Equal(new[] { "No.", "001" }, words.Select(m => m.Groups[3].Value));
            // left is the xMin of "No." and span runs to the xMax of "001", both in points.
            float left = float.Parse(words[0].Groups[1].Value, CultureInfo.InvariantCulture), span = float.Parse(words[1].Groups[2].Value, CultureInfo.InvariantCulture) - left;
            // The box centre is margin + 2 mm location + 23 mm (half of 46), converted at 72/25.4
            // points per mm, compared at zero decimal places.
            Assert.Equal((document.MarginColumnMm + 2 + 23) * 72 / 25.4f, left + span / 2, 0);
            using (var g = Graphics.FromImage(new Bitmap(1, 1)))
            using (var font = new Font(text.FontFamily, text.FontSize))
                Assert.InRange(span / (g.MeasureString("No. 001", font, PointF.Empty, StringFormat.GenericTypographic).Width * 72 / g.DpiX), 0.95f, 1.05f);
            File.Delete(pdf);
            File.Delete(document.Elements.OfType<RFIDElement>().Last().SaveFilePath);
        }
    }
}
