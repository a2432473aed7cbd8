// STAND-IN, not the program's own code: a plain label-printer device for running the calibration
// tool here. It listens on loopback only: 9100 (print data), 59100 (status) and, when the
// environment variable RFIDCAL_USB_PRINTER names a loopback address such as 127.0.0.1:9101, a link
// that the PrinterClass/UsbPrinterClass stand-ins use as the USB cable. Every byte it receives is
// appended to the file named by PRINTER_STANDIN_LOG (default printer-standin.log). It acts on the
// plain commands the tool sends (status query, I2C register reads, dot prints, calibration and
// feed settings, test page, darkness) and answers queries from its own state: a label of
// PRINTER_STANDIN_LABEL_MM (default 40) mm with a 3 mm gap, a tag in it, a status code of
// PRINTER_STANDIN_STATUS (default 0). Anything it cannot read is only recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class PrinterStandIn
{
    readonly object sync = new object();
    readonly string logPath;
    int status, dpi = 203, labelMm, gapMm = 3, sensorLevel = 12, darkness = 12;
    int backscatterNow = 1, backscatterSaved = 1, startDot, printedLabels;
    readonly Dictionary<string, string> settings = new Dictionary<string, string>();

    public PrinterStandIn(string logPath, int status, int labelMm)
    {
        this.logPath = logPath;
        this.status = status;
        this.labelMm = labelMm;
    }

    public static void Main()
    {
        var printer = new PrinterStandIn(Environment.GetEnvironmentVariable("PRINTER_STANDIN_LOG") ?? "printer-standin.log",
            int.Parse(Environment.GetEnvironmentVariable("PRINTER_STANDIN_STATUS") ?? "0"),
            int.Parse(Environment.GetEnvironmentVariable("PRINTER_STANDIN_LABEL_MM") ?? "40"));
        var listeners = new List<Thread>
        {
            printer.Listen(new IPEndPoint(IPAddress.Loopback, 9100), false),
            printer.Listen(new IPEndPoint(IPAddress.Loopback, 59100), true)
        };
        string usb = Environment.GetEnvironmentVariable("RFIDCAL_USB_PRINTER");
        if (!string.IsNullOrEmpty(usb))
        {
            int colon = usb.LastIndexOf(':');
            listeners.Add(printer.Listen(new IPEndPoint(IPAddress.Parse(usb.Substring(0, colon)), int.Parse(usb.Substring(colon + 1))), true));
        }
        Console.WriteLine("printer stand-in ready");
        listeners.ForEach(t => t.Join());
    }

    public Thread Listen(IPEndPoint endPoint, bool answers)
    {
        var listener = new TcpListener(endPoint);
        listener.Start();
        var thread = new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client, answers)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true };
        thread.Start();
        return thread;
    }

    // Reads commands until the sender closes; a line is acted on at its end, a command without
    // a line end (such as the status query) once the sender pauses.
    void Serve(TcpClient client, bool answers)
    {
        using (client)
        {
            var stream = client.GetStream();
            client.ReceiveTimeout = 200;
            var pending = new StringBuilder();
            var buffer = new byte[4096];
            while (true)
            {
                int n;
                try
                {
                    n = stream.Read(buffer, 0, buffer.Length);
                }
                catch (IOException)
                {
                    n = -1;
                }
                if (n > 0)
                {
                    Record(buffer, n);
                    pending.Append(Encoding.GetEncoding("ISO-8859-1").GetString(buffer, 0, n));
                }
                string text = pending.ToString();
                int cut = n > 0 ? text.LastIndexOf('\n') + 1 : text.Length;
                pending.Remove(0, cut);
                string reply = Act(text.Substring(0, cut));
                if (answers && reply.Length > 0)
                {
                    try
                    {
                        byte[] bytes = Encoding.ASCII.GetBytes(reply);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                    catch (IOException)
                    {
                    }
                }
                if (n == 0 || (n < 0 && !client.Connected))
                {
                    return;
                }
            }
        }
    }

    void Record(byte[] buffer, int count)
    {
        lock (sync)
        {
            using (var file = new FileStream(logPath, FileMode.Append, FileAccess.Write))
            {
                file.Write(buffer, 0, count);
            }
        }
    }

    /// <summary>Acts on the commands and returns the answers to the queries among them.</summary>
    public string Act(string text)
    {
        var reply = new StringBuilder();
        lock (sync)
        {
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim('\r', ' ', '\0');
                int at;
                if (line.Length == 0)
                {
                    continue;
                }
                if (line.StartsWith("~HQES"))
                {
                    reply.Append(status);
                }
                else if (line == "~S,I2C,186,2,1")
                {
                    reply.Append(string.Join(",", SensorCurve())).Append("\r\n");
                }
                else if (line == "~S,I2C,80,11,5" || line == "~S,I2C,UH9C104A29,0,11,5")
                {
                    reply.Append("11,5SUCCESS").Append(backscatterNow).Append("SUCCESS").Append(backscatterSaved).Append("\r\n");
                }
                else if (line == "~S,I2C,80,12,6" || line == "~S,I2C,UH9C104A29,1,12,6")
                {
                    reply.Append(string.Join(",", TagReads())).Append(",SUCCESS\r\n");
                }
                else if (line.StartsWith("M,177,D1,"))
                {
                    int.TryParse(line.Substring(9), out startDot);
                }
                else if (line == "E" || line == "#UM>IF")
                {
                    printedLabels++;
                }
                else if (line.StartsWith("[KDAX,"))
                {
                    settings["calibration"] = line.Substring(6);
                }
                else if (line.StartsWith("FEED ") || line.StartsWith("CALRIGHT ") || line.StartsWith("CALDOWN "))
                {
                    settings[line.Split(' ')[0]] = line.Split(' ')[1];
                }
                else if ((at = line.IndexOf("^MD")) >= 0)
                {
                    int.TryParse(new string(line.Substring(at + 3).TakeWhile(char.IsDigit).ToArray()), out darkness);
                }
            }
        }
        return reply.ToString();
    }

    // One sample per dot over two label pitches: the gap lets more light through the media
    // sensor than the label, and a higher sensor level spreads the two further apart.
    IEnumerable<int> SensorCurve()
    {
        int pitchDots = (labelMm + gapMm) * dpi * 10 / 254, gapDots = gapMm * dpi * 10 / 254;
        for (int i = 0; i < 2 * pitchDots; i++)
        {
            bool gap = i % pitchDots < gapDots;
            yield return 500 + (gap ? 10 : -10) * sensorLevel + (i * 7 % 5);
        }
    }

    // One value per millimetre of the label: 1 where the tag in the middle third answered.
    IEnumerable<int> TagReads()
    {
        for (int mm = 0; mm < labelMm; mm++)
        {
            yield return mm >= labelMm / 3 && mm < 2 * labelMm / 3 ? 1 : 0;
        }
    }
}
