using System;
using System.Text;
using System.Threading;

namespace RFIDLabel.Utils
{
    /// <summary>
    /// ZMPCL（ZIP 指令）底层打印/RFID 编码类
    /// </summary>
    public static class ZMPCL
    {
        /// <summary>
        /// Commands queue here and reach the printer only when a command starting with "W" is sent,
        /// so layout commands sent without a later Print are never written. The queue belongs to
        /// one connection: another connection's unsent commands are dropped.
        /// </summary>
        private static StringBuilder PendingCommands = new StringBuilder();
        private static UsbPrinter PendingCommandsOwner;
        private const string CRLF = "\r\n";

        public static void ClearBuffer(UsbPrinter usb) => Send(usb, "N");
        public static void SetLabelHeight(UsbPrinter usb, int heightDots, int gapDots) =>
            Send(usb, $"Q{heightDots},{gapDots}");
        public static void SetLabelWidth(UsbPrinter usb, int widthDots) =>
            Send(usb, $"q{widthDots}");
        public static void SetDarkness(UsbPrinter usb, int darkness) => Send(usb, $"H{darkness}");
        public static void SetPrintSpeed(UsbPrinter usb, int speed) => Send(usb, $"S{speed}");

        /// <summary>
        /// 打印输出
        /// </summary>
        public static void Print(UsbPrinter usb, int quantity, int copies)
        {
            // Because this command starts with "W", it flushes everything queued by Send and then
            // clears the queue.
            Send(usb, $"W{quantity},{copies}");
        }

        /// <summary>
        /// 下载图形（PCX）→ GM"名称"长度 <CRLF> + 数据 + <CRLF>
        /// </summary>
        public static void DownloadGraphic(UsbPrinter usb, string name, byte[] pcxData)
        {
            // 先删除同名图形
            usb.Write($"GK\"{name}\"\r\n", encoding: "GB18030", timeout: 500);
            // 发送 GM 头
            usb.Write($"GM\"{name}\"{pcxData.Length}{CRLF}", encoding: "GB18030", timeout: 500);
            // 发送图形数据
            usb.Write(pcxData, 500);
            // 结尾换行
            usb.Write(CRLF, encoding: "GB18030", timeout: 500);
        }

        public static void DrawGraphic(UsbPrinter usb, int x, int y, string name) => Send(usb, $"GG{x},{y},\"{name}\"");

        public static void SetUhfRfidPower(UsbPrinter usb, int readPower, int writePower) =>
            Send(usb, $"RW{readPower},{writePower}");

        public static void SetUhfRfidAccess(UsbPrinter usb, int mode, int area, string data) => Send(usb, $"RZ{mode},{area},\"{data}\"");
            

        public static void WriteUhfRFID(UsbPrinter usb, int dataType, int startBlock, int length, int area, string data) =>
            Send(usb, $"RF1,{dataType},{startBlock},{length},{area},\"{data}\"");

        public static void SetHfRfidParams(UsbPrinter usb, int dataType, int protocol, int retry, int power) =>
            Send(usb, $"HS{dataType},{protocol},{retry},{power}");

        public static void WriteHfRFID(UsbPrinter usb, int startBlock, int blockCount, string data) =>
            Send(usb, $"HF2,{startBlock},{blockCount},\"{data}\"");


        /// <summary>
        /// 读取 UHF RFID 数据
        /// </summary>
        public static string ReadUhfRFID(UsbPrinter usb, int bank, int timeoutMs)
        {
            // RD 指令后直接发送，打印机返回十六进制串
            usb.Write($"RD{bank},1,0,0{CRLF}", encoding: "GB18030", timeout: 500);
            // The read command bypasses the queue and is written at once, so this pause is the
            // only wait before the reply is read.
            Thread.Sleep(50);                    // ← 给打印机 50ms 响应
            var resp = usb.Read(256, timeoutMs);
            return ParseResponse(resp);
        }

        /// <summary>
        /// 读取 HF RFID 数据
        /// </summary>
        public static string ReadHfRFID(UsbPrinter usb, int startBlock, int timeoutMs)
        {
            // Written at once, like the UHF read, so the reply below answers it.
            usb.Write($"^HR,{startBlock}{CRLF}", encoding: "GB18030", timeout: 500);
            Thread.Sleep(300);
            var resp = usb.Read(256, timeoutMs);
            return ParseResponse(resp);
        }

        public static void Send(UsbPrinter usb, string cmd)
        {
            // Every queued command ends with CRLF, so each one stays on its own line when the
            // buffer is flushed.
            if (PendingCommandsOwner != usb) { PendingCommands.Clear(); PendingCommandsOwner = usb; }
            PendingCommands.Append(cmd + CRLF);
            if (cmd.StartsWith("W"))
            {
                // The whole buffer goes out in one write, so the order of calls before the print
                // command is the order the printer receives them.
                usb.Write(PendingCommands.ToString(), encoding: "GB18030", timeout: 500);
                PendingCommands.Clear();
            }
        }

        private static string ParseResponse(byte[] resp)
        {
            if (resp == null || resp.Length == 0) return null;
            // Surrounding CR, LF, NUL and space bytes are trimmed so padding in the 256-byte read
            // buffer does not end up in the result.
            var s = Encoding.ASCII.GetString(resp).Trim('\r', '\n', '\0', ' ');
            // A reply of "90" is reported as null, the same as an empty or missing reply.
            return s == "90" ? null : s;
        }
    }
}
