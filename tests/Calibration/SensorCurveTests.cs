using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RFIDCalibration;
using Xunit;
using static Tests.Calibration.Window;

namespace Tests.Calibration
{
    [Collection("Calibration window")]
    public class SensorCurveTests
    {
        // A label reading as the printer sends it: the samples after their marker, then gain and
        // threshold. The markers and separators are the stand-in's tokens for the hidden strings.
        internal static string Reply(int[] samples, int gain, int threshold) =>
            "S" + H(6916) + string.Join(H(1624), samples) + H(1624) + H(6890) + "G" + H(6896) + gain + H(6902) + threshold;

        // 20 dots of label, then three times 24 dots of gap (bright) and 80 dots of label.
        internal static readonly int[] Samples = Enumerable.Repeat(300, 20)
            .Concat(Enumerable.Range(0, 3).SelectMany(i => Enumerable.Repeat(700, 24).Concat(Enumerable.Repeat(300, 80)))).ToArray();

        [Fact]
        public void SensorReplyDrawsTheCurveAndMeasuresLabelAndGap()
        {
            using (var form = new RFIDCalibrationForm())
            {
                Call(form, "ShowSensorCurve", Reply(Samples, 12, 500));

                Bitmap curve = Get<Bitmap>(form, "sensorBitmap");
                Assert.Equal(new Size(Samples.Length, 401), curve.Size);
                Assert.Same(curve, Get<System.Windows.Forms.PictureBox>(form, "calibrationPictureBox").Image);
                // The lowest samples (dot 50 is one) lie on the bitmap's bottom rows.
                Assert.Equal(Color.Black.ToArgb(), curve.GetPixel(50, curve.Height - 2).ToArgb());
                Assert.Equal(500, Get<int>(form, "thresholdValue"));
                // 332 dots at 203 dpi are 41.5 mm, shown rounded.
                Assert.Equal("42", Get<System.Windows.Forms.TextBox>(form, "labelLengthTextBox").Text);
                // 80 dots of label are 10.0 mm and 24 dots of gap 3.0 mm; the crossings count a
                // dot or two more on each side.
                Assert.InRange(Get<float>(form, "labelLength"), 10.0f, 10.4f);
                Assert.InRange(Get<float>(form, "gapLength"), 3.0f, 3.4f);
            }
        }

        [Fact]
        public void ReplyWithoutTheMarkerChangesNothing()
        {
            using (var form = new RFIDCalibrationForm())
            {
                Call(form, "ShowSensorCurve", string.Join(",", Samples));
                Assert.Null(Get<Bitmap>(form, "sensorBitmap"));
                Assert.Equal(-1, Get<int>(form, "thresholdValue"));
            }
        }

        [Fact]
        public void NetworkStatusQueryReadsTheCodeAndReportsFailures()
        {
            var net = new ZMNetClass();
            Assert.Equal(-201, net.GetPrinterStatusByNet("", 500));
            Assert.Equal(-203, net.GetPrinterStatusByNet("not an address", 500));
            var listener = new TcpListener(IPAddress.Loopback, 59100);
            listener.Start();
            try
            {
                string asked = null;
                foreach (string answer in new[] { "96", "" })
                {
                    var printer = new Thread(() =>
                    {
                        using (var client = listener.AcceptTcpClient())
                        {
                            var buffer = new byte[16];
                            asked = Encoding.ASCII.GetString(buffer, 0, client.GetStream().Read(buffer, 0, buffer.Length));
                            client.GetStream().Write(Encoding.ASCII.GetBytes(answer), 0, answer.Length);
                        }
                    });
                    printer.Start();
                    int status = net.GetPrinterStatusByNet(IPAddress.Loopback.ToString(), 2000);
                    printer.Join();
                    Assert.Equal("~HQES", asked);
                    Assert.Equal(answer == "" ? -204 : 96, status);
                }
            }
            finally
            {
                listener.Stop();
            }
            Assert.Equal(-202, net.GetPrinterStatusByNet(IPAddress.Loopback.ToString(), 500));
        }

        [Fact]
        public void NetworkConnectionGivenUpAfterTheTimeoutNeverOpensLater()
        {
            var net = new ZMNetClass();
            foreach (int port in new[] { 59100, 9100 })
            {
                // A busy printer: two connections fill its queue, so the next connect waits.
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start(1);
                try
                {
                    var queued = new[] { new TcpClient("127.0.0.1", port), new TcpClient("127.0.0.1", port) };
                    if (port == 59100)
                    {
                        Assert.Equal(-202, net.GetPrinterStatusByNet(IPAddress.Loopback.ToString(), 500));
                    }
                    else
                    {
                        Assert.False(net.SendBytestoPrinterByNet(IPAddress.Loopback.ToString(), Encoding.ASCII.GetBytes("~WC"), 500));
                    }
                    // The printer takes the queued connections; the one given up must not follow.
                    listener.AcceptTcpClient().Close();
                    listener.AcceptTcpClient().Close();
                    var watch = System.Diagnostics.Stopwatch.StartNew();
                    while (!listener.Pending() && watch.ElapsedMilliseconds < 2500)
                    {
                        Thread.Sleep(50);
                    }
                    Assert.False(listener.Pending());
                    foreach (var client in queued)
                    {
                        client.Close();
                    }
                }
                finally
                {
                    listener.Stop();
                }
            }
        }
    }
}
