/*
 * Asks the printer for a numeric status over USB or the network, then turns that number into a
 * yes/no answer for the calibration form. When the answer is no, it tells the user why. With
 * neither usbPath nor netAddress set, it returns false without querying or showing anything. When
 * both are set, the USB route wins. Positive codes, and negative codes other than -103, each raise
 * one modal message box and then return false; zero and -103 return true without any message.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using dTAca9wpnoQ6gAK728;

namespace RFIDCalibration
{
    public partial class RFIDCalibrationForm : Form
    {
        /// <summary>
        /// NoInlining keeps the JIT from folding this method into its callers, so it always runs as
        /// its own stack frame. A true result means the printer reported 0 or -103. A false result
        /// means there was no connection target, or the user has already been shown one message
        /// explaining the status.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetPrinterStatus()
        {
            // This guard makes sure one of the two query branches below always runs, so the -1
            // seed is always overwritten before it is tested.
            if (string.IsNullOrEmpty(usbPath) && string.IsNullOrEmpty(netAddress))
            {
                return false;
            }
            // The -1 seed is only a placeholder. After the guard above, either the USB call or the
            // network call replaces it.
            int status = -1;
            // USB is checked first, so a form with usbPath "X" and netAddress "Y" queries "X" and
            // never contacts "Y". The network branch runs only when usbPath is null or empty.
            if (!string.IsNullOrEmpty(usbPath))
            {
                // This is a static call on the printer class that takes the USB path and returns
                // the same kind of integer code that the network query returns. Both routes feed
                // the same decoding below.
                status = PrinterClass.GetPrinterStatusNoDriver(usbPath);
            }
            else if (!string.IsNullOrEmpty(netAddress))
            {
                // A new network helper is created on every call, so no connection state is kept
                // between status checks.
                var m = new ZMNetClass();
                // The second argument, 5000, is passed straight to the network query as its limit.
                // Its unit is not set here.
                status = m.GetPrinterStatusByNet(netAddress, 5000);
            }
            // Any positive code is treated as a printer condition that blocks work. Whichever
            // branch matches, exactly one message is shown and the method then falls through to
            // return false.
            if (status > 0)
            {
                if (status == 4)
                {
                    // Every message branch checks the language in the same order: CHN, then TW,
                    // then HK, then English. Because StartsWith tests a prefix, a value such as
                    // "CHN-x" also selects the simplified-Chinese text. The Chinese dialogs use
                    // the same caption text; the English ones use "Warning".
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("打印机正在暂停打印工作，\r\n请检查耗材（等）问题！", "提示",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("印表機正在暫停列印工作，\r\n請檢查耗材（等）問題！", "提示",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("印表機正在暫停列印工作，\r\n請檢查耗材（等）問題！", "提示",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("The printer is suspending print, \r\nPlease check the problem of consumables!",
                            "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (status == 96)
                {
                    // Code 96 shows the out-of-paper message, asking the user to check the
                    // printing supplies.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("打印机纸尽，\r\n请检查打印耗材问题！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("印表機紙盡，\r\n請檢查列印耗材問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("印表機紙盡，\r\n請檢查列印耗材問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("The printer is out of paper, \r\nPlease check the printing supplies!", "Warning",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (status == 88)
                {
                    // Code 88 shows the out-of-power message, pointing the user at the printer's
                    // power supply.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("打印机没电，\r\n请检查打印机电源问题！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("印表機沒電，\r\n請檢查印表機電源問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("印表機冇電，\r\n請檢查印表機電源問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("The printer is out of power, \r\nPlease check the printer power problem!",
                            "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (status == 81)
                {
                    // Code 81 reports continuous-paper media with the print head not closed. The
                    // English text is long, so it is wrapped across two source lines, but it is
                    // still one message.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("当前耗材为连续纸，\r\n并且打印头未关闭，请检查耗材问题！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("當前耗材為連續紙，\r\n並且打印頭未關閉，請檢查耗材問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("當前耗材為連續紙，\r\n並且打印頭未關閉，請檢查耗材問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(
                            "The current consumable is continuous paper, \r\nand the printer head is not turned off. Please check the consumable is problem!",
                            "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (status == 82)
                {
                    // Code 82 is the same situation as 81, but for extremely thin paper. Code 83,
                    // next, drops the print-head part and reports only the thin paper.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("当前耗材为极薄纸，\r\n并且打印头未关闭，请检查耗材问题！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("当前耗材为极薄纸，\r\n並且打印頭未關閉，請檢查耗材問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("當前耗材為極薄紙，\r\n並且打印頭未關閉，請檢查耗材問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("The current consumable is the extremely thin paper, \r\nand the printer head is not turned off. Please check the consumable is problem!",
                            "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (status == 83)
                {
                    // Code 83 gives the thin-paper message without the print-head clause.
                    // Otherwise it has the same layout and icon as 82.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("当前耗材为极薄纸，\r\n请检查耗材问题！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("当前耗材为极薄纸，\r\n請檢查耗材問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("當前耗材為極薄紙，\r\n請檢查耗材問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("The current consumable is the extremely thin paper, \r\nPlease check the consumable is problem!",
                            "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (status == 86)
                {
                    // Code 86 shows the message that the upper cover is not closed.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("上盖未关闭，\r\n请检查是否盖好打印机上盖！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("上蓋未關閉，\r\n請檢查是否蓋好印表機上蓋！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("上蓋未關閉，\r\n請檢查是否蓋好印表機上蓋！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(
                            "The upper cover is not closed, \r\nPlease check if the printer cover is closed!",
                            "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (status == 89)
                {
                    // Code 89 reports that a print job is in progress and asks the user to retry
                    // later. It still returns false, so the caller must not go on this time.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("正在打印中，\r\n请稍后再试！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("正在列印中，\r\n請稍後再試！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("正在列印中，\r\n請稍後再試！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("In the middle of printing, \r\nPlease try again later!",
                            "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (status == 90)
                {
                    // Code 90 shows the message for an internal printer error.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("打印机内部错误，\r\n请检查打印机是否有问题！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("打印機內部錯誤，\r\n請檢查印表機是否有問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("打印機內部錯誤，\r\n請檢查印表機是否有問題！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("Internal printer error, \r\nPlease check if the printer has a problem!",
                            "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (status == 91 || status == 92)
                {
                    // Codes 91 and 92 share one message about a failure in the previous print. For
                    // example, status 92 shows the same text as 91 and then returns false.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("上次打印发生故障，\r\n请检查打印机、或重新打印标签！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("上次列印發生故障，\r\n請檢查印表機、或重新列印標籤！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("上次列印發生故障，\r\n請檢查印表機、或重新列印標籤！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("Last print failed, \r\nPlease check the printer or reprint the label!",
                            "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (status == 99 || status == 120)
                {
                    // Codes 99 and 120 use the Information icon instead of Error, because the
                    // printer is busy reading. Even so, the method still returns false once the
                    // dialog closes.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("正在读取中，\r\n请稍后再试！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("正在讀取中，\r\n請稍後再試！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("正在讀取中，\r\n請稍後再試！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("Being read, \r\nPlease try again later!", "Warning", MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // Any positive code not handled above gets a generic abnormal-status text with
                    // the raw number appended and no separator. For example, status 7 in English
                    // shows "Abnormal printer status!7".
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("打印机状态异常！" + status, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("印表機狀態異常！" + status, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("印表機狀態異常！" + status, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("Abnormal printer status!" + status, "Warning", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
                // This one return serves every positive branch, so adding a new code only needs a
                // new else-if above it with its message.
                return false;
            }
            // Negative codes come from failed checks. Only -103 is let through; every other
            // negative value is reported and rejected.
            if (status < 0)
            {
                // -103 is accepted as success without any dialog, exactly like a zero status.
                if (status == -103)
                {
                    // This is one of only two paths that return true, the other being status 0 at
                    // the end of the method.
                    return true;
                }
                else if (status == -202)
                {
                    // The text names netAddress even when the query went through
                    // usbPath. On that route the address shown may be empty.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("不能检测打印机状态,请检查打印机名称: " + netAddress, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("不能檢測印表機狀態,請檢查印表機名稱: " + netAddress, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("不能檢測印表機狀態,請檢查印表機名稱: " + netAddress, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("Cannot detect printer status, please check printer name: " + netAddress, "Warning",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // Any other negative code is shown with its number appended. For example, -5
                    // in English gives "Check printer failed -5", because the English text ends
                    // with a space and the Chinese texts do not.
                    if (CommonClass.LabelSoftLanguage.StartsWith("CHN"))
                    {
                        MessageBox.Show("检查打印机失败" + status, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("TW"))
                    {
                        MessageBox.Show("检查印表機失敗" + status, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("HK"))
                    {
                        MessageBox.Show("檢查印表機失敗" + status, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("Check printer failed " + status, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // Both the -202 message and the generic negative message arrive here, so each
                // rejected negative code produces exactly one dialog before the method returns.
                return false;
            }

            // Only status 0 reaches this line, because positive and negative values have both
            // returned earlier.
            return true;
        }
    }
}
