using System;
using System.IO;
using System.Text;

namespace RFIDLabel.Utils
{
    /// <summary>
    /// One open connection to a driverless USB printer: writes command text and raw bytes and
    /// reads its replies.
    /// </summary>
    public class UsbPrinter : IDisposable
    {
        private readonly Stream _port;

        public UsbPrinter(Stream port)
        {
            // Takes ownership of the stream: Dispose closes it.
            _port = port;
        }

        public void Write(string data, string encoding, int timeout)
        {
            Write(RFIDConvert.GetEncoding(encoding).GetBytes(data), timeout);
        }

        public void Write(byte[] data, int timeout)
        {
            // Setting a timeout on a stream that cannot time out throws, so it is applied only
            // where supported.
            if (_port.CanTimeout) _port.WriteTimeout = timeout;
            _port.Write(data, 0, data.Length);
            // Flush so the command leaves now instead of waiting in a buffer.
            _port.Flush();
        }

        public byte[] Read(int count, int timeoutMs)
        {
            if (_port.CanTimeout) _port.ReadTimeout = timeoutMs;
            var buffer = new byte[count];
            int read;
            try
            {
                read = _port.Read(buffer, 0, count);
            }
            catch (IOException)
            {
                // An IOException gives null, while a read of zero bytes gives an empty array;
                // callers must tell the two apart.
                return null;
            }
            // One Read may return fewer bytes than asked for, so the result is cut to what
            // arrived.
            var result = new byte[read];
            Array.Copy(buffer, result, read);
            return result;
        }

        public void Dispose()
        {
            _port.Dispose();
        }
    }
}
