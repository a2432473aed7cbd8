using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UsbPrint;

namespace RFIDLabel.Utils
{
    /// <summary>
    /// A driverless printer driven by ZMPCL commands. Elements are drawn into bitmaps at the
    /// printer's resolution and sent as PCX graphics; RFID elements become the printer's encode
    /// commands. Tag memory is addressed by Gen2 bank number: 0 reserved, 1 EPC, 2 TID, 3 USER.
    /// </summary>
    public class ZMPrinter : IDisposable
    {
        /// <summary>
        /// Printer resolution. The PCX header sent with each graphic says 300 dpi too.
        /// </summary>
        private const int Dpi = (int)PrinterModelDpi.DPI300;

        private readonly int _index;
        private UsbPrinter _usb;
        private int _offsetXDots;
        private int _graphicCount;

        /// <summary>
        /// index: the printer opened when no name is given, counted from 1 in the connected list;
        /// 0xFF takes the first one.
        /// </summary>
        public ZMPrinter(int index)
        {
            _index = index;
        }

        private static List<PrinterDeviceInfo> FindDevices() =>
            UsbPrintPort.Enumerate().Select((d, i) => new PrinterDeviceInfo { DevicePath = d.DevicePath, Index = i + 1, Name = d.Name }).ToList();

        /// <summary>
        /// The connected driverless printers, as "USB001 (name)".
        /// </summary>
        public static List<string> FindConnectedPrinters() => FindDevices().Select(d => d.ToString()).ToList();

        /// <summary>
        /// Opens the printer of this name (as listed by FindConnectedPrinters), or by index when
        /// the name is empty. Throws when it is not connected.
        /// </summary>
        public void Open(string printerName)
        {
            var devices = FindDevices();
            var device = string.IsNullOrEmpty(printerName)
                ? devices.FirstOrDefault(d => _index == 0xFF || d.Index == _index)
                : devices.FirstOrDefault(d => d.ToString() == printerName);
            if (device.DevicePath == null)
                throw new InvalidOperationException("The printer '" + printerName + "' is not connected.");
            _usb = new UsbPrinter(UsbPrintPort.Open(device.DevicePath));
        }

        public void Close() { _usb?.Dispose(); _usb = null; }

        /// <summary>
        /// Asks the printer for its status code (0 ready); -1 when it gives no answer.
        /// </summary>
        public int GetCurrentStatus()
        {
            _usb.Write("~HQES", encoding: "GB18030", timeout: 500);
            var reply = _usb.Read(64, 500);
            string text = reply == null ? "" : Encoding.ASCII.GetString(reply).Trim('\r', '\n', '\0', ' ');
            if (text.Length == 0) return -1;
            return int.TryParse(text, out int code) ? code : reply[0];
        }

        /// <summary>
        /// Reads the tag bank the element names (HF: from its start block), trying RetryCount
        /// times. The raw hex is returned; fields format it when they use it. Null when nothing
        /// was read.
        /// </summary>
        public string ReadRFID(RFIDElement element)
        {
            for (int i = 0; i < Math.Max(1, element.RetryCount); i++)
            {
                string data = IsUhf(element)
                    ? ZMPCL.ReadUhfRFID(_usb, BankNumber(element.ReadBank), element.Timeout)
                    : ZMPCL.ReadHfRFID(_usb, element.WriteStartBlock, element.Timeout);
                if (!string.IsNullOrEmpty(data)) return data;
            }
            return null;
        }

        /// <summary>
        /// Queues the encode commands for the element's data; the hex actually written is kept in
        /// HexData. UHF: power, kill and access passwords with the lock rules, then the data into
        /// its bank. HF: the encoder parameters, then the data blocks.
        /// </summary>
        public void WriteRFID(RFIDElement element)
        {
            bool uhf = IsUhf(element);
            int unit = uhf ? (element.IsDoubleWord ? 8 : 4) : element.EncoderType.Contains("14443A") ? 32 : 8;
            string hex = BuildTagHex(element, unit);
            element.HexData = hex;
            int power = int.TryParse(Regex.Match(element.Power ?? "", "\\d+").Value, out int p) ? p : 0;
            if (uhf)
            {
                ZMPCL.SetUhfRfidPower(_usb, power, power);
                if (element.UseKillPwd)
                    ZMPCL.WriteUhfRFID(_usb, 0, 0, 2, 0, Password(element, element.KillPwd, element.KillPwdFromDb, element.KillPwdField));
                var rules = new[] { (1, element.EpcAccess), (3, element.UserAccess), (0, element.AccessReservedAccess) };
                if (rules.Any(r => r.Item2 != RFIDAccessent.Ropen))
                {
                    string newPwd = Password(element, element.NewAccessPwd, element.NewAccessPwdFromDb, element.NewAccessPwdField);
                    string oldPwd = Password(element, element.OldAccessPwd, element.OldAccessPwdFromDb, element.OldAccessPwdField);
                    ZMPCL.WriteUhfRFID(_usb, 0, 2, 2, 0, newPwd);
                    foreach (var (bank, rule) in rules.Where(r => r.Item2 != RFIDAccessent.Ropen))
                    {
                        // Rules that unlock first need the tag's current password.
                        bool unlocks = rule == RFIDAccessent.RUnlock || rule == RFIDAccessent.PermanentlyUnlock ||
                                       rule == RFIDAccessent.UnlockFirstlock || rule == RFIDAccessent.UnlockFirstPermanentlock;
                        ZMPCL.SetUhfRfidAccess(_usb, (int)rule, bank, unlocks ? oldPwd : newPwd);
                    }
                }
                ZMPCL.WriteUhfRFID(_usb, 0, element.WriteStartBlock, hex.Length / 4, BankNumber(element.WriteBank), hex);
            }
            else
            {
                int protocol = element.EncoderType.Contains("14443A") ? 1 : element.EncoderType.Contains("14443B") ? 2 : 0;
                ZMPCL.SetHfRfidParams(_usb, 0, protocol, element.RetryCount, power);
                ZMPCL.WriteHfRFID(_usb, element.WriteStartBlock, hex.Length / unit, hex);
            }
        }

