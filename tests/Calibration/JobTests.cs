/*
 * xUnit tests that build the calibration window, answer its message boxes through Dialogs and call
 * its private handlers through Window. They check labels, fields, recorded box texts and the exact
 * text a LoopbackPrinter received. Each printer reply is chosen per received chunk by a lambda
 * that keys on the start or content of the command. Expected texts built with H(id) are compared
 * as given, token for token. The collection attribute keeps the tests from running in parallel,
 * which matters because the printer is published through one process-wide environment variable and
 * boxes are found through Application.OpenForms.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using RFIDCalibration;
using Xunit;
using static Tests.Calibration.Window;

namespace Tests.Calibration
{
    /// <summary>Jobs of the calibration window run through its own handlers against a loopback printer.</summary>
    [Collection("Calibration window")]
    public class JobTests
    {
        // A printer that is ready and acts on whatever else it receives without answering.
        static string Ready(string received) => received.StartsWith("~HQES") ? "0" : "";

        /// <summary>
        /// Eight values precede the trailer, and the expected scale is the preview height divided
        /// by 8; for example, a 400-pixel preview gives 50.
        /// </summary>
        [Fact]
        public void RssiReplyCountsPassedAndLongestRunAndSetsTheChartScale()
        {
            // The Dialogs is created after the form and answers OK to each box, so the single
            // warning expected below does not block the call.
            using (var form = new RFIDCalibrationForm())
            using (var dialogs = new Dialogs(DialogResult.OK))
            {
                // Rows: a run of two answered rows, a run of three rows that should have answered,
                // then the trailer that is not a row.
                form.ShowCalibraRSSI(string.Join(H(1624), "0", "1", "1", "0", "200", "200", "200", "0", "end"));

                Assert.Equal(H(7840) + "2", Get<System.Windows.Forms.Label>(form, "passCountLabel").Text);
                Assert.Equal(H(7870) + "3" + H(7204), Get<System.Windows.Forms.Label>(form, "failCountLabel").Text);
                Assert.Equal(Get<PictureBox>(form, "previewPictureBox").Height / 8f, Get<float>(form, "displayScale"));
                // No gap was measured, so the media counts as continuous and the user is warned.
                Assert.Equal(new[] { H(7642) }, dialogs.Texts);
            }
        }

        [Fact]
        public void ClickingTheRssiChartReplacesAndReleasesTheChartShown()
        {
            using (var form = new RFIDCalibrationForm())
            using (new Dialogs(DialogResult.OK))
            {
                form.ShowCalibraRSSI(string.Join(H(1624), "0", "1", "1", "0", "200", "200", "200", "0", "end"));
                var box = Get<PictureBox>(form, "previewPictureBox");
                Image chart = box.Image;
                // A left click at x 5, halfway down the preview.
                Call(form, "PreviewLineFromMouse", null, new MouseEventArgs(MouseButtons.Left, 1, 5, box.Height / 2, 0));
                Assert.NotSame(chart, box.Image);
                // A disposed System.Drawing image throws ArgumentException when its properties are
                // read, so this shows the earlier chart was released and not merely replaced.
                Assert.Throws<ArgumentException>(() => chart.Width);
            }
        }

        [Fact]
        public void ChoosingAPrinterReadsItsResolutionAndTagDistance()
        {
            // The printer answers in the fields the tool reads; the separators are the stand-in's
            // tokens. Its firmware passes the version pattern (the stand-in's token) with a
            // version that has the tag-distance query.
            using (var printer = new LoopbackPrinter(r =>
                r.StartsWith(H(11130)) ? string.Join(H(1624), "model", "11562", "-", "300") :
                r.StartsWith(H(11624)) ? "236" : r.StartsWith("~HQES") ? "0" : "none"))
            using (var form = new RFIDCalibrationForm())
            using (var dialogs = new Dialogs(DialogResult.OK))
            {
                // False is expected because the last query in the chain, the RFID state, got a
                // reply it could not use.
                Assert.False((bool)Call(form, "InitPrinterInfo"));

                Assert.Equal(printer.DevicePath, Get<string>(form, "usbPath"));
                // The resolution is taken from the fourth field of the model reply, "300".
                Assert.Equal(300, Get<int>(form, "printerDpi"));
                Assert.Equal(H(11722) + "300", Get<System.Windows.Forms.Label>(form, "dpiLabel").Text);
                // 236 dots at 300 dpi are 19.98 mm.
                Assert.Equal("20", Get<TextBox>(form, "tagDistanceTextBox").Text);
                // The RFID state reply ("none") has no fields, so the query stops with its message.
                Assert.Equal(H(12872) + "none", dialogs.Texts.Single());
            }
        }

        [Fact]
        public void ShortModuleInfoReplyIsSkippedAndTheQueryGoesOn()
        {
            // The module info reply has two fields where type, version, region and frequency
            // are read.
            using (var printer = new LoopbackPrinter(r =>
                r.StartsWith(H(11130)) ? string.Join(H(1624), "model", "V1", "-", "203") :
                r.StartsWith(H(12214)) ? string.Join(H(1624), "1", "1") :
                r.StartsWith(H(12982)) ? string.Join(H(1624), "UHF", "V2") : r.StartsWith("~HQES") ? "0" : "none"))
            using (var form = new RFIDCalibrationForm())
            using (var dialogs = new Dialogs(DialogResult.OK))
            {
                // The label text is kept before the query so it can be shown unchanged afterwards.
                string moduleType = Get<System.Windows.Forms.Label>(form, "rfidModuleTypeLabel").Text;
                // True with no box: the two-field reply is passed over instead of stopping the
                // query, and the module type label keeps its earlier text.
                Assert.True((bool)Call(form, "InitPrinterInfo"));
                Assert.Empty(dialogs.Texts);
                Assert.Equal(moduleType, Get<System.Windows.Forms.Label>(form, "rfidModuleTypeLabel").Text);
            }
        }

        [Fact]
        public void CurvePreviewMeasuresTheClickedLevelAndSendsIt()
        {
            using (var printer = new LoopbackPrinter(Ready))
            using (var form = new RFIDCalibrationForm())
            using (var dialogs = new Dialogs(DialogResult.Yes))
            {
                Set(form, "usbPath", printer.DevicePath);
                // The sensor curve reply is built from SensorCurveTests' samples with current
                // level 12, which the preview's label is expected to show.
                Call(form, "ShowSensorCurve", SensorCurveTests.Reply(SensorCurveTests.Samples, 12, 500));
                Call(form, "ShowCalibrationPreview", null, EventArgs.Empty);
                // The preview opens as a separate RFIDCalibrationForm2, and Single requires
                // exactly one such window to be open.
                var preview = Application.OpenForms.OfType<RFIDCalibrationForm2>().Single();
                Assert.Equal("Current Caliblevel:12", Get<System.Windows.Forms.Label>(preview, "label_currentcaliblevel").Text);

                // A click shows the band's level, in each language.
                string language = CommonClass.LabelSoftLanguage;
                // The language is a static setting, so it is restored in finally and other tests
                // still see the original value.
                try
                {
                    CommonClass.LabelSoftLanguage = "jpn";
                    Call(preview, "pictureBox1_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 10, 100, 0));
                    Assert.Equal("Black Height:18", Get<System.Windows.Forms.Label>(preview, "label_blackheight").Text);
                }
                finally
                {
                    CommonClass.LabelSoftLanguage = language;
                }

                // 401 rows in 24 levels: row 100 is level 24 - 6 = 18.
                Call(preview, "pictureBox1_MouseDoubleClick", null, new MouseEventArgs(MouseButtons.Left, 2, 10, 100, 0));
                // The double-click, confirmed by the Yes answer, sends the chosen darkness 18 as
                // ^MD18 and then closes the preview.
                Assert.EndsWith("^MMR^MD18^JUS^XZ^XA^MMT^XZ", printer.Received);
                Assert.True(preview.IsDisposed);
            }
        }

        [Fact]
        public void StartDotPrintSendsTheTestLabelWithThePaddedDot()
        {
            using (var printer = new LoopbackPrinter(Ready))
            using (var form = new RFIDCalibrationForm())
            using (var dialogs = new Dialogs(DialogResult.Yes))
            {
                Set(form, "usbPath", printer.DevicePath);
                // The start dot is entered as "150" and is expected on the wire zero-padded to
                // seven digits, "0000150".
                Get<TextBox>(form, "startDotTextBox").Text = "150";
                Call(form, "btnPrintStartDot_Click", null, EventArgs.Empty);

                // The status query "~HQES" goes first without a line end, and the label commands
                // follow, each ended by CRLF.
                Assert.Equal("~HQES~S,ECHO,1\r\nM,177,D1,0000150\r\n^01\r\nQ,0\r\nq203\r\nZB\r\nE\r\n", printer.Received);
                Assert.Equal(2, dialogs.Texts.Count);
            }
        }

        [Fact]
        public void InfoSendsFeedRightAndDownAndRefusesOtherText()
        {
            using (var printer = new LoopbackPrinter(Ready))
            using (var form = new RFIDCalibrationForm())
            using (var dialogs = new Dialogs(DialogResult.OK))
            {
                Set(form, "usbPath", printer.DevicePath);
                Get<TextBox>(form, "feedTextBox").Text = "5";
                Get<TextBox>(form, "downTextBox").Text = "2";
                Get<TextBox>(form, "rightTextBox").Text = "3";
                Call(form, "nextBtn_Click", null, EventArgs.Empty);
                // These commands end in a bare LF, unlike the CRLF label commands: feed 5, right
                // 3, down 2, each right or down value preceded by DISPLAY 3.
                Assert.EndsWith("SETNUM 0,0,0,0,0,0\nFEED 5\nDISPLAY 3\nCALRIGHT 3\nDISPLAY 3\nCALDOWN 2\n", printer.Received);

                Get<TextBox>(form, "downTextBox").Text = "-2";
                int sent = printer.Received.Length;
                // With a negative down value, nothing but the status query follows the earlier
                // output, so the text is refused before any command is sent.
                Call(form, "nextBtn_Click", null, EventArgs.Empty);
                Assert.Equal("~HQES", printer.Received.Substring(sent));
                // Two box texts over both clicks.
                Assert.Equal(2, dialogs.Texts.Count);
            }
        }

        [Fact]
        public void PrinterStatusDecidesWhetherToSendAndWhatTheUserIsTold()
        {
            string status = "0";
            // The lambda reads the local status on each chunk, so changing it changes the
            // printer's next reply.
            using (var printer = new LoopbackPrinter(r => status))
            using (var form = new RFIDCalibrationForm())
            using (var dialogs = new Dialogs(DialogResult.OK))
            {
                // Before a device path is set, the check fails without showing a box.
                Assert.False((bool)Call(form, "GetPrinterStatus"));
                Set(form, "usbPath", printer.DevicePath);
                Assert.True((bool)Call(form, "GetPrinterStatus"));
                status = "-103";
                // "-103" passes just as "0" does, and neither shows a box.
                Assert.True((bool)Call(form, "GetPrinterStatus"));
                Assert.Empty(dialogs.Texts);
                status = "96";
                Assert.False((bool)Call(form, "GetPrinterStatus"));
                status = "57";
                Assert.False((bool)Call(form, "GetPrinterStatus"));
                // "96" is reported as out of paper; "57" is reported as an abnormal status
                // followed by its code.
                Assert.Equal(new[] { "The printer is out of paper, \r\nPlease check the printing supplies!", "Abnormal printer status!57" }, dialogs.Texts);
            }
        }

        [Fact]
        public void CalibrationSettingsCarryTheSensorLevelLastSent()
        {
            using (var printer = new LoopbackPrinter(Ready))
            using (var form = new RFIDCalibrationForm())
            using (new Dialogs(DialogResult.Yes))
            {
                Set(form, "usbPath", printer.DevicePath);
                Get<ComboBox>(form, "sensorGainComboBox").SelectedItem = "5";
                // Choosing the combo item updates the sensorGain field through the window's own
                // change handling.
                Assert.Equal(5, Get<int>(form, "sensorGain"));
                Get<ComboBox>(form, "modeComboBox").SelectedIndex = 2;
                Get<ComboBox>(form, "speedComboBox").SelectedIndex = 1;
                Call(form, "PrintCalibrationSettings", null, EventArgs.Empty);
                // Mode index 2, speed index 1 and gain 5 are sent in that order after the status
                // query.
                Assert.EndsWith("~HQES[KDAX,2,1,5\r\n", printer.Received);
            }
        }

        [Fact]
        public void TestPageStopsAfterAFailedSend()
        {
            // The lambda reads the variable when it runs, so it reaches the printer assigned on
            // the next line.
            LoopbackPrinter printer = null;
            // Ready for the status query, then gone before the page is sent.
            printer = new LoopbackPrinter(r => { printer.Dispose(); return "0"; });
            using (var form = new RFIDCalibrationForm())
            using (var dialogs = new Dialogs(DialogResult.Yes))
            {
                Set(form, "usbPath", printer.DevicePath);
                Call(form, "PrintTestPage", null, EventArgs.Empty);
                // The first box text comes from H(23390); the second is the failure message in
                // German.
                Assert.Equal(new[] { H(23390), "Der Drucker ist nicht die Ausstellung.!" }, dialogs.Texts);
            }
        }

        [Fact]
        public void BackscatterMismatchBeyondTheNamedOffsetsIsReported()
        {
            // A chunk with "80,11,5" gets a reply that names offsets 1 and 4; a chunk with "186"
            // gets "1,2,3"; anything else gets no reply.
            using (var printer = new LoopbackPrinter(r => r.Contains("80,11,5") ? "11,5SUCCESS1SUCCESS4\r\n" : r.Contains("186") ? "1,2,3\r\n" : ""))
            using (var form = new RFIDCalibrationForm())
            using (var dialogs = new Dialogs(DialogResult.OK))
            {
                Set(form, "usbPath", printer.DevicePath);
                // The module type is set directly on the label rather than through
                // InitPrinterInfo.
                Get<System.Windows.Forms.Label>(form, "rfidModuleTypeLabel").Text = "UHF CHIP";
                Call(form, "WriteI2CRegister");
                Assert.EndsWith("4", dialogs.Texts.Single());
                // The single box ends with the offset "4", and no later "80,12,6" write was sent,
                // so the writes stop at the mismatch.
                Assert.DoesNotContain("80,12,6", printer.Received);
            }
        }

        [Fact]
        public void NetworkQueryGivesUpWhenThePrinterNeverCallsBack()
        {
            // A fixed port 9100 on loopback; each connection is accepted and closed at once, so no
            // call-back ever arrives.
            var printer = new TcpListener(IPAddress.Loopback, 9100);
            printer.Start();
            try
            {
                new Thread(() => { try { while (true) printer.AcceptTcpClient().Close(); } catch (Exception) { } }) { IsBackground = true }.Start();
                using (var form = new RFIDCalibrationForm())
                {
                    Set(form, "callBackAddress", IPAddress.Loopback.ToString());
                    var watch = Stopwatch.StartNew();
                    // The last argument, 500, is the wait; the empty result is the reply when no
                    // call-back came.
                    Assert.Equal("", Call(form, "QueryPrinterByNetCallBack", IPAddress.Loopback.ToString(), "query", 500));
                    // The lower bound shows the query waited about its 500 ms before giving up;
                    // the upper bound leaves room for a slow machine.
                    Assert.InRange(watch.ElapsedMilliseconds, 400, 5000);
                }
            }
            finally
            {
                // Stopping the listener makes AcceptTcpClient throw, which ends the accept thread.
                printer.Stop();
            }
        }
    }
}
