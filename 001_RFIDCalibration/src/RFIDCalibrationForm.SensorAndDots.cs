/*
 * Runs printer-side calibration steps from the form: printing start and stop dot test labels,
 * sending "~S,I2C" commands and reading the replies, turning a sampled sensor trace into two
 * widths in millimetres, and collecting network replies asynchronously. Every printer exchange
 * uses USB when usbPath is non-empty and the network only when netAddress alone is set. User
 * messages are picked by the prefix of CommonClass.LabelSoftLanguage. WriteI2CRegister disables
 * the form's action buttons for the whole exchange and restores them in its finally block.
 * CalculateOffset fills its two ref outputs and never throws. ReceiveCallback appends to the
 * shared receivedBytes list and signals readEvent once it treats a reply as complete.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;
using System.IO.Ports;

namespace RFIDCalibration
{
    public partial class RFIDCalibrationForm : Form
    {
        /// <summary>
        /// 打印起始点
        /// </summary>
        void PrintStartDot()
        {
            // Stops here if GetPrinterStatus rejects the state, before anything is parsed or sent.
            if (!GetPrinterStatus())
            {
                return;
            }

            // Everything from parsing the text box to sending sits inside this try. An empty or
            // non-numeric startDotTextBox makes int.Parse throw, and the exception text is shown
            // in an error box instead of printing.
            try
            {
                int startDot = int.Parse(startDotTextBox.Text);
                string message = "";
                // The language is a prefix test on CommonClass.LabelSoftLanguage, checked in this
                // order. Any value matching none of the three prefixes falls to the last branch,
                // and every message in this file repeats the same chain.
                if (CommonClass.LabelSoftLanguage.StartsWith("System-Simplified"))
                {
                    message = "是否要打印Start dot的测试标签，起始点为：" + startDot.ToString() + "?";
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("System-British"))
                {
                    message = "Whether print Test Start dot " + startDot.ToString() + "?";
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("System-Taiwan"))
                {
                    message = "是否要列印Start dot的測試標籤，起始點為：" + startDot.ToString() + "？";
                }
                else
                {
                    message = "Kleide dauber hat ein Anlockkontrolle？" + startDot.ToString() + "？";
                }

                // Nothing is sent unless the user answers Yes; any other answer leaves the method
                // with no further action.
                if (MessageBox.Show(message, CommonClass.warningCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // The "0000000" format zero-pads startDot to seven digits, so 123 becomes
                    // "0000123", while a number of eight or more digits is written in full. The
                    // rest of the command text is fixed and matches the one in
                    // btnPrintStopDot_Click, so the two stay in step only if they are edited
                    // together.
                    string command = "~S,ECHO,1\r\nM,177,D1," + startDot.ToString("0000000") + "\r\n^01\r\nQ,0\r\nq203\r\nZB\r\nE\r\n";
                    bool sent = false;
                    // The command holds only ASCII characters, so Encoding.Default gives one byte
                    // per character on the usual single-byte and multibyte code pages.
                    byte[] data = System.Text.Encoding.Default.GetBytes(command);
                    // USB takes precedence, and the network path is tried only when usbPath is
                    // null or empty. With neither set, sent stays false and the not-connected
                    // report follows.
                    if (!string.IsNullOrEmpty(usbPath))
                    {
                        sent = PrinterClass.SendBytestoPrinterNoDriver(usbPath, data, false);
                    }
                    else if (!string.IsNullOrEmpty(netAddress))
                    {
                        sent = new ZMNetClass().SendBytestoPrinterByNet(netAddress, data, 5000);
                    }

                    // A failed send is logged and reported through ShowPrinterNotConnected, then
                    // the method returns without the paste prompt.
                    if (!sent)
                    {
                        ShowPrinterNotConnected();
                        return;
                    }
                    if (CommonClass.LabelSoftLanguage.StartsWith("System-Simplified"))
                    {
                        message = "请把打印出来的标签全部贴到RFID秤上!";
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("System-British"))
                    {
                        message = "Print Label Paste to RFID Balance!";
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("System-Taiwan"))
                    {
                        message = "請把列印出來的標籤全部貼到RFID秤上！";
                    }
                    else
                    {
                        message = "Kleide dauber hat ein Anlockkontrolle!";
                    }
                    // This second dialog only informs, and its result is not checked.
                    MessageBox.Show(message, CommonClass.informationCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CommonClass.errorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 点击打印起始点
        /// </summary>
        void btnPrintStartDot_Click(object sender, EventArgs e)
        {
            // The handler only forwards, so the start-dot flow lives in the parameterless
            // PrintStartDot.
            PrintStartDot();
        }

        /// <summary>
        /// 打印停止点
        /// </summary>
        void btnPrintStopDot_Click(object sender, EventArgs e)
        {
            // Follows PrintStartDot step for step but reads stopDotTextBox: same status guard,
            // parse inside the try, confirmation prompt, command layout and transport choice.
            if (!GetPrinterStatus())
            {
                return;
            }

            try
            {
                int stopDot = int.Parse(stopDotTextBox.Text);
                string message = "";
                if (CommonClass.LabelSoftLanguage.StartsWith("System-Simplified"))
                {
                    message = "是否要打印Stop dot的测试标签，停止点为：" + stopDot.ToString() + "?";
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("System-British"))
                {
                    message = "Whether print Test Stop dot " + stopDot.ToString() + "?";
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("System-Taiwan"))
                {
                    message = "是否要列印Stop dot的測試標籤，停止點為：" + stopDot.ToString() + "？";
                }
                else
                {
                    message = "Kleide dauber hat ein Anlockkontrolle？" + stopDot.ToString() + "？";
                }

                if (MessageBox.Show(message, CommonClass.warningCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // Only the number differs from the start-dot command, and it is padded the
                    // same way, so 45 becomes "0000045".
                    string command = "~S,ECHO,1\r\nM,177,D1," + stopDot.ToString("0000000") + "\r\n^01\r\nQ,0\r\nq203\r\nZB\r\nE\r\n";
                    bool sent = false;
                    byte[] data = System.Text.Encoding.Default.GetBytes(command);
                    if (!string.IsNullOrEmpty(usbPath))
                    {
                        sent = PrinterClass.SendBytestoPrinterNoDriver(usbPath, data, false);
                    }
                    else if (!string.IsNullOrEmpty(netAddress))
                    {
                        sent = new ZMNetClass().SendBytestoPrinterByNet(netAddress, data, 5000);
                    }

                    if (!sent)
                    {
                        ShowPrinterNotConnected();
                        return;
                    }
                    if (CommonClass.LabelSoftLanguage.StartsWith("System-Simplified"))
                    {
                        message = "请把打印出来的标签全部贴到RFID秤上!";
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("System-British"))
                    {
                        message = "Print Label Paste to RFID Balance!";
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("System-Taiwan"))
                    {
                        message = "請把列印出來的標籤全部貼到RFID秤上！";
                    }
                    else
                    {
                        message = "Kleide dauber hat ein Anlockkontrolle!";
                    }
                    MessageBox.Show(message, CommonClass.informationCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CommonClass.errorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 设置RFID芯片的突变点，执行I2C指令
        /// </summary>
        void btnSetReg_Click(object sender, EventArgs e)
        {
            // calibrationMode picks which combo box supplies the register index. This must be set
            // before InitPrinterInfo runs, because the guard may depend on it.
            if (calibrationMode == 0)
            {
                // SelectedIndex is -1 when the combo box has no selection, and that value is
                // stored as it is.
                selectedPrinterIndex = printerComboBox.SelectedIndex;
            }
            else
            {
                selectedPrinterIndex = calibrationPrinterComboBox.SelectedIndex;
            }

            // The register write is skipped when InitPrinterInfo returns false.
            if (!InitPrinterInfo())
            {
                return;
            }

            // Reached only after InitPrinterInfo succeeds. selectedPrinterIndex is the only field
            // this handler sets before the write.
            WriteI2CRegister();
        }

        /// <summary>
        /// 更改I2C调整RFID芯片的突变点，执行I2C指令
        /// </summary>
        void comboBoxI2CReg_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same index selection as btnSetReg_Click (refreshButton), so changing the selection
            // writes immediately.
            if (calibrationMode == 0)
            {
                // SelectedIndexChanged also fires for selections changed from code, so each such
                // change runs a full printer exchange through WriteI2CRegister.
                selectedPrinterIndex = printerComboBox.SelectedIndex;
            }
            else
            {
                selectedPrinterIndex = calibrationPrinterComboBox.SelectedIndex;
            }

            if (!InitPrinterInfo())
            {
                return;
            }

            WriteI2CRegister();
        }

        /// <summary>
        /// I2C寄存器写数据
        /// </summary>
        void WriteI2CRegister()
        {
            string message = "";
            // The four action buttons are disabled before any I/O and re-enabled in the finally
            // block. Because of that, the early returns below and any exception still restore
            // them.
            this.refreshButton.Enabled = false;
            this.writeSettingsButton.Enabled = false;
            this.calibrationButton.Enabled = false;
            this.burnButton.Enabled = false;
            try
            {
                string feedback = "";
                // USB is used when usbPath is set; the network is tried only when it is empty.
                // If neither is set, feedback stays empty and the error message is shown.
                if (!string.IsNullOrEmpty(usbPath))
                {
                    feedback = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, "~S,I2C,186,0,0\r\n~S,I2C,186,2,1\r\n", 50000, 5000);
                }
                else if (!string.IsNullOrEmpty(netAddress))
                {
                    feedback = QueryPrinterByNetCallBack(netAddress, "~S,I2C,186,0,0\r\n~S,I2C,186,2,1\r\n", 10000);
                }

                if (!string.IsNullOrEmpty(feedback))
                {
                    exportContent = feedback;
                    // The raw reply is kept in exportContent before ShowSensorCurve processes it.
                    ShowSensorCurve(feedback);
                }
                else
                {
                    if (CommonClass.LabelSoftLanguage.StartsWith("System-Simplified"))
                    {
                        message = "执行打印机指令发生故障，不能读取打印机寄存器的信息，返回";
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("System-British"))
                    {
                        message = "Failed to execute the printer command, unable to read the printer's register information, Return ";
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("System-Taiwan"))
                    {
                        message = "執行列印機指令發生故障，不能讀取列印機暫存器的資訊，返回";
                    }
                    else
                    {
                        message = "Failed to execute the printer command, unable to read the printer's register information, Return ";
                    }

                    // feedback is empty on this branch, so the appended text adds nothing. The
                    // method does not return here and still goes on to the isReading block.
                    MessageBox.Show(message + feedback, CommonClass.errorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // The chip check and the RSSI read happen only when isReading is true. That same
                // flag decides whether dataFlashButton is enabled afterwards.
                if (isReading)
                {
                    // The backscatter check runs only when the module label text ends with "CHIP".
                    // For any other module the code goes straight to the RSSI read.
                    if (rfidModuleTypeLabel.Text.EndsWith("CHIP"))
                    {
                        if (!string.IsNullOrEmpty(usbPath))
                        {
                            // The USB and network forms of this query differ in their text, so a
                            // change to one does not carry over to the other.
                            feedback = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, "~S,I2C,80,11,5\r\n", 256, 3000);
                        }
                        else if (!string.IsNullOrEmpty(netAddress))
                        {
                            feedback = QueryPrinterByNetCallBack(netAddress, "~S,I2C,UH9C104A29,0,11,5\r\n", 5000);
                        }

                        // A reply is used only when it contains SUCCESS. An empty reply, or one
                        // without that word, goes to the error branch, which returns before the
                        // RSSI read.
                        if (!string.IsNullOrEmpty(feedback) && feedback.IndexOf("SUCCESS") != -1)
                        {
                            // RemoveEmptyEntries drops empty pieces, including the one before a
                            // leading SUCCESS, so the indexes depend on the reply's prefix. For
                            // example, "aSUCCESS2SUCCESS3" gives {"a","2","3"}, meaning current 2
                            // and saved 3, a mismatch. "SUCCESS2SUCCESS3" leaves only {"2","3"},
                            // so the comparison is skipped.
                            string[] parts = feedback.Split(new string[] { "SUCCESS" }, StringSplitOptions.RemoveEmptyEntries);
                            // With two parts or fewer no comparison is made, and the RSSI read
                            // still follows.
                            if (parts.Length > 2)
                            {
                                string[] offsetNames = new string[] { "0000000", "0219056", "0323849" };
                                // This method has no catch, so a non-numeric part throws here. The
                                // exception passes through the finally block to the calling event
                                // handler.
                                int currentValue = int.Parse(parts[1]);
                                int savedValue = int.Parse(parts[2]);
                                // A saved value of 0 or less means nothing to compare, so the
                                // check passes. The mismatch message adds the name at index
                                // savedValue-1 for saved values 1 to 3, and the value itself above.
                                if (savedValue > 0 && currentValue != savedValue)
                                {
                                    if (CommonClass.LabelSoftLanguage.StartsWith("System-Simplified"))
                                    {
                                        message = "修改backscatter failed，偏移量改了，没有调整到，请重新校准之后，再使用上位机打印标签测试！";
                                    }
                                    else if (CommonClass.LabelSoftLanguage.StartsWith("System-British"))
                                    {
                                        message = "Modify backscatter failed, the offset is changed, has not been adjusted, please re-calibrate, and then use the PC to print the label test!";
                                    }
                                    else if (CommonClass.LabelSoftLanguage.StartsWith("System-Taiwan"))
                                    {
                                        message = "修改backscatter failed，偏移量改了，沒有調整到，請重新校準之後，再使用上位機列印標籤測試！";
                                    }
                                    else
                                    {
                                        message = "Kleide dauber hat ein Anlockkontrolle!";
                                    }
                                    MessageBox.Show(message + (savedValue <= offsetNames.Length ? offsetNames[savedValue - 1] : savedValue.ToString()), CommonClass.errorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (CommonClass.LabelSoftLanguage.StartsWith("System-Simplified"))
                            {
                                message = "检测Backscatter failed有没有调到，如果没有请重新调整，返回信息：";
                            }
                            else if (CommonClass.LabelSoftLanguage.StartsWith("System-British"))
                            {
                                message = "Check if Backscatter failed is adjusted, if not, please readjust, return information: ";
                            }
                            else if (CommonClass.LabelSoftLanguage.StartsWith("System-Taiwan"))
                            {
                                message = "檢測Backscatter failed有沒有調到，如果沒有請重新調整，返回信息：";
                            }
                            else
                            {
                                message = "Prüfen Sie, ob Backscatter failed ist deaktiviert, wenn nicht, bitte Neujustierung, Rückabdeckung: ";
                            }
                            MessageBox.Show(message + feedback, CommonClass.errorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }

                    // Reached when the module is not a CHIP, or when the backscatter check passed
                    // or was skipped. The earlier error branches have already returned.
                    if (!string.IsNullOrEmpty(usbPath))
                    {
                        feedback = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, "~S,I2C,80,12,6\r\n", 20000, 5000);
                    }
                    else if (!string.IsNullOrEmpty(netAddress))
                    {
                        feedback = QueryPrinterByNetCallBack(netAddress, "~S,I2C,UH9C104A29,1,12,6\r\n", 10000);
                    }

                    // An empty reply here ends the method without any message.
                    if (string.IsNullOrEmpty(feedback))
                    {
                        return;
                    }

                    // A non-empty reply without SUCCESS is also dropped without a message. Only a
                    // SUCCESS reply reaches ShowCalibraRSSI.
                    if (feedback.IndexOf("SUCCESS") != -1)
                    {
                        ShowCalibraRSSI(feedback);
                    }
                }
            }
            finally
            {
                this.refreshButton.Enabled = true;
                this.writeSettingsButton.Enabled = true;
                // dataFlashButton is the only button whose state depends on isReading, and the
                // flag is read again at this point. The other four buttons always come back
                // enabled.
                if (isReading)
                {
                    this.dataFlashButton.Enabled = true;
                }
                else
                {
                    this.dataFlashButton.Enabled = false;
                }
                this.calibrationButton.Enabled = true;
                this.burnButton.Enabled = true;
            }
        }

        /// <summary>
        /// 根据读取到的数值计算两段宽度（毫米）
        /// </summary>
        void CalculateOffset(string[] values, ref float firstLength, ref float secondLength)
        {
            try
            {
                int step = 0;
                // values[0] must parse because it seeds both min and max. If the array is null or
                // empty, or starts with a non-number, the exception lands in the catch and both
                // lengths become 0.
                int minValue = int.Parse(values[0]);
                int maxValue = int.Parse(values[0]);
                for (int i = 1; i < values.Length; i++)
                {
                    // Empty entries are skipped only in this min/max pass. The edge scan below
                    // parses every entry it visits, so an empty entry there also ends in the catch
                    // with 0 and 0.
                    if (!string.IsNullOrEmpty(values[i]))
                    {
                        if (minValue > int.Parse(values[i]))
                        {
                            minValue = int.Parse(values[i]);
                        }
                        if (maxValue < int.Parse(values[i]))
                        {
                            maxValue = int.Parse(values[i]);
                        }
                    }
                }

                // Hysteresis margin: the min-to-max spread divided by 24, rounded to nearest. For
                // example, min 100 and max 340 gives 240/24 = 10, so a sample must pass thresholdValue
                // by more than 10 to count as a crossing. Any spread below 12 rounds to 0.
                step = (int)((1.0f * (maxValue - minValue)) / 24 + 0.5f);
                if (step == 0)
                {
                    // -1 marks a trace too flat to measure. 0 is used for missing edges and parse
                    // failures, so the two cases stay distinct.
                    firstLength = -1;
                    secondLength = -1;
                    return;
                }

                // highState/lowState govern the first pair of events (first and second cross and
                // return). highState2/lowState2 govern the next pair (third and fourth), which can
                // start only after firstReturn. Each cross and return is recorded once, and later
                // matching samples are ignored.
                bool highState = false;
                bool lowState = false;
                bool firstCross = false;
                bool secondCross = false;
                bool firstReturn = false;
                bool secondReturn = false;
                int firstCrossIndex = 0;
                int secondCrossIndex = 0;
                int firstReturnIndex = 0;
                int secondReturnIndex = 0;
                bool highState2 = false;
                bool lowState2 = false;
                bool thirdCross = false;
                bool thirdReturn = false;
                bool fourthCross = false;
                bool fourthReturn = false;
                int thirdCrossIndex = 0;
                int fourthCrossIndex = 0;
                int thirdReturnIndex = 0;
                int fourthReturnIndex = 0;
                // The loop stops one short of the end, so the final sample is never examined and
                // an edge on it is not counted.
                for (int i = 0; i < values.Length - 1; i++)
                {
                    // The first sample only sets the starting side. When signalPolarity is 1, "high"
                    // means above thresholdValue; for any other value the sense is flipped and "high"
                    // means below it.
                    if (i == 0)
                    {
                        if (signalPolarity == 1)
                        {
                            if (int.Parse(values[i]) > thresholdValue)
                            {
                                highState = true;
                                lowState = false;
                            }
                            else
                            {
                                highState = false;
                                lowState = true;
                            }
                        }
                        else
                        {
                            if (int.Parse(values[i]) < thresholdValue)
                            {
                                highState = true;
                                lowState = false;
                            }
                            else
                            {
                                highState = false;
                                lowState = true;
                            }
                        }
                    }
                    else
                    {
                        if (signalPolarity == 1)
                        {
                            // This else-if chain lets each sample trigger at most one transition,
                            // so the branch order decides which event wins. A sample must land
                            // outside thresholdValue ± step, so noise near the threshold does not flip
                            // the state.
                            if (!firstCross && !firstReturn && highState && int.Parse(values[i]) < thresholdValue - step)
                            {
                                // Worked trace with polarity 1, thresholdValue 200, step 10 and
                                // samples 300,300,100,100,300,300,100,100,300,100,100,300,x. It
                                // gives firstCross 2, secondCross 4, firstReturn 5, secondReturn
                                // 6, fourthCross 8, thirdCross 9, fourthReturn 10 and thirdReturn
                                // 11. The secondCross branch comes before the firstReturn branch,
                                // so firstReturn lands one sample after secondCross.
                                highState = false;
                                lowState = true;
                                firstCrossIndex = i;
                                firstCross = true;
                            }
                            else if (!secondCross && !secondReturn && lowState && int.Parse(values[i]) > thresholdValue + step)
                            {
                                highState = true;
                                lowState = false;
                                secondCrossIndex = i;
                                secondCross = true;
                            }
                            else if (firstCross && !firstReturn && int.Parse(values[i]) > thresholdValue + step)
                            {
                                firstReturnIndex = i;
                                firstReturn = true;
                                // firstReturn also arms highState2, which lets the third and
                                // fourth events begin. The secondReturn branch below then sets the
                                // pair to low, so the fourth cross comes before the third.
                                highState2 = true;
                                lowState2 = false;
                            }
                            else if (secondCross && !secondReturn && int.Parse(values[i]) < thresholdValue - step)
                            {
                                secondReturnIndex = i;
                                secondReturn = true;
                                highState2 = false;
                                lowState2 = true;
                            }
                            else if (firstCross && firstReturn && !thirdCross && !thirdReturn && highState2 && int.Parse(values[i]) < thresholdValue - step)
                            {
                                highState2 = false;
                                lowState2 = true;
                                thirdCrossIndex = i;
                                thirdCross = true;
                            }
                            else if (firstCross && firstReturn && !fourthCross && !fourthReturn && lowState2 && int.Parse(values[i]) > thresholdValue + step)
                            {
                                highState2 = true;
                                lowState2 = false;
                                fourthCrossIndex = i;
                                fourthCross = true;
                            }
                            else if (firstCross && firstReturn && thirdCross && !thirdReturn && int.Parse(values[i]) > thresholdValue + step)
                            {
                                thirdReturnIndex = i;
                                thirdReturn = true;
                            }
                            else if (firstCross && firstReturn && fourthCross && !fourthReturn && int.Parse(values[i]) < thresholdValue - step)
                            {
                                fourthReturnIndex = i;
                                fourthReturn = true;
                            }
                        }
                        else
                        {
                            if (!firstCross && !firstReturn && highState && int.Parse(values[i]) > thresholdValue + step)
                            {
                                // Mirrors the polarity-1 chain with every comparison reversed.
                                // Here "high" means below thresholdValue, so a first cross is a
                                // rise above thresholdValue + step.
                                highState = false;
                                lowState = true;
                                firstCrossIndex = i;
                                firstCross = true;
                            }
                            else if (!secondCross && !secondReturn && lowState && int.Parse(values[i]) < thresholdValue - step)
                            {
                                highState = true;
                                lowState = false;
                                secondCrossIndex = i;
                                secondCross = true;
                            }
                            else if (firstCross && !firstReturn && int.Parse(values[i]) < thresholdValue - step)
                            {
                                firstReturnIndex = i;
                                firstReturn = true;
                                highState2 = true;
                                lowState2 = false;
                            }
                            else if (secondCross && !secondReturn && int.Parse(values[i]) > thresholdValue + step)
                            {
                                secondReturnIndex = i;
                                secondReturn = true;
                                highState2 = false;
                                lowState2 = true;
                            }
                            else if (firstCross && firstReturn && !thirdCross && !thirdReturn && highState2 && int.Parse(values[i]) > thresholdValue + step)
                            {
                                highState2 = false;
                                lowState2 = true;
                                thirdCrossIndex = i;
                                thirdCross = true;
                            }
                            else if (firstCross && firstReturn && !fourthCross && !fourthReturn && lowState2 && int.Parse(values[i]) < thresholdValue - step)
                            {
                                highState2 = true;
                                lowState2 = false;
                                fourthCrossIndex = i;
                                fourthCross = true;
                            }
                            else if (firstCross && firstReturn && thirdCross && !thirdReturn && int.Parse(values[i]) < thresholdValue - step)
                            {
                                thirdReturnIndex = i;
                                thirdReturn = true;
                            }
                            else if (firstCross && firstReturn && fourthCross && !fourthReturn && int.Parse(values[i]) > thresholdValue + step)
                            {
                                fourthReturnIndex = i;
                                fourthReturn = true;
                            }
                        }
                    }
                }

                // Widths count samples inclusively. For example, a crossing at 5 and a return at
                // 14 gives 10. Samples are turned into millimetres by dividing by printerDpi/25.4.
                // If printerDpi were 203, that is ≈ 7.99 per mm, so 40 samples ≈ 5.01 mm.
                if (secondReturn && firstReturn && fourthReturn && thirdReturn)
                {
                    // Continuing the trace: second is 6-4+1=3, first 5-2+1=4, fourth 10-8+1=3 and
                    // third 11-9+1=3.
                    int secondWidth = secondReturnIndex - secondCrossIndex + 1;
                    int firstWidth = firstReturnIndex - firstCrossIndex + 1;
                    int fourthWidth = fourthReturnIndex - fourthCrossIndex + 1;
                    int thirdWidth = thirdReturnIndex - thirdCrossIndex + 1;
                    // The second span is dropped when it differs from the fourth by more than 20%
                    // of the fourth. For example, fourth 10 and second 7 gives 0.3, so both
                    // lengths become 0; in the trace, 3 and 3 give 0 and pass.
                    if ((1.0f * Math.Abs(fourthWidth - secondWidth) / fourthWidth) > 0.2f)
                    {
                        secondWidth = 0;
                    }

                    if (secondWidth == 0 || firstWidth == 0)
                    {
                        firstLength = 0;
                        secondLength = 0;
                    }
                    else
                    {
                        // Averages round half up: (3+3)/2 + 0.5 gives 3 and (4+3)/2 + 0.5 gives 4.
                        // firstLength comes from the second and fourth spans, and secondLength
                        // from the first and third.
                        int averageFirst = (int)((secondWidth + fourthWidth) / 2f + 0.5f);
                        int averageSecond = (int)((firstWidth + thirdWidth) / 2f + 0.5f);
                        // Results are rounded to two decimals. With printerDpi 203, 3 samples give
                        // 0.38 and 4 samples give 0.5.
                        firstLength = (float)Math.Round((averageFirst / (printerDpi / 25.4f)), 2);
                        secondLength = (float)Math.Round((averageSecond / (printerDpi / 25.4f)), 2);
                    }
                }
                else if (secondReturn && firstReturn)
                {
                    // When only the first pair completed, the raw spans are used without averaging
                    // or the 20% check. firstLength again comes from the second span.
                    int secondWidth = secondReturnIndex - secondCrossIndex + 1;
                    int firstWidth = firstReturnIndex - firstCrossIndex + 1;
                    firstLength = (float)Math.Round((secondWidth / (printerDpi / 25.4f)), 2);
                    secondLength = (float)Math.Round((firstWidth / (printerDpi / 25.4f)), 2);
                }
                else
                {
                    // Without both of the first two returns there is no measurable pulse, and this
                    // is reported as 0 rather than -1.
                    firstLength = 0;
                    secondLength = 0;
                }
            }
            catch
            {
                // Any exception, including an out-of-range index or a parse failure, yields 0 for
                // both outputs.
                firstLength = 0;
                secondLength = 0;
            }
        }

        /// <summary>
        /// 异步接收条码机网口返回的数据
        /// </summary>
        void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                // AsyncState is the Socket given to BeginReceive. Every receive issued below
                // passes the same socket again so that the chain continues.
                Socket socket = (Socket)ar.AsyncState;
                // Each callback adds this chunk to receivedBytes. The list is never cleared here, so
                // it keeps growing across chained receives until readEvent is set.
                int received = socket.EndReceive(ar);
                if (received > 0)
                {
                    for (int index = 0; index < received; index++)
                    {
                        receivedBytes.Add(receiveBuffer[index]);
                    }

                    //条码机返回结果没有结束，继续获取网口返回信息
                    if (received == receiveBuffer.Length)
                    {
                        // A completely filled buffer is taken to mean more data follows, so the
                        // end-byte test is skipped, another receive starts and readEvent stays
                        // unset.
                        socket.BeginReceive(receiveBuffer, 0, receiveBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), socket);
                        return;
                    }

                    // On a partial buffer only the final byte decides completion. One of the
                    // values 36, 64 or 10 ends the reply, and any other value starts another
                    // receive.
                    if (receiveBuffer[received - 1] == 36 || receiveBuffer[received - 1] == 64 || receiveBuffer[received - 1] == 10)
                    {
                        readEvent.Set();
                        return;
                    }
                    else
                    {
                        socket.BeginReceive(receiveBuffer, 0, receiveBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), socket);
                    }
                }
                else
                {
                    // EndReceive returning zero means the remote side closed the connection, so
                    // the waiter is released with whatever has been collected.
                    readEvent.Set();
                }
            }
            catch (Exception)
            {
                // Any failure, such as a closed or disposed socket, also signals readEvent so a
                // waiting thread is not left blocked. receivedBytes keeps the bytes gathered so
                // far.
                readEvent.Set();
            }
        }

        /// <summary>
        /// 打印机未正常连接，写入日志并提示
        /// </summary>
        void ShowPrinterNotConnected()
        {
            string message = "";
            if (CommonClass.LabelSoftLanguage.StartsWith("System-Simplified"))
            {
                message = "打印机未正常连接！";
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("System-British"))
            {
                message = "The printer is not working properly.!";
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("System-Taiwan"))
            {
                message = "列印機未正常連接！";
            }
            else
            {
                message = "Der Drucker ist nicht die Ausstellung.!";
            }
            // The log entry is written first, with the same language-specific text the dialog then
            // shows.
            CommonClass.saveToRFIDlogFile(message);
            MessageBox.Show(message, CommonClass.errorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        ///  输入Start dot只能是数字
        /// </summary>
        void txtStartDot_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Each of the three KeyPress handlers forwards to CommonClass.TextBoxOnlyInputNum,
            // which decides which keys reach the text box.
            CommonClass.TextBoxOnlyInputNum(sender, e);
        }

        /// <summary>
        ///  输入Stop dot只能是数字
        /// </summary>
        void txtStopDot_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same filter as the start-dot box, applied to the stop-dot entry.
            CommonClass.TextBoxOnlyInputNum(sender, e);
        }

        /// <summary>
        ///  输入只能是数字
        /// </summary>
        void txtNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Shared filter for any other numeric text box wired to this handler.
            CommonClass.TextBoxOnlyInputNum(sender, e);
        }
    }
}
