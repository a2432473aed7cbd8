// Stand-in for the serial UHF reader library (UHFReader09CSharp.dll, namespace Reader09): a
// device, not rebuilt. The "tags in the field" are kept in a text file, one EPC in hex per
// line, named by the environment variable READER09_STORE (default: reader09-tags.txt in the
// temporary folder). The printer stand-in adds the tags it encodes there; a test or the user
// may add lines too. Inventory_G2 reports what the file holds; WriteEPC_G2 rewrites the first
// tag of the file. One reader, on one port, can be open at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Reader09
{
    public static class StaticClassReader09
    {
        // Return codes, as DLLRFIDWtiteEPCHelper.GetReturnCodeDesc describes them.
        private const int Success = 0;
        private const int InventoryDone = 1;
        private const int NoTag = 0xFB;
        private const int ParameterError = 0xFF;
        private const int PortOpened = 0x35;
        private const int InvalidHandle = 0x37;
        private const int InvalidPort = 0x38;

        private const int ReaderPort = 1;
        private const int ReaderHandle = 1;
        private const byte ReaderAddress = 0;

        private static int _openPort;
        private static int _handle;

        /// <summary>
        /// The file that holds the tags in the reader's field.
        /// </summary>
        public static string StorePath =>
            Environment.GetEnvironmentVariable("READER09_STORE") ??
            Path.Combine(Path.GetTempPath(), "reader09-tags.txt");

        /// <summary>
        /// Opens the reader's port. Address 0xFF (broadcast) is answered with the reader's own
        /// address; a port already open gives 0x35.
        /// </summary>
        public static int AutoOpenComPort(ref int port, ref byte comAdr, byte baud, ref int portHandle)
        {
            if (_openPort != 0) return PortOpened;
            _openPort = ReaderPort;
            _handle = ReaderHandle;
            port = _openPort;
            portHandle = _handle;
            if (comAdr == 0xFF) comAdr = ReaderAddress;
            return Success;
        }

        public static int CloseSpecComPort(int port)
        {
            if (_openPort == 0 || port != _openPort) return InvalidPort;
            _openPort = 0;
            _handle = 0;
            return Success;
        }

        /// <summary>
        /// Fills buf with one record per tag, a length byte followed by the EPC bytes. Returns 1
        /// when tags were found, 0xFB when the field is empty.
        /// </summary>
        public static int Inventory_G2(ref byte comAdr, byte adrTid, byte lenTid, byte tidFlag, byte[] buf, ref int totalLen, ref int cardNum, int portHandle)
        {
            totalLen = 0;
            cardNum = 0;
            if (_handle == 0 || portHandle != _handle) return InvalidHandle;
            foreach (string epc in ReadStore())
            {
                byte[] bytes = FromHex(epc);
                if (bytes == null || bytes.Length == 0 || bytes.Length > 255) continue;
                if (totalLen + 1 + bytes.Length > buf.Length) break;
                buf[totalLen] = (byte)bytes.Length;
                Array.Copy(bytes, 0, buf, totalLen + 1, bytes.Length);
                totalLen += bytes.Length + 1;
                cardNum++;
            }
            return cardNum == 0 ? NoTag : InventoryDone;
        }

        /// <summary>
        /// Writes epcLen bytes of epc as the EPC of the first tag in the field.
        /// </summary>
        public static int WriteEPC_G2(ref byte comAdr, byte[] pwd, byte[] epc, byte epcLen, ref int errorcode, int portHandle)
        {
            errorcode = 0;
            if (_handle == 0 || portHandle != _handle) return InvalidHandle;
            if (epc == null || epcLen == 0 || epcLen > epc.Length) return ParameterError;
            var tags = ReadStore();
            if (tags.Count == 0) return NoTag;
            tags[0] = BitConverter.ToString(epc, 0, epcLen).Replace("-", "");
            File.WriteAllLines(StorePath, tags);
            return Success;
        }

        private static List<string> ReadStore()
        {
            if (!File.Exists(StorePath)) return new List<string>();
            return File.ReadAllLines(StorePath).Select(l => l.Replace(" ", "").Trim()).Where(l => l.Length > 0).ToList();
        }

        private static byte[] FromHex(string hex)
        {
            if (hex.Length % 2 != 0) return null;
            try
            {
                return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
