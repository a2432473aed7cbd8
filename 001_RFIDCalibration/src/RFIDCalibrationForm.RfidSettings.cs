/*
 * Handles the actions of the RFID calibration window: sending read and write power, power mode and
 * option settings to a printer, starting a calibration, writing settings to the printer's flash,
 * saving the text box to a file, and showing help. SendSetCommand builds the single settings
 * command. The calibration button sends it directly, and the burn, import, data and write buttons
 * send it through DownloadBitmapTobuildinFlash after fillcalibrationUseLabelBitmap or
 * fillsettingUseLabelBitmap has checked printer status and loaded any missing data. Where both are
 * set, usbPath is used before netAddress. QueryPrinterByNetCallBack has a networked printer
 * connect back to a local listener, and ConvertTobinaryPicture turns a row of sensor samples into
 * a coloured bar image plus run counts.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;
using System.IO;
using System.Drawing.Imaging;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace RFIDCalibration
{
    public partial class RFIDCalibrationForm : Form
    {
        /// <summary>
        /// Queries a networked printer by sending it a callback command naming a local address and
        /// port, then the query command, then reading whatever the printer sends back over the
        /// connection it opens. The local address and port live in the callBackAddress and
        /// callBackPort fields and are reused by later calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string QueryPrinterByNetCallBack(string printerIP, string command, int timeOut)
        {
            // There are three outcomes. The method returns null when no local address or free port
            // was found, after showing an error box. It returns empty text when a send, the
            // connection, the receive or anything else fails. Otherwise it returns the reply text,
            // so callers must handle both null and empty.
            string result = "";
            TcpListener listener = null;
            Socket socket = null;
            try
            {
                string info = "";
                // The address lookup and port search run only while callBackAddress is empty, so
                // once they succeed every later call reuses the same address and port.
                if (string.IsNullOrEmpty(this.callBackAddress))
                {
                    // The lookup is given the printer's IP, and an empty result ends the query
                    // with null after the message below.
                    this.callBackAddress = CommonClass.getHostIPaddress(printerIP);
                    if (string.IsNullOrEmpty(this.callBackAddress))
                    {
                        // The first of the three prefix tests that matches LabelSoftLanguage picks
                        // the message text, and any other language gets the last text. The same
                        // pattern chooses message texts throughout this file.
                        if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
                        {
                            info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19104) + printerIP;
                        }
                        else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
                        {
                            info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19148) + printerIP;
                        }
                        else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
                        {
                            info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19192) + printerIP;
                        }
                        else
                        {
                            info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19278) + printerIP;
                        }
                        MessageBox.Show(info, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(9170),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return null;
                    }

                    //look for a free port for the printer call back
                    while (CommonClass.isPortOccuped(this.callBackPort))
                    {
                        // The search starts from the current callBackPort and moves up one port at
                        // a time. For example, if 5000 is busy and 5001 is free, 5001 is used and
                        // kept for later calls.
                        this.callBackPort++;
                        if (this.callBackPort > IPEndPoint.MaxPort)
                        {
                            // Clearing the address makes the next call repeat both the lookup and
                            // the port search instead of reusing a failed result.
                            this.callBackAddress = "";
                            if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
                            {
                                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19374) + this.netPort;
                            }
                            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
                            {
                                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19398) + this.netPort;
                            }
                            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
                            {
                                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19422) + this.netPort;
                            }
                            else
                            {
                                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19464) + this.netPort;
                            }
                            MessageBox.Show(info, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(9170),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            return null;
                        }
                    }
                }

                ZMNetClass netClass = new ZMNetClass();
                // IPAddress.Parse throws on text that is not an IP address, and that exception
                // ends in the catch block with an empty result.
                listener = new TcpListener(IPAddress.Parse(this.callBackAddress), this.callBackPort);
                // The listener starts before either command is sent, so the printer's connection
                // back finds a socket already listening.
                listener.Start();
                // The callback command is fixed text wrapped around the port and address, which is
                // how the printer is told where to connect.
                string callBackCommand = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19512) + this.callBackPort + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) + this.callBackAddress + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19520);
                // Each send gets the same timeOut. If the callback command fails, the query
                // command is never sent.
                if (!netClass.SendBytestoPrinterByNet(printerIP, CommonClass.softwareEncoding.GetBytes(callBackCommand), timeOut))
                {
                    listener.Stop();
                    return "";
                }
                if (!netClass.SendBytestoPrinterByNet(printerIP, CommonClass.softwareEncoding.GetBytes(command), timeOut))
                {
                    listener.Stop();
                    return "";
                }

                // The printer gets the query's timeout to connect back; a printer that never
                // does gives the same empty reply as a failed send, instead of hanging the UI
                // thread in AcceptSocket.
                if (!listener.Server.Poll(timeOut * 1000, SelectMode.SelectRead))
                {
                    listener.Stop();
                    return "";
                }
                // Poll reported the listening socket readable, which means a connection is
                // pending, so AcceptSocket returns without waiting.
                socket = listener.AcceptSocket();
                // The received buffer and the wait handle are reset before BeginReceive, so that
                // ReceiveCallback fills them for this query only.
                this.receivedBytes.Clear();
                this.readEvent.Reset();
                // A single BeginReceive is issued. The reply is whatever ReceiveCallback has added
                // to receivedBytes by the time readEvent is signalled or timeOut milliseconds
                // pass.
                socket.BeginReceive(this.receiveBuffer, 0, this.receiveBuffer.Length, SocketFlags.None,
                    new AsyncCallback(this.ReceiveCallback), socket);
                // timeOut is in milliseconds here and in Poll above, where it is scaled to
                // microseconds. For example, 3000 gives a 3-second wait in each place.
                this.readEvent.WaitOne(timeOut, false);
                if (this.receivedBytes.Count > 0)
                {
                    // The reply is decoded as UTF-8, while the commands were encoded with
                    // CommonClass.softwareEncoding.
                    string received = Encoding.UTF8.GetString(this.receivedBytes.ToArray());
                    if (!string.IsNullOrEmpty(received))
                    {
                        result = received;
                    }
                }
                // The socket and listener are also closed on success, which frees the callback
                // port for the next query.
                socket.Close();
                listener.Stop();
            }
            catch (Exception)
            {
                // A query that fails gives the same empty reply as a failed send, and the
                // callback connection and port are released.
                result = "";
                // Both checks are needed because the exception can come before the socket or the
                // listener exists.
                if (socket != null)
                {
                    socket.Close();
                }
                if (listener != null)
                {
                    listener.Stop();
                }
            }
            // The null returns above leave the method early, so this step only ever sees empty
            // text or a real reply.
            if (!string.IsNullOrEmpty(result))
            {
                // The marker strings are stripped from the reply.
                result = result.Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6674), "")
                    .Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6680), "")
                    .Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1004), "")
                    .Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6686), "");
            }
            return result;
        }

        /// <summary>
        /// Sends the current settings and then the calibration command to the selected printer,
        /// keeping the button disabled while that runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void CalibrationButtonOnClick(object sender, EventArgs e)
        {
            string info = "";
            // At least one printer must be listed in either the USB or the driver list. Otherwise
            // an error box is shown and nothing is sent.
            if(this.usbPrinters.Count ==0 &&
                this.driverPrinters.Count == 0)
            {
                if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
                {
                    info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10770);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
                {
                    info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10818);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
                {
                    info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10866);
                }
                else
                {
                    info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10934);
                }
                MessageBox.Show(info, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11094),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // The button is disabled so a second click cannot start another calibration meanwhile.
            // Every exit path below enables it again.
            this.calibrationButton.Enabled = false;
            // The settings go out first so the calibration runs with the powers and options
            // currently shown in the window. If they fail, the button is enabled again before the
            // not-connected message.
            if (!this.SendSetCommand())
            {
                this.calibrationButton.Enabled = true;
                this.ShowPrinterNotConnected();
                return;
            }

            //wait a moment 
            System.Threading.Thread.Sleep(200);
            
            // The 200 ms pause above blocks the UI thread. powerMode is read from the numeric box
            // again here, as SendSetCommand also does.
            this.powerMode = System.Convert.ToInt32(this.powerModeNumeric.Value);
            try
            {
                // A false result returns from inside the try block, so the finally block still
                // enables the button.
                if (!this.fillcalibrationUseLabelBitmap())
                {
                    return;
                }

                // The calibration command is fixed text encoded with Encoding.Default, as the
                // settings command is.
                byte[] command = Encoding.Default.GetBytes(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19532));
                bool sendFlag = false;
                // USB is tried first. If neither usbPath nor netAddress is set, sendFlag stays
                // false and the not-connected message is shown.
                if (!string.IsNullOrEmpty(this.usbPath))
                {
                    sendFlag = PrinterClass.SendBytestoPrinterNoDriver(this.usbPath, command, false);
                }
                else if (!string.IsNullOrEmpty(this.netAddress))
                {
                    sendFlag = PrinterClass.SendBytestoPrinterByNet(this.netAddress, command);
                }

                if (!sendFlag)
                {
                    this.ShowPrinterNotConnected();
                    return;
                }
            }
            finally
            {
                // The finally block runs on normal completion, on each early return and on any
                // exception, so the button never stays disabled.
                this.calibrationButton.Enabled = true;
            }
        }

        /// <summary>
        /// Asks for Yes or No confirmation before writing the settings to flash. Only Yes goes on,
        /// and the printer status check and settings read come after that answer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void BurnButtonOnClick(object sender, EventArgs e)
        {
            string info = "";
            if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19552);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19598);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19644);
            }
            else
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19740);
            }
            if (MessageBox.Show(info,
                dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                // A failed status check ends the action here without sending anything.
                if (!this.fillsettingUseLabelBitmap())
                {
                    return;
                }              
                this.DownloadBitmapTobuildinFlash();
            }
        }

        /// <summary>
        /// Builds a bar image from the sensor samples, counting runs of samples with value 1 or at
        /// least 150. Runs come back in modifyNum, and the longest run length in calibratedWidth.
        /// calibratedHeight holds the final run's length when the data ends inside a run, and 0
        /// otherwise. Samples painted blue are drawn from the bottom of the image up. Optional
        /// grey, red and pink overlays follow, and two text boxes on the form are updated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Bitmap ConvertTobinaryPicture(Bitmap bitmap,string[] bytes,
            ref int modifyNum,ref int calibratedWidth,ref int calibratedHeight,int calibratedLength)
        {
            string info = "";
            // Only the size of the input bitmap is used. Its pixels are not copied, and the new
            // image starts all white.
            Bitmap bitmap2 = new Bitmap(bitmap.Width, bitmap.Height);
            // The last entry of bytes is a trailer read after the loop, not a sample, so
            // byteLength counts only the samples.
            int byteLength = bytes.Length - 1;
            // Each sample gets an equal slice of the height. For example, a 400-pixel image with
            // 201 entries gives 200 samples at 2.0 pixels each.
            float stepLength = ((float)1 * bitmap.Height) / byteLength;
            Graphics g = Graphics.FromImage(bitmap2);
            g.Clear(Color.White);
            modifyNum = 0;
            calibratedWidth = 0;
            calibratedHeight = 0;

            // Needtruncated records whether the most recent sample of the current run was 150 or
            // more, as opposed to 1.
            bool Needtruncated = false;
            //save the mulit locate data
            DataTable multiLocateDatas = new DataTable();
            // Each row added below holds the start index and length of a run whose last sample was
            // 150 or more.
            multiLocateDatas.Columns.Add(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19940));
            multiLocateDatas.Columns.Add(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19964));

            // When the first entry contains the marker, only the text between the first and any
            // second marker is kept. This changes the caller's array.
            if (bytes[0].IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6916)) != -1)
            {
                string[] data = bytes[0].Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6916) }, StringSplitOptions.None);
                bytes[0] = data[1];
            }
            for (int i = 0; i < byteLength; i++)
            {
                // int.Parse throws on an entry that is not a whole number, and nothing here
                // catches it. Values below 0 or above 255 become 0 and so end a run.
                int val = int.Parse(bytes[i]);
                if (val < 0)
                {
                    val = 0;
                }
                if (val > 255)
                {
                    val = 0;
                }
                // Values 0 and 2 to 149 end a run. The value 1 extends a run and is painted blue
                // at once. Values 150 to 255 extend a run without painting.
                if (val == 0 || (val > 1 && val < 150))
                {
                    // A run is counted when it ends. If its last sample was 150 or more, the whole
                    // run is recorded and painted blue.
                    if (calibratedHeight > 0)
                    {
                        if (Needtruncated)
                        {
                            //get the calibrate info
                            modifyNum = modifyNum + 1;
                            // positionTop is the index of the run's first sample. For example,
                            // samples 10 to 14 ended by sample 15 give 15 - 5 = 10.
                            int positionTop = i - calibratedHeight;
                            multiLocateDatas.Rows.Add(positionTop, calibratedHeight);

                            //recovery the clibrated data
                            g.FillRectangle(Brushes.Blue, 0, (byteLength - positionTop - calibratedHeight) * stepLength,
                                bitmap2.Width, calibratedHeight * stepLength);
                            

                        }
                        else
                        {
                            modifyNum = modifyNum + 1;
                        }
                    }
                    calibratedHeight = 0;
                }
                else if (val == 1)
                {
                    // A 1 clears the flag. A run with samples of 150 or more that ends on a 1 is
                    // therefore counted but not recorded, and only its 1 samples are blue.
                    Needtruncated = false;
                    //calibrated to blue
                    calibratedHeight = calibratedHeight + 1;
                    if (calibratedWidth < calibratedHeight)
                    {
                        calibratedWidth = calibratedHeight;
                    }
                    
                    // Sample i is drawn at row byteLength - 1 - i, so sample 0 is at the bottom.
                    // With 200 samples of 2 pixels, sample 0 sits at y = 398 and sample 199 at y =
                    // 0.
                    g.FillRectangle(Brushes.Blue, 0, (byteLength - 1 - i) * stepLength,
                       bitmap2.Width, stepLength);
                }
                else
                {
                    // Samples of 150 or more lengthen the run and the longest-run width, but they
                    // are painted only if the run is later recorded.
                    Needtruncated = true;
                    //this area should be calibrated ,but it is not calibrate
                    calibratedHeight = calibratedHeight + 1;
                    if (calibratedWidth < calibratedHeight)
                    {
                        calibratedWidth = calibratedHeight;
                    }
                }
                // No later sample can close a run that reaches the last sample, so it is closed
                // here. The start index uses i + 1 because the last sample belongs to the run.
                if (i == byteLength - 1)
                {
                    if (val >= 150 || val == 1)
                    {
                        if (Needtruncated)
                        {
                            //get the calibrate info
                            modifyNum = modifyNum + 1;
                            int positionTop = i + 1 - calibratedHeight;
                            multiLocateDatas.Rows.Add(positionTop, calibratedHeight);

                            //recovery the clibrated data
                            g.FillRectangle(Brushes.Blue, 0, (byteLength - positionTop - calibratedHeight) * stepLength,
                                bitmap2.Width, calibratedHeight * stepLength);

                        }
                        else
                        {
                            modifyNum = modifyNum + 1;
                        }
                    }
                }
            }

            // The grey overlay is drawn only when both fields are above 2. Its height is the share
            // gapLength / (labelLength + gapLength) of the image height, measured from the top.
            // Example: values 30 and 10 on a 400-pixel image give 10 * 400 / 40 = 100 pixels. This
            // is integer arithmetic, and the multiplication is done before the division.
            if (this.labelLength > 2 && this.gapLength > 2)
            {
                SolidBrush blueBrush =new SolidBrush(Color.FromArgb(80, 150, 150, 150));
                g.FillRectangle(blueBrush, 0, 0,
                  bitmap2.Width, this.gapLength * bitmap.Height / (this.labelLength + this.gapLength));
                blueBrush.Dispose();
            }

            // The trailer is the entry excluded from the loop. When it holds the marker, the
            // number before the marker, with a second marker text removed, gives the dot position.
            string lastPoint = bytes[bytes.Length - 1];
            if (lastPoint.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6896)) != -1)
            {
                lastPoint = lastPoint.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6896) }, StringSplitOptions.None)[0].Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6890), "");
                int lestInkErrorDots = int.Parse(lastPoint);
                // The red row is the one for sample index lestInkErrorDots - 1. For example, 50
                // with 200 samples of 2 pixels gives y = (200 - 50) * 2 = 300.
                g.FillRectangle(Brushes.Red, 0, (byteLength - lestInkErrorDots) * stepLength,
                   bitmap2.Width, stepLength);
                this.startDotTextBox.Text = lestInkErrorDots.ToString();
                if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
                {
                    info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(19990);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
                {
                    info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20008);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
                {
                    info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20026);
                }
                else
                {
                    info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20046);
                }
                // The label shows the chosen text, then the dot number, then a fixed suffix.
                this.inkErrorLabel.Text = info + lestInkErrorDots.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7204);
            }

            // The pink marker is drawn after the red one, so it covers the red one where they
            // overlap. It also overwrites startDotTextBox whenever calibratedLength is positive.
            if(calibratedLength > 0)
            {
                 g.FillRectangle(Brushes.Pink, 0, (byteLength - calibratedLength) * stepLength,
                   bitmap2.Width, stepLength);
                this.startDotTextBox.Text = calibratedLength.ToString();
            }
            // Only the Graphics object is disposed here. The returned bitmap belongs to the
            // caller.
            g.Dispose();
            return bitmap2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void ImportSettingButtonOnClick(object sender, EventArgs e)
        {
            if (!this.fillsettingUseLabelBitmap())
            {
                return;
            }
            this.DownloadBitmapTobuildinFlash();
        }

        /// <summary>
        /// Builds one settings command from the power numerics, the power mode and the visible
        /// option boxes, and sends it over USB or the network. Returns whether the send reported
        /// success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private bool SendSetCommand()
        {
            // The read and write powers appear twice, each time after a different prefix, joined
            // by the same separator and closed by the same ending text.
            string setCommand = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20092) + this.readPowerNumeric.Value.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) + this.writePowerNumeric.Value.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1004);

            setCommand = setCommand + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20100) + this.readPowerNumeric.Value.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) + this.writePowerNumeric.Value.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1004);

            setCommand = setCommand + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20108) + this.powerModeNumeric.Value.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1004);
            // powerMode is updated here as a side effect, so every caller that sends settings also
            // refreshes it.
            this.powerMode = System.Convert.ToInt32(this.powerModeNumeric.Value);

            // A type entry is added only while the combo box is visible. Indices outside 0 to 2,
            // including -1 for no selection, add nothing.
            if (this.typeComboBox.Visible)
            {
                switch (this.typeComboBox.SelectedIndex)
                {
                    case 0:
                        setCommand += dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20124);
                        break;
                    case 1:
                        setCommand = setCommand + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20146);
                        // For index 1, the check box picks which of two further texts is appended.
                        if (this.settingsCheckBox.Checked)
                        {
                            setCommand += dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20168);
                        }
                        else
                        {
                            setCommand += dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20190);
                        }
                        break;
                    case 2:
                        setCommand += dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20212);
                        break;
                }
            }
            // The extra setting depends on the selected item and on whether offsetDirection is exactly
            // 860000 or 910000; any other value takes the other branch.
            if(this.optionComboBox.Visible && this.optionComboBox.SelectedIndex >-1)
            {
                // The selected item's text must match the fixed text exactly, case included, to
                // take the first branch.
                if(this.optionComboBox.SelectedItem.ToString().Equals(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7152)))
                {
                    if (this.offsetDirection == 860000 || this.offsetDirection == 910000)
                    {
                        setCommand = setCommand + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20234);
                    }
                    else
                    {
                        setCommand = setCommand + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20266);
                    }
                }
                else
                {
                    if (this.offsetDirection == 860000 || this.offsetDirection == 910000)
                    {
                        setCommand = setCommand + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20308);
                    }
                    else
                    {
                        setCommand = setCommand + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20340);
                    }
                }
            }
            bool sendFlag = false;
            // Encoding.Default depends on the platform, so the bytes sent can differ between
            // systems.
            byte[] inputCommand = Encoding.Default.GetBytes(setCommand);
            // USB is preferred. With neither path nor address set, nothing is sent and false is
            // returned.
            if (!string.IsNullOrEmpty(this.usbPath))
            {
                sendFlag = PrinterClass.SendBytestoPrinterNoDriver(this.usbPath, inputCommand, false);
            }
            else if (!string.IsNullOrEmpty(this.netAddress))
            {
                sendFlag = PrinterClass.SendBytestoPrinterByNet(this.netAddress, inputCommand);
            }
            return  sendFlag;
        }

        /// <summary>
        /// The printer is checked and the sensor data loaded before the confirmation appears, and
        /// the settings are written to flash only on Yes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void WriteSettingsButton_Click(object sender, EventArgs e)
        {
            if (!this.fillcalibrationUseLabelBitmap())
            {
                return;
            }

            string info = "";
            if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20382);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20434);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20486);
            }
            else
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20558);
            }
            if (MessageBox.Show(info,
               dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.YesNo,
               MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                this.DownloadBitmapTobuildinFlash();
            }
        }

        /// <summary>
        /// Saves the data text box to a file chosen by the user. Nothing happens while the text box
        /// is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void SaveTextButton_Click(object sender, EventArgs e)
        {
            if (this.dataTextBox.TextLength>0)
            {
                try
                {
                    // The default name and the filter are set again on every click, so an earlier
                    // choice of name is not kept.
                    this.saveFileDialog.FileName = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20952);
                    this.saveFileDialog.Filter = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20980);
                    if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        string fileName = this.saveFileDialog.FileName;
                        if (fileName.Length != 0)
                        {
                            // FileMode.Create replaces any existing file of that name.
                            System.IO.FileStream fileObject = new System.IO.FileStream(fileName,
                                System.IO.FileMode.Create, System.IO.FileAccess.Write);
                            byte[] bWrite = Encoding.Default.GetBytes(this.dataTextBox.Text);
                            fileObject.Write(bWrite, 0, bWrite.Length);
                            fileObject.Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the dialog or the write is shown with the exception's own
                    // message.
                    MessageBox.Show(ex.Message,
                dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(21014), MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                }
            }
            
        }
        /// <summary>
        /// Shows the help text for the current language in an information box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void HelpButton_Click(object sender, EventArgs e)
        {
            string info = "";
            if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(21038);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(21288);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(21538);
            }
            else
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(21888);
            }
            MessageBox.Show(info,
               dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(22562), MessageBoxButtons.OK,
               MessageBoxIcon.Information);
        }

        /// <summary>
        /// Follows the same steps as the import button: status check, settings read if needed, then
        /// the flash write, with no confirmation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void Data_Button_Click(object sender, EventArgs e)
        {
            if (!this.fillsettingUseLabelBitmap())
            {
                return;
            }
            this.DownloadBitmapTobuildinFlash();
        }



    
        /// <summary>
        /// Before a calibration or a settings write: the printer must be ready (GetPrinterStatus
        /// shows its own message) and the label's sensor curve must have been read, which is
        /// done now when it has not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool fillcalibrationUseLabelBitmap()
        {
            if (!this.GetPrinterStatus())
            {
                return false;
            }
            if (this.sensorBitmap == null)
            {
                // The method returns true after this call whatever it leaves in sensorBitmap,
                // because nothing here checks it again.
                this.WriteI2CRegister();
            }
            return true;
        }

        /// <summary>
        /// Before the settings go to flash: the printer must be ready and its RFID settings must
        /// have been read, which is done now when they have not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool fillsettingUseLabelBitmap()
        {
            if (!this.GetPrinterStatus())
            {
                return false;
            }
            if (this.settingLines == null)
            {
                // As with the sensor read, true is returned after this call without checking
                // settingLines again.
                this.InitPrinterInfo();
            }
            return true;
        }

        /// <summary>
        /// Sends the settings shown in the window to the printer, which keeps them in its flash, and
        /// says whether that worked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DownloadBitmapTobuildinFlash()
        {
            // If the send fails, only the not-connected message appears and no success message is
            // shown.
            if (!this.SendSetCommand())
            {
                this.ShowPrinterNotConnected();
                return;
            }
            string info = "";
            if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20656);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20714);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20772);
            }
            else
            {
                info = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20860);
            }
            MessageBox.Show(info, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10574), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

    }
}
