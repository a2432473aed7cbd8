// Stand-in for the operating system's USB printer port (on Windows the setupapi device list of the
// USB printer class and CreateFile/ReadFile/WriteFile on a device path) together with the
// driverless label printer behind it: a device, not rebuilt. The environment variable
// USB_PRINTER_DIR names one folder per printer (several are separated by the path separator);
// unset, no printer is present. In its folder a printer keeps
//   received.bin  every byte it was sent, appended;
//   state         its own state, "key=value" lines: status=<code> is what it answers to the
//                 status query (e.g. 88 paused, 83 media problem; 0 ready), bank<n>=<hex> the
//                 contents of UHF memory bank n (0 reserved, 1 EPC, 2 TID, 3 USER), hf<b>=<hex>
//                 the HF data written from block b.
// It answers "~HQES" with its status, "RD<bank>,..." with that bank's contents and "^HR,<block>"
// with the HF data written there ("90" when it holds none). An EPC it encodes is also added to
// the serial reader stand-in's tag store (Reader09, READER09_STORE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace UsbPrint
{
    public static class UsbPrintPort
    {
        /// <summary>
        /// The printers present: each folder named by USB_PRINTER_DIR, with the folder's name as
        /// the printer's name.
        /// </summary>
        public static List<(string DevicePath, string Name)> Enumerate()
        {
            string dirs = Environment.GetEnvironmentVariable("USB_PRINTER_DIR");
            if (string.IsNullOrEmpty(dirs)) return new List<(string, string)>();
            return dirs.Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(d => (Path.GetFullPath(d), Path.GetFileName(Path.GetFullPath(d).TrimEnd(Path.DirectorySeparatorChar))))
                .ToList();
        }

        public static Stream Open(string devicePath)
        {
            if (!Enumerate().Any(d => d.DevicePath == devicePath))
                throw new IOException("No printer at " + devicePath);
            Directory.CreateDirectory(devicePath);
            return new PrinterStream(devicePath);
        }

        private class PrinterStream : Stream
        {
            private readonly string _dir;
            private readonly List<byte> _input = new List<byte>();
            private readonly Queue<byte> _replies = new Queue<byte>();
            private int _binaryLeft;

            public PrinterStream(string dir)
            {
                _dir = dir;
            }

            private string StatePath => Path.Combine(_dir, "state");

            public override void Write(byte[] buffer, int offset, int count)
            {
                using (var record = new FileStream(Path.Combine(_dir, "received.bin"), FileMode.Append))
                    record.Write(buffer, offset, count);
                for (int i = 0; i < count; i++) _input.Add(buffer[offset + i]);
                Process();
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                int n = 0;
                while (n < count && _replies.Count > 0) buffer[offset + n++] = _replies.Dequeue();
                return n;
            }

            /// <summary>
            /// Takes whole commands off the input: "~HQES", CRLF-ended lines, and the raw bytes
            /// announced by a GM line.
            /// </summary>
            private void Process()
            {
                while (_input.Count > 0)
                {
                    if (_binaryLeft > 0)
                    {
                        int n = Math.Min(_binaryLeft, _input.Count);
                        _input.RemoveRange(0, n);
                        _binaryLeft -= n;
                        continue;
                    }
                    if (StartsWith("~HQES"))
                    {
                        _input.RemoveRange(0, 5);
                        Reply(State().TryGetValue("status", out string status) ? status : "0");
                        continue;
                    }
                    int end = IndexOfCrLf();
                    if (end < 0) return;
                    string line = Encoding.ASCII.GetString(_input.GetRange(0, end).ToArray());
                    _input.RemoveRange(0, end + 2);
                    Execute(line);
                }
            }

            private void Execute(string line)
            {
                Match m;
                if ((m = Regex.Match(line, "^GM\"[^\"]*\"(\\d+)$")).Success)
                    _binaryLeft = int.Parse(m.Groups[1].Value);
                else if ((m = Regex.Match(line, "^RF1,\\d+,(\\d+),\\d+,(\\d+),\"([0-9A-Fa-f]*)\"$")).Success)
                    WriteBank(int.Parse(m.Groups[2].Value), int.Parse(m.Groups[1].Value), m.Groups[3].Value.ToUpperInvariant());
                else if ((m = Regex.Match(line, "^RD(\\d+),")).Success)
                    Reply(State().TryGetValue("bank" + m.Groups[1].Value, out string data) && data.Length > 0 ? data : "90");
                else if ((m = Regex.Match(line, "^HF2,(\\d+),\\d+,\"([0-9A-Fa-f]*)\"$")).Success)
                    SetState("hf" + m.Groups[1].Value, m.Groups[2].Value.ToUpperInvariant());
                else if ((m = Regex.Match(line, "^\\^HR,(\\d+)$")).Success)
                    Reply(State().TryGetValue("hf" + m.Groups[1].Value, out string data) && data.Length > 0 ? data : "90");
            }

            /// <summary>
            /// Writes hex data into a UHF bank from the given 16-bit word on; an EPC also enters
            /// the reader's field.
            /// </summary>
            private void WriteBank(int bank, int startWord, string hex)
            {
                State().TryGetValue("bank" + bank, out string old);
                string memory = (old ?? "").PadRight(startWord * 4 + hex.Length, '0');
                memory = memory.Substring(0, startWord * 4) + hex + memory.Substring(startWord * 4 + hex.Length);
                SetState("bank" + bank, memory);
                if (bank == 1)
                    File.AppendAllLines(Reader09.StaticClassReader09.StorePath, new[] { memory });
            }

            private Dictionary<string, string> State()
            {
                var state = new Dictionary<string, string>();
                if (!File.Exists(StatePath)) return state;
                foreach (string line in File.ReadAllLines(StatePath))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) state[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
                return state;
            }

            private void SetState(string key, string value)
            {
                var state = State();
                state[key] = value;
                File.WriteAllLines(StatePath, state.Select(kv => kv.Key + "=" + kv.Value));
            }

            private void Reply(string text)
            {
                foreach (byte b in Encoding.ASCII.GetBytes(text + "\r\n")) _replies.Enqueue(b);
            }

            private bool StartsWith(string text)
            {
                if (_input.Count < text.Length) return false;
                for (int i = 0; i < text.Length; i++)
                    if (_input[i] != (byte)text[i]) return false;
                return true;
            }

            private int IndexOfCrLf()
            {
                for (int i = 0; i + 1 < _input.Count; i++)
                    if (_input[i] == '\r' && _input[i + 1] == '\n') return i;
                return -1;
            }

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