        private static bool IsUhf(RFIDElement element) => element.EncoderType != null && element.EncoderType.Contains("UHF");

        private static int BankNumber(string bank) => bank == "TID" ? 2 : bank == "USER" ? 3 : 1;

        /// <summary>
        /// The element's data as hex (text in its encoding), padded with 0 or F in front or behind
        /// to whole words (UHF, double words when set) or blocks (HF).
        /// </summary>
        private static string BuildTagHex(RFIDElement element, int unit)
        {
            string data = element.Data ?? "";
            string hex = element.WriteDataType == RFIDWriteDataTypeent.Text
                ? BitConverter.ToString(RFIDConvert.GetEncoding(element.TextEncoding).GetBytes(data)).Replace("-", "")
                : data.Replace(" ", "").ToUpperInvariant();
            int length = (hex.Length + unit - 1) / unit * unit;
            switch (element.Alignment)
            {
                case RFIDAlignmentent.first0: return hex.PadLeft(length, '0');
                case RFIDAlignmentent.firstF: return hex.PadLeft(length, 'F');
                case RFIDAlignmentent.afterF: return hex.PadRight(length, 'F');
                default: return hex.PadRight(length, '0');
            }
        }

        private static string Password(RFIDElement element, string value, bool fromDb, string field)
        {
            var doc = element.ParentDocument;
            return fromDb && doc != null ? doc.GetDatabaseValue(field, doc.CurrentRecordIndex) : value;
        }

        private static int Dots(float mm) => (int)Math.Round(UnitConverter.MmToPx(mm, Dpi));

        /// <summary>
        /// Label height with the row margin as the gap between labels; the width takes a column
        /// margin on each side, and elements are placed after the left one.
        /// </summary>
        public void SetLabelDimensions(float widthMm, float heightMm, float marginRowMm, float marginColumnMm)
        {
            ZMPCL.SetLabelHeight(_usb, Dots(heightMm), Dots(marginRowMm));
            ZMPCL.SetLabelWidth(_usb, Dots(widthMm + marginColumnMm * 2));
            _offsetXDots = Dots(marginColumnMm);
        }

        public void SetDarkness(int darkness) => ZMPCL.SetDarkness(_usb, darkness);
        public void SetPrintSpeed(int speed) => ZMPCL.SetPrintSpeed(_usb, speed);
        public void ClearBuffer() { _graphicCount = 0; ZMPCL.ClearBuffer(_usb); }
        public void DrawTextElement(TextElement element) => DrawElement(element, (g, dpi) => ElementRenderer.DrawTextElement(g, element, dpi));
        public void DrawBarcodeElement(BarcodeElement element) => DrawElement(element, (g, dpi) => ElementRenderer.DrawBarcodeElement(g, element, dpi));
        public void DrawGraphicElement(GraphicElement element) => DrawElement(element, (g, dpi) => ElementRenderer.DrawGraphicElement(g, element, dpi));
        public void DrawImageElement(ImageElement element) => DrawElement(element, (g, dpi) => ElementRenderer.DrawImageElement(g, element, dpi));

        /// <summary>
        /// Draws the element, rotated about its location, into a bitmap of its rotated bounds,
        /// downloads it as a PCX graphic and places it on the label.
        /// </summary>
        private void DrawElement(LabelElement element, Action<Graphics, float> draw)
        {
            RectangleF box = element.GetRotatedBounds();
            int width = Math.Max(1, Dots(box.Width)), height = Math.Max(1, Dots(box.Height));
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                bitmap.SetResolution(Dpi, Dpi);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.PageUnit = GraphicsUnit.Pixel;
                    g.TranslateTransform(-UnitConverter.MmToPx(box.X, Dpi), -UnitConverter.MmToPx(box.Y, Dpi));
                    g.RotateTransform((float)element.Rotation);
                    draw(g, Dpi);
                }
                string name = "E" + _graphicCount++;
                ZMPCL.DownloadGraphic(_usb, name, PCXConverter.BmpToPcxBytes(bitmap));
                ZMPCL.DrawGraphic(_usb, _offsetXDots + Dots(element.LocationInMm.X + box.X), Dots(element.LocationInMm.Y + box.Y), name);
            }
        }

        /// <summary>
        /// Sends the queued commands with W. A read element's tag was already read before the
        /// label's commands were queued, so hasReadElement asks nothing more.
        /// </summary>
        public void Print(int quantity, int copies, bool hasReadElement) => ZMPCL.Print(_usb, quantity, copies);

        public void Dispose() => Close();
    }
}
