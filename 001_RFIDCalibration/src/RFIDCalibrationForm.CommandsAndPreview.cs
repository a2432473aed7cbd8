/*
 * Handles the form's printer commands and calibration image: it sends a calibration command, a
 * two-step test sequence, typed text or a chosen file to the printer, and it previews, exports and
 * saves the calibration data. Each send path first calls GetPrinterStatus. It then writes bytes
 * over USB when usbPath is set, otherwise over the network when netAddress is set, and calls
 * ShowPrinterNotConnected when the send reports failure. Dialog and status text is chosen by the
 * prefix of CommonClass.LabelSoftLanguage, mostly with simplified Chinese, traditional Chinese and
 * Japanese branches and a fallback. The preview handlers split dataTextBox at commas and redraw
 * previewPictureBox through ConvertTobinaryPicture, disposing the image they replace.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

using System.Drawing.Printing;

namespace RFIDCalibration
{
    public partial class RFIDCalibrationForm : Form
    {
        /// <summary>
        /// 保存标定数据到打印机设备上的指令,二进制命令模式
        /// </summary>
        private void PrintCalibrationSettings(object sender, EventArgs e)
        {
            // Nothing is asked or sent unless GetPrinterStatus reports the printer as usable.
            if (!this.GetPrinterStatus())
            {
                return;
            }
            string msg = "";

            // The prefix of the language setting picks the confirmation text: simplified Chinese,
            // traditional Chinese, Japanese, or the fallback for any other value.
            if (CommonClass.LabelSoftLanguage.StartsWith("简体")) 
            {
                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(22588);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("繁体"))
            {
                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(22638);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("日本"))
            {
                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(22688);
            }
            else
            {
                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(22746);
            }

            // The command is only built and sent if the user answers Yes; No ends the handler with
            // no effect.
            DialogResult mr = MessageBox.Show(msg, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (mr == DialogResult.Yes)
            {
                // calibrationlevel holds the mode box's index, so index 0, or -1 when nothing is
                // selected, is rejected and focus returns to the box before anything is sent.
                int calibrationlevel = modeComboBox.SelectedIndex;
                if (calibrationlevel < 1)
                {
                    if (CommonClass.LabelSoftLanguage.StartsWith("简体")) 
                    {
                        msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(22842);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("繁体"))
                    {
                        msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(22870);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("日本"))
                    {
                        msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(22898);
                    }
                    else
                    {
                        msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(22950);
                    }
                    MessageBox.Show(msg, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(9170), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    modeComboBox.Focus();
                    return;
                }
                // The command is "[KDAX," followed by the mode index, the speed index and the
                // calibration level, ending in CR LF. For example, mode index 2, speed index 1
                // and level 12 give "[KDAX,2,1,12\r\n".
                string sendstr = String.Concat("[KDAX,", modeComboBox.SelectedIndex.ToString(), ",", speedComboBox.SelectedIndex.ToString(), ",", sensorGain.ToString(), "\r\n");
                bool issend = false;
                // The command is plain ASCII, so Encoding.Default yields one byte per character
                // here.
                byte[] startcmdbyte = Encoding.Default.GetBytes(sendstr);
                // USB takes precedence when both targets are set; when neither is set, issend
                // stays false and the user is told the printer is not connected.
                if (!String.IsNullOrEmpty(usbPath))//如果连接USB
                {
                    issend = PrinterClass.SendBytestoPrinterNoDriver(usbPath, startcmdbyte, false);
                }
                else if (!String.IsNullOrEmpty(netAddress))
                {
                    issend = PrinterClass.SendBytestoPrinterByNet(netAddress, startcmdbyte);
                }
                if (!issend)//如果发送数据失败
                {
                    ShowPrinterNotConnected();
                    return;
                }

                // The language-specific success message is shown only after the bytes were
                // accepted by the send call.
                if (CommonClass.LabelSoftLanguage.StartsWith("简体"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20656);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("繁体"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20714);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("日本"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20772);
                }
                else
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(20860);
                }

                MessageBox.Show(msg, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10574), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 在打印机设备上打印标定图
        /// </summary>
        private void PrintTestPage(object sender, EventArgs e)
        {

            // The same printer-status gate as the calibration command applies before any dialog.
            if (!this.GetPrinterStatus())
            {
                return;
            }
            string msg = "";


            // For the three named languages the confirmation embeds the selected printer's name,
            // taken from usbPrinters for USB and from driverPrinters for network. This relies on
            // printerComboBox.SelectedIndex being a valid index into that list. If neither target
            // is set, msg stays empty.
            if (CommonClass.LabelSoftLanguage.StartsWith("简体"))
            {
                if (!String.IsNullOrEmpty(usbPath))//如果连接USB
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23072) + usbPrinters[printerComboBox.SelectedIndex].printername + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23094);
                }
                else if (!String.IsNullOrEmpty(netAddress))//如果是连接网络
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23072) + driverPrinters[printerComboBox.SelectedIndex].printername + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23094);
                }
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("繁体"))
            {
                if (!String.IsNullOrEmpty(usbPath))//如果连接USB
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23174) + usbPrinters[printerComboBox.SelectedIndex].printername + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23196);
                }
                else if (!String.IsNullOrEmpty(netAddress))//如果是连接网络
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23174) + driverPrinters[printerComboBox.SelectedIndex].printername + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23196);
                }
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("日本"))
            {
                if (!String.IsNullOrEmpty(usbPath))//如果连接USB
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23276) + usbPrinters[printerComboBox.SelectedIndex].printername + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23306);
                }
                else if (!String.IsNullOrEmpty(netAddress))//如果是连接网络
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23276) + driverPrinters[printerComboBox.SelectedIndex].printername + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23306);
                }
            }
            else
            {
                // The fallback message carries no printer name.
                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23390);
            }
            DialogResult mr = MessageBox.Show(msg, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (mr == DialogResult.Yes)
            {
                // The first of two fixed byte commands; it is sent as-is with no encoding step.
                byte[] sendbytes = new byte[]{
                        0x23,0x55,0x4D,0x3E,0x49,0x46,0x0D,0x0A};

                bool issend = false;
                if (!String.IsNullOrEmpty(usbPath))//如果连接USB
                {
                    issend = PrinterClass.SendBytestoPrinterNoDriver(usbPath, sendbytes, false);
                }
                else if (!String.IsNullOrEmpty(netAddress))
                {
                    issend = PrinterClass.SendBytestoPrinterByNet(netAddress, sendbytes);
                }
                if (!issend)//如果发送数据失败
                {
                    ShowPrinterNotConnected();
                    return;
                }


                if (CommonClass.LabelSoftLanguage.StartsWith("简体"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23656);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("繁体"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23720);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("日本"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23784);
                }
                else
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(23880);
                }
                // After the first command succeeds, an information box is shown, and then a second
                // Yes/No question decides whether the second command follows.
                MessageBox.Show(msg, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(22562), MessageBoxButtons.OK, MessageBoxIcon.Information);



                if (CommonClass.LabelSoftLanguage.StartsWith("简体"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24116);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("繁体"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24142);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("日本"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24168);
                }
                else
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24200);
                }
                // Yes sends the second command and returns after its own message; No falls through
                // to the warning message at the end of the method.
                DialogResult mr1 = MessageBox.Show(msg, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (mr1 == DialogResult.Yes)
                {
                    // A fixed four-byte command, sent over the same USB-then-network route as the
                    // first.
                    byte[] printbytes = new byte[]{
                        0x5E,0x40,0x0D,0x0A};
                    issend = false;
                    if (!String.IsNullOrEmpty(usbPath))//如果连接USB
                    {
                        issend = PrinterClass.SendBytestoPrinterNoDriver(usbPath, printbytes, false);
                    }
                    else if (!String.IsNullOrEmpty(netAddress))
                    {
                        issend = PrinterClass.SendBytestoPrinterByNet(netAddress, printbytes);
                    }
                    if (!issend)//如果发送数据失败
                    {
                        ShowPrinterNotConnected();
                        return;
                    }

                    if (CommonClass.LabelSoftLanguage.StartsWith("简体"))
                    {
                        msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24266);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("繁体"))
                    {
                        msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24304);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("日本"))
                    {
                        msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24342);
                    }
                    else
                    {
                        msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24408);
                    }
                    MessageBox.Show(msg, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(22562), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // This return keeps the warning text below from also being shown after a
                    // successful second send.
                    return;
                }

                // Reached only when the user declines the second command; the first command has
                // already been sent at this point.
                if (CommonClass.LabelSoftLanguage.StartsWith("简体"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24528);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("繁体"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24606);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("日本"))
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24684);
                }
                else
                {
                    msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(24804);
                }
                MessageBox.Show(msg, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// This handler has no body, so any event wired to it does nothing.
        /// </summary>
        private void IgnoreClick(object sender, EventArgs e)
        {

        }

        private void SendTextToPrinter(object sender, EventArgs e)
        {
            if (!this.GetPrinterStatus())
            {
                return;
            }
            string msg = "";
            // The text box content is sent as typed, apart from line-ending normalisation; an
            // empty box is refused with a warning and focus goes back to the box.
            string sendstr = commandTextBox.Text;
            if (sendstr.Length == 0)
            {
                commandTextBox.Focus();
                // Only simplified Chinese gets its own text here; every other language setting
                // gets the other message.
                MessageBox.Show(CommonClass.LabelSoftLanguage.StartsWith("简体") ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25116) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25066), dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Folding CR LF to LF first and then expanding every LF to CR LF turns both ending
            // styles into CR LF without doubling the CR. For example, "A\r\nB\nC" becomes
            // "A\nB\nC" and then "A\r\nB\r\nC". A lone CR is left unchanged.
            sendstr = sendstr.Replace("\r\n", "\n");

            sendstr = sendstr.Replace("\n", "\r\n");

            // A final CR LF is added so the last line is terminated too; the example above ends as
            // "A\r\nB\r\nC\r\n".
            if (!sendstr.EndsWith("\r\n"))
            {
                sendstr += "\r\n";
            }
            bool issend = false;
            // The text is encoded as GB2312, unlike the calibration command, so Chinese characters
            // in the typed commands are sent as double-byte codes.
            byte[] zplstringbyte = Encoding.GetEncoding("gb2312").GetBytes(sendstr);
            if (!String.IsNullOrEmpty(usbPath))//如果连接USB
            {
                issend = PrinterClass.SendBytestoPrinterNoDriver(usbPath, zplstringbyte, false);
            }
            else if (!String.IsNullOrEmpty(netAddress))
            {
                issend = PrinterClass.SendBytestoPrinterByNet(netAddress, zplstringbyte);
            }
            if (!issend)//如果发送数据失败
            {
                ShowPrinterNotConnected();
                return;
            }

            if (CommonClass.LabelSoftLanguage.StartsWith("简体"))
            {
                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25154);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("繁体"))
            {
                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25230);
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("日本"))
            {
                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25306);
            }
            else
            {
                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25412);
            }
            // Success is reported in the status label instead of a message box, so sending again
            // needs no dialog to be dismissed.
            statusLabel.Text = msg;
        }

        private void LoadAndSendFile(object sender, EventArgs e)
        {
            if (!this.GetPrinterStatus())
            {
                return;
            }
            // The file name and filter for the open dialog come from numbered strings returned by
            // JpFhAV4OD2.
            openFileDialog.FileName = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25654);
            openFileDialog.Filter = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25664);
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string filename = openFileDialog.FileName;
                // An empty file name is skipped silently.
                if (filename.Length != 0)
                {
                    try
                    {
                        byte[] filebytes;
                        // The whole file is read into memory in one call, and the stream is closed
                        // before any dialog or network work starts.
                        using (FileStream fs = new FileStream(filename, FileMode.Open))
                        {
                            filebytes = new byte[fs.Length];
                            fs.Read(filebytes, 0, (int)fs.Length);
                        }
                        if (filebytes != null && filebytes.Length != 0)
                        {
                            // Files over 2048 bytes need an extra Yes before they are sent. For
                            // example, a 5000-byte file shows a question that includes 5000, and
                            // any answer other than Yes ends the handler without sending.
                            if (filebytes.Length > 2048)
                            {
                                // The default question is replaced for simplified and traditional
                                // Chinese; other language settings, Japanese included, keep this
                                // version.
                                string question = String.Concat(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25682), filebytes.Length, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25762));
                                if (CommonClass.LabelSoftLanguage.StartsWith("简体"))
                                {
                                    question = String.Concat(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25964), filebytes.Length, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(25986));
                                }
                                else if (CommonClass.LabelSoftLanguage.StartsWith("繁体"))
                                {
                                    question = String.Concat(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26044), filebytes.Length, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26066));
                                }
                                DialogResult mr = MessageBox.Show(question, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                                if (mr != DialogResult.Yes)
                                {
                                    return;
                                }
                            }
                            string msg = "";
                            bool issend = false;
                            if (!String.IsNullOrEmpty(usbPath))//如果连接USB
                            {
                                issend = PrinterClass.SendBytestoPrinterNoDriver(usbPath, filebytes, false);
                            }
                            else if (!String.IsNullOrEmpty(netAddress))
                            {
                                // The network path for files goes through a new ZMNetClass
                                // instance with 5000 as its third argument, rather than the
                                // PrinterClass call used by the other handlers.
                                issend = new ZMNetClass().SendBytestoPrinterByNet(netAddress, filebytes, 5000);
                            }
                            if (!issend)//如果发送数据失败
                            {
                                ShowPrinterNotConnected();
                                return;
                            }

                            // An empty file passes the length check as false, so nothing is sent
                            // and no status text is set.
                            if (CommonClass.LabelSoftLanguage.StartsWith("简体"))
                            {
                                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26126);
                            }
                            else if (CommonClass.LabelSoftLanguage.StartsWith("繁体"))
                            {
                                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26210);
                            }
                            else if (CommonClass.LabelSoftLanguage.StartsWith("日本"))
                            {
                                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26294);
                            }
                            else
                            {
                                msg = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26452);
                            }
                            statusLabel.Text = msg;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures from opening, reading or sending the file are caught here and
                        // their message is shown in an error box.
                        MessageBox.Show(ex.Message, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(9170), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        #region 放大图片
        private void ShowCalibrationPreview(object sender, EventArgs e)
        {
            // With no sensor bitmap yet, the click does nothing.
            if (sensorBitmap != null)
            {
                // The second form receives the bitmap, the sensor gain and whichever printer
                // target is set, with USB preferred, so it can talk to the same printer.
                RFIDCalibrationForm2 form2 = new RFIDCalibrationForm2();
                form2.calibrationImage = sensorBitmap;
                form2.calibrationlevel = this.sensorGain;
                if (!string.IsNullOrEmpty(usbPath))
                {
                    form2.printerdevpath = usbPath;
                }
                else if (!string.IsNullOrEmpty(netAddress))
                {
                    form2.printerip = netAddress;
                }
                Rectangle ff = Screen.GetWorkingArea(this);
                // Each side is the smaller of the bitmap size and the screen's working area. For
                // example, a 1600x900 bitmap on a 1920x1040 working area gives a 1600x900 window,
                // and a 2400x1200 bitmap gives 1920x1040.
                form2.Width = ff.Width > sensorBitmap.Width ? sensorBitmap.Width : ff.Width;
                form2.Height = ff.Height > sensorBitmap.Height ? sensorBitmap.Height : ff.Height;
                // Show is non-modal, so this form stays usable while the preview is open.
                form2.Show();
            }
        }
        #endregion

        #region 导出标定模板
        private void SaveTextToFile(object sender, EventArgs e)
        {
            // Export is offered only when exportContent holds text; otherwise the click does
            // nothing.
            if (!string.IsNullOrEmpty(exportContent))
            {
                try
                {
                    saveFileDialog.FileName = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26728);
                    saveFileDialog.Filter = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26770);
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        string filename = saveFileDialog.FileName;
                        if (filename.Length > 0)
                        {
                            // FileMode.Create replaces any existing file of that name, and the
                            // content is written with Encoding.Default.
                            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                            byte[] zplstringbyte = Encoding.Default.GetBytes(exportContent);
                            fs.Write(zplstringbyte, 0, zplstringbyte.Length);
                            fs.Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the dialog or the file write are shown in an error box instead
                    // of propagating out of the handler.
                    MessageBox.Show(ex.Message, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(21014), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        #region 保存标定图片
        private void SaveCalibrationImage(object sender, EventArgs e)
        {
            // The save dialog appears only once a sensor bitmap exists.
            if (sensorBitmap != null)
            {
                saveFileDialog.Title = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26818);
                saveFileDialog.FileName = "CalibrationLable";
                saveFileDialog.Filter = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26874);
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string filename = saveFileDialog.FileName;

                    // 100 is the quality value handed to the encoder below.
                    int imgQuality = 100;

                    //设置解码器

                    ImageCodecInfo[] information = ImageCodecInfo.GetImageEncoders();

                    ImageCodecInfo jpegInformation = null;
                    // The loop does not stop at the first match, so the last encoder whose
                    // MimeType equals the looked-up string is the one used.
                    foreach (var item in information)
                    {
                        if (item.MimeType == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26914))
                        {
                            jpegInformation = item;
                        }
                    }
                    //Image类的Save()方法，可以传入imageCodecInfo和EncoderParamether对象作为参数以实现对输出图片的控制

                    EncoderParameters encoderParameters = new EncoderParameters();

                    // A new EncoderParameters holds one slot, so the quality setting is its only
                    // parameter.
                    encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, imgQuality);
                    sensorBitmap.Save(filename, jpegInformation, encoderParameters);
                }
            }
        }
        #endregion

        #region 显示16进制数据
        private void PreviewLineFromMouse(object sender, MouseEventArgs e)
        {
            // Clicks on the chart are ignored while displayScale is below 2.31, so marking a row
            // only works at larger display scales.
            if (displayScale < 2.31f)
            {
                return;
            }
            if (dataTextBox.TextLength == 0)
            {
                return;
            }
            //将每一行数据转换为整数
            string[] zplRowstr = dataTextBox.Text.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            // seq is the last index of the comma-separated values; empty entries were removed by
            // the split, so stray commas add no rows.
            int seq = zplRowstr.Length - 1;
            int tempH = 0; int tempW = 0; int tempnum = 0;
            // The click height maps to a row index counted from the bottom: with 101 values (seq
            // 100) in a 200-pixel-high box, a click at Y=50 gives 100 - 25 = 75, and a click at
            // the top gives 100.
            int zplRowstri = seq - (int)(1.0f * seq * e.Y / previewPictureBox.Height);

            Bitmap tempbmp = new Bitmap(previewPictureBox.Width, previewPictureBox.Height);
            // A new blank bitmap the size of the picture box is made on every click. The three
            // ref counters start at zero each time. It and the chart it replaces are released.
            Image previous = previewPictureBox.Image;
            previewPictureBox.Image = this.ConvertTobinaryPicture(tempbmp, zplRowstr, ref tempH, ref tempW, ref tempnum, zplRowstri);
            tempbmp.Dispose();
            if (previous != null)
            {
                previous.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Uses the same 2.31 scale threshold as the click handler, so rows are marked and cleared
        /// under the same condition.
        /// </summary>
        private void ClearPreviewOnMouse(object sender, MouseEventArgs e)
        {
            if (displayScale < 2.31f)
            {
                return;
            }
            // Redrawing through DrawPicture rebuilds the chart from the data box with row argument
            // 0.
            this.DrawPicture();
        }

    
        /// <summary>
        /// Redraws the RSSI chart from the data box without the row that a click marked.
        /// </summary>
        private void DrawPicture()
        {
            // An empty data box leaves the current image in place.
            if (dataTextBox.TextLength == 0)
            {
                return;
            }
            string[] zplRowstr = dataTextBox.Text.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            int tempH = 0; int tempW = 0; int tempnum = 0;
            Image previous = previewPictureBox.Image;
            // The blank bitmap is disposed by the using block once ConvertTobinaryPicture has
            // returned, and the previous picture box image is released after the new one is set.
            using (Bitmap tempbmp = new Bitmap(previewPictureBox.Width, previewPictureBox.Height))
            {
                previewPictureBox.Image = this.ConvertTobinaryPicture(tempbmp, zplRowstr, ref tempH, ref tempW, ref tempnum, 0);
            }
            if (previous != null)
            {
                previous.Dispose();
            }
        }

    }
}
