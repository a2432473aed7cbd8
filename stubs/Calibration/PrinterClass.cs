// STAND-IN, not the program's own code: replaces the Windows printer layer (winspool.drv spooler
// calls and the kernel32 device file of a USB printer) that the calibration tool calls, with only
// the members it calls. There is no Windows spooler here, so EnumPrinters reports no driver
// printers and OpenPrinter fails (driverless printers still come from notwindrvprinter.ini). The
// USB device paths come from the UsbPrinterClass stand-in; the bytes for such a device go over a
// loopback link to the printer stand-in (stubs/PrinterStandIn), and its reply is read back from
// the same link. Network sends are handed on to the program's own ZMNetClass.
namespace RFIDCalibration
{
    using System;
    using System.Collections.Generic;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Text;

    public static class PrinterClass
    {
        [Flags]
        public enum PrinterEnumFlags
        {
            PRINTER_ENUM_LOCAL = 0x00000002,
            PRINTER_ENUM_CONNECTIONS = 0x00000004
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PRINTER_INFO_2
        {
            public string pPrinterName;
            public string pPortName;
            public uint Attributes;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DEVMODE
        {
            public short dmPrintQuality;
            public short dmColor;
        }

        public static bool EnumPrinters(PrinterEnumFlags flags, string name, uint level, IntPtr pPrinterEnum, uint cbBuf, ref uint pcbNeeded, ref uint pcReturned)
        {
            pcbNeeded = 0;
            pcReturned = 0;
            return true;
        }

        public static bool OpenPrinter(string printerName, out IntPtr printerHandle, IntPtr printerDefaults)
        {
            printerHandle = IntPtr.Zero;
            return false;
        }

        public static int DocumentProperties(IntPtr hwnd, IntPtr printerHandle, string deviceName, IntPtr devModeOutput, IntPtr devModeInput, int mode)
        {
            return -1;
        }

        public static bool ClosePrinter(IntPtr printerHandle)
        {
            return true;
        }

        public static bool SendBytestoPrinterNoDriver(string devPath, byte[] data, bool waitForReply)
        {
            return Exchange(devPath, data, 0, 0) != null;
        }

        /// <summary>Sends the query and returns what the device answers within the timeout.</summary>
        public static string ReadFeedbackFromUSBNoDriver(string devPath, string command, int maxBytes, int timeoutMs)
        {
            byte[] reply = Exchange(devPath, Encoding.ASCII.GetBytes(command), maxBytes, timeoutMs);
            return reply == null ? "" : Encoding.UTF8.GetString(reply);
        }

        /// <summary>
        /// The device's status code, asked with the status query that the network route sends
        /// too; -202 when the device cannot be reached, -204 when it does not answer.
        /// </summary>
        public static int GetPrinterStatusNoDriver(string devPath)
        {
            byte[] reply = Exchange(devPath, Encoding.ASCII.GetBytes("~HQES"), 64, 3000);
            if (reply == null)
            {
                return -202;
            }
            int status;
            return int.TryParse(Encoding.ASCII.GetString(reply).Trim(), out status) ? status : -204;
        }

        public static bool SendBytestoPrinterByNet(string ip, byte[] data)
        {
            return new ZMNetClass().SendBytestoPrinterByNet(ip, data, 5000);
        }

        // Writes to the device and, when a reply is wanted, reads until maxBytes arrived, the
        // device stops sending for a moment after its first bytes, or the timeout ends.
        private static byte[] Exchange(string devPath, byte[] data, int maxBytes, int timeoutMs)
        {
            var endPoint = UsbPrinterClass.DeviceEndPoint(devPath);
            if (endPoint == null)
            {
                return null;
            }
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(endPoint);
                    var stream = client.GetStream();
                    stream.Write(data, 0, data.Length);
                    var reply = new List<byte>();
                    var buffer = new byte[4096];
                    DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
                    while (reply.Count < maxBytes && DateTime.Now < end)
                    {
                        client.ReceiveTimeout = reply.Count == 0 ? Math.Max(1, (int)(end - DateTime.Now).TotalMilliseconds) : 300;
                        int n;
                        try
                        {
                            n = stream.Read(buffer, 0, Math.Min(buffer.Length, maxBytes - reply.Count));
                        }
                        catch (System.IO.IOException)
                        {
                            break;
                        }
                        if (n <= 0)
                        {
                            break;
                        }
                        reply.AddRange(new ArraySegment<byte>(buffer, 0, n));
                    }
                    return reply.ToArray();
                }
            }
            catch (Exception e) when (e is SocketException || e is System.IO.IOException)
            {
                return null;
            }
        }
    }
}
