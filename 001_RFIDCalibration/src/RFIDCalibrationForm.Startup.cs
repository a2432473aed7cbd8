/*
 * Sets up the RFID calibration window and sends a calibration script to a printer. The constructor
 * seeds connection and tag defaults. The Load handler then clamps the window to the screen and
 * picks a writable data folder by writing a probe file. It creates the working folders, reads or
 * creates a language setting, and applies localized resources. Once printer information
 * initializes, it writes a register setup. The Next button checks three numeric fields, builds a
 * text command script, and sends it over USB or network. Paths and language live in static
 * CommonClass state that later steps read, so the order of steps in Load matters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Threading;

namespace RFIDCalibration
{
    public partial class RFIDCalibrationForm : System.Windows.Forms.Form
    {

        /*获取和解析*/
        #region "shared"
        public static void SetLang(string lang, System.Windows.Forms.Form form, System.Type formType)
        {
            // The UI culture is set first because ComponentResourceManager looks up resources for
            // the current UI culture when ApplyResources runs.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);
            if (form != null)
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(formType);
                // "$this" is the resource key for the form's own properties; child controls are
                // keyed by their Name in the recursive helper.
                resources.ApplyResources(form, "$this");
                ApplyResourceToControl(form, resources);
            }
        }
        /// <summary>
        /// Walks the control tree depth-first, applying resources keyed by each control's Name, so
        /// nested controls inside panels or group boxes are relocalized too.
        /// </summary>
        private static void ApplyResourceToControl(Control ctl, System.ComponentModel.ComponentResourceManager resources)
        {
            foreach (System.Windows.Forms.Control subCtl in ctl.Controls)
            {
                resources.ApplyResources(subCtl, subCtl.Name);
                ApplyResourceToControl(subCtl, resources);
            }
        }
        #endregion


        #region "Constructor"
        /// <summary>
        /// Defaults are assigned before InitializeComponent, so they are already in place when the
        /// designer builds the controls.
        /// </summary>
        public RFIDCalibrationForm()
        {
            sensorGain = 12;//界面右边折叠的初始值
            thresholdValue = -1;
            driverPrinters = new List<CommonClass.PrinterDriverINFO>();//获取已经安装的驱动
            printerDpi = 203;
            usbPath = "";
            selectedPrinterIndex = -1;
            netAddress = "";
            netPort = 9100;
            callBackAddress = "";
            callBackPort = 9210;
            lastChipName = "";
            isReading = true;
            // Created unsignaled, so any wait on it blocks until something calls Set.
            readEvent = new ManualResetEvent(false);
            receivedBytes = new List<byte>();
            // Fixed 1024-byte receive buffer; receivedBytes above is the growable list that
            // received data can be accumulated into.
            receiveBuffer = new byte[1024];
            readPower = 22;//标签宽度mm
            writePower = 22;//标签长度mm
            powerMode = 1;//第一个标签格式
            offsetDirection = 9;//第9个标签模板
            tagDistanceMm = 12;//标签长:12mm
            InitializeComponent();
        }
        #endregion

        #region "mine"
        private void RFIDCalibrationForm_Load(object sender, System.EventArgs e)
        {
            // The working area excludes the taskbar; the form is shrunk only when it is larger,
            // never enlarged.
            int maxWidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            int maxHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
            if (this.Width > maxWidth)
            {
                this.Width = maxWidth;
            }
            if (this.Height > maxHeight)
            {
                this.Height = maxHeight;
            }


            // init parameter default value
            //
            CommonClass.currentDirectory = System.Windows.Forms.Application.ExecutablePath.Substring(0, System.Windows.Forms.Application.ExecutablePath.LastIndexOf(@"\") + 1);
            #region "读写权限"
            //给这两个可读可写权限
            try
            {

                // Probe for write access: if writing a file under the machine-wide application
                // data folder succeeds, this path is kept as ProgramDataPath.
                CommonClass.ProgramDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                CommonClass.saveToDebugFile("读写权限010");
                byte[] Bytesdata = CommonClass.softwareEncoding.GetBytes("sEaoN5JDOyilLrtWwzX0dVmbkgUQq4v38GxchjpHRBqu2tKZC69AvIfPTF1z75b");

                // FileMode.Create overwrites any earlier probe file, so repeated starts do not
                // fail on an existing file.
                using (System.IO.FileStream fsWrite = new System.IO.FileStream(CommonClass.ProgramDataPath + @"\1.txt", System.IO.FileMode.Create))
                {
                    fsWrite.Write(Bytesdata, 0, Bytesdata.Length);

                }
                CommonClass.saveToDebugFile("读写权限011");
            }
            catch
            {
                CommonClass.saveToDebugFile("CommonClass.ProgramDataPath弹框01");
                //首先，记录ProgramData失败记录
                //如果ProgramData失败了，就存到Applicationdata里面
                try
                {
                    // Fallback to the per-user roaming application data folder, probed with the
                    // same write; success leaves ProgramDataPath pointing here.
                    CommonClass.ProgramDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                    CommonClass.saveToDebugFile("读写权限012");
                    byte[] Bytesdata = CommonClass.softwareEncoding.GetBytes("sEaoN5JDOyilLrtWwzX0dVmbkgUQq4v38GxchjpHRBqu2tKZC69AvIfPTF1z75b");

                    using (System.IO.FileStream fsWrite = new System.IO.FileStream(CommonClass.ProgramDataPath + @"\1.txt", System.IO.FileMode.Create))
                    {
                        fsWrite.Write(Bytesdata, 0, Bytesdata.Length);

                    }
                    CommonClass.saveToDebugFile("CommonClass.ProgramDataPath报错");
                }
                catch
                {
                    CommonClass.saveToDebugFile("CommonClass.ProgramDataPath弹框02");
                    //最后提示报错，之后用前缀当成语言选择显示
                    string theTip = "";
                    // Both probes failed; the message language follows the prefix of whatever
                    // LabelSoftLanguage holds at this point, because the setting is read from the
                    // config file only later in Load.
                    if (CommonClass.LabelSoftLanguage.StartsWith("zh"))
                    {
                        theTip = "检测到没有系统权限，可能导致程序无法正常使用。请直接退出程序（读取不到配置文件）";

                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("en"))
                    {
                        theTip = "No system permission was detected, which may cause the program to not work properly. Please exit the program directly (unable to read the configuration file)";
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith("tw"))
                    {
                        theTip = "檢測到沒有系統權限，可能會導致程序無法正常使用。請直接退出程序（無法讀取配置文件）";
                    }
                    else
                    {
                        theTip = "No system permission was detected, which may cause the program to not work properly. Please exit the program directly (unable to read the configuration file)";
                    }
                    // Detects a desktop install by matching either the English or the Chinese
                    // desktop folder name in the executable path, and appends a relocation hint.
                    if (CommonClass.currentDirectory.IndexOf(@"\Desktop\") != -1 ||
                        CommonClass.currentDirectory.IndexOf(@"\桌面\") != -1)
                    {
                        if (CommonClass.LabelSoftLanguage.StartsWith("zh"))
                        {
                            theTip += "\r\n检测到程序被放置在桌面，可能会导致程序无法正常使用。请将软件放置在D盘、E盘或C盘其他位置里面，可能可以解决这个问题（需要重启程序。将桌面放到盘内，或者将程序放到盘内）";

                        }
                        else if (CommonClass.LabelSoftLanguage.StartsWith("en"))
                        {
                            theTip += "\r\n It has been detected that the program is placed on the desktop, which may cause the program to not work properly. Please place the software in drive D, E, or C, or elsewhere, which may solve this problem (requiring restarting the program, placing the desktop inside the drive, or placing the program inside the drive";
                        }
                        else if (CommonClass.LabelSoftLanguage.StartsWith("tw"))
                        {
                            theTip += "\r\n検出されたプログラムはデスクトップ上にあるため、プログラムが正常に動作しない可能性があります。ソフトウェアをDドライブ、Eドライブ、またはCドライブの別の場所に配置してください。これにより問題が解決する場合があります（プログラムの再起動が必要です。デスクトップをドライブ内に配置するか、プログラムをドライブ内に配置します）";
                        }
                        else
                        {
                            theTip += "\r\n It has been detected that the program is placed on the desktop, which may cause the program to not work properly. Please place the software in drive D, E, or C, or elsewhere, which may solve this problem (requiring restarting the program, placing the desktop inside the drive, or placing the program inside the drive";
                        }
                    }
                    System.Windows.Forms.MessageBox.Show(theTip, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Close, Exit and return together stop the rest of Load from running against
                    // an unusable data path.
                    this.Close();
                    Application.Exit();
                    return;
                }


            }
            // Creates the three working folders under the chosen data path; any failure shows the
            // error and shuts the program down the same way as above.
            try
            {
                //第一个directory
                if (!Directory.Exists(CommonClass.ProgramDataPath + @"\RFID_PosPrinter"))
                {
                    Directory.CreateDirectory(CommonClass.ProgramDataPath + @"\RFID_PosPrinter");
                }
                //第二个directory
                if (!Directory.Exists(CommonClass.ProgramDataPath + @"\RFID_PosPrinter\PosPrinterLog"))
                {
                    Directory.CreateDirectory(CommonClass.ProgramDataPath + @"\RFID_PosPrinter\PosPrinterLog");
                }
                //第三个directory
                if (!Directory.Exists(CommonClass.ProgramDataPath + @"\RFID_PosPrinter\PosPrinterTemplates"))
                {
                    Directory.CreateDirectory(CommonClass.ProgramDataPath + @"\RFID_PosPrinter\PosPrinterTemplates");
                }
            }
            catch (Exception ex)
            {
                if (CommonClass.LabelSoftLanguage.StartsWith("zh"))
                {
                    MessageBox.Show("初始化用户应用数据出错，可检查程序是否有写本地文件夹的权限。\r\n" + ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("en"))
                {
                    MessageBox.Show("Error initializing user application data, please check if the program has permission to write to a local folder\r\n" + ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("tw"))
                {
                    MessageBox.Show("用戶應用數據初始化時出錯，請檢查是否有寫入本地文件夾的權限。\r\n" + ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("Error initializing user application data, please check if the program has permission to write to a local folder\r\n" + ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                this.Close();
                Application.Exit();
                return;
            }
            #endregion
            /*创建文件夹的位置*/
            CommonClass.currentDirectory = System.Windows.Forms.Application.ExecutablePath.Substring(0, System.Windows.Forms.Application.ExecutablePath.LastIndexOf(@"\") + 1);
            CommonClass.saveToDebugFile("提示第二次给个软件目录");

            string _tempReadData = null;
            //需要看这个软件目录是不是有存储的东西
            /*从配置文件读取语言选项 Read Setting*/
            string _tempFullPath = CommonClass.currentDirectory + CommonClass.configFilename;
            // The language config sits beside the executable, not in the data folder chosen above.
            if (File.Exists(_tempFullPath))
            {
                try
                {
                    string _tempLine = null;
                    /*读取配置文件 read setting*/
                    using (StreamReader sr = new StreamReader(_tempFullPath))
                    {
                        _tempLine = sr.ReadLine();
                        if (!string.IsNullOrEmpty(_tempLine))
                        {
                            // Expects a first line like "language||zh": Split gives ["language",
                            // "zh"] and index 1 is "zh". A line without "||" throws, the catch
                            // swallows it, and the value stays null as on a first run.
                            _tempReadData = _tempLine.Split(new string[] { "||" }, StringSplitOptions.None)[1];
                        }
                    }
                }
                catch
                {
                    //写成空的
                }
            }
            //根据上面的情况来控制语言
            if (_tempReadData == null)
            {
                //这代表没安装过
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.StartsWith("zh"))
                {
                    // With no stored setting, the regional CurrentCulture decides: a name such as
                    // "zh-CN" selects Chinese, and anything else selects "en-US".
                    SetLang("zh", this, typeof(RFIDCalibrationForm));
                    CommonClass.LabelSoftLanguage = "zh";
                }
                else
                {
                    SetLang("en-US", this, typeof(RFIDCalibrationForm));
                    CommonClass.LabelSoftLanguage = "en-US";
                }

                #region save
                //把语言存下来了
                try
                {
                    // Overwrites the config with the detected language so later starts take the
                    // stored-setting branch; if the write fails, detection simply repeats next
                    // time.
                    using (StreamWriter OutputFile = new StreamWriter(_tempFullPath, false))
                    {
                        OutputFile.WriteLine("language||" + CommonClass.LabelSoftLanguage);
                    }
                }
                catch
                {
                    //写成空的
                }

                #endregion


            }
            else
            {
                //这代表安装过了，就直接去加载
                if (_tempReadData.StartsWith("zh"))
                {
                    // Only a stored value starting with "zh" selects Chinese; any other stored
                    // value, including "tw", falls to English.
                    SetLang("zh", this, typeof(RFIDCalibrationForm));
                    CommonClass.LabelSoftLanguage = "zh";
                }
                else
                {
                    SetLang("en-US", this, typeof(RFIDCalibrationForm));
                    CommonClass.LabelSoftLanguage = "en-US";
                }
            }

            // These fixed sizes are set after resources are applied, so they replace the size from
            // the resources and from the earlier screen clamp.
            if (CommonClass.LabelSoftLanguage.StartsWith("en"))
            {
                this.Width = 714;
                this.Height = 710;
            }
            else
            {
                this.Width = 735;
                this.Height = 735;
            }
            this.Text = "RFIDCalibration" + Assembly.GetExecutingAssembly().GetName().Version.ToString();



            // When InitPrinterInfo fails, the default command setup is skipped.
            if (!InitPrinterInfo())
            {

                return;
            }

            // Reached only when InitPrinterInfo returned true.
            WriteI2CRegister();
        }



        /// <summary>
        /// Nothing is validated or sent unless the printer status check passes first.
        /// </summary>
        private void nextBtn_Click(object sender, System.EventArgs e)
        {
            if (!GetPrinterStatus())
            {
                return;
            }
            
            // Fields are checked in the order feed, down, right; the first invalid one is focused
            // and selected so the user can retype it, and no script is sent.
            if (!checkNum(feedTextBox.Text))
            {
                feedTextBox.Focus();
                feedTextBox.SelectAll();
                MessageBox.Show(CommonClass.LabelSoftLanguage.StartsWith("zh") ? "请输入数字！" : "Please enter a number!", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!checkNum(downTextBox.Text))
            {
                downTextBox.Focus();
                downTextBox.SelectAll();
                MessageBox.Show(CommonClass.LabelSoftLanguage.StartsWith("zh") ? "请输入数字！" : "Please enter a number!", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!checkNum(rightTextBox.Text))
            {
                rightTextBox.Focus();
                rightTextBox.SelectAll();
                MessageBox.Show(CommonClass.LabelSoftLanguage.StartsWith("zh") ? "请输入数字！" : "Please enter a number!", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Builds a newline-terminated command script with the three field values inserted
            // verbatim; e.g. feed 10, right 5, down 3 yields "FEED 10", "CALRIGHT 5" and "CALDOWN
            // 3" lines after the setup commands.
            string _tempData = "SIZE 12 mm,4 mm\n"//标签大小纸张大小（和CAB打印机有关系）12mm宽度，4mm高度
                + "GAP 2 mm,0 mm\n"////标签间隙2mm，0mm
                + "CLS\n"////标签格式清空“CLS”
                + "DISPLAY 3\n"
                + "CALEND 1\n"
                + "SETNUM 0,0,0,0,0,0\n"
                + "FEED " + feedTextBox.Text + "\n"
                + "DISPLAY 3\n"
                + "CALRIGHT " + rightTextBox.Text + "\n"
                + "DISPLAY 3\n"
                + "CALDOWN " + downTextBox.Text + "\n";

            byte[] _databyte;
            // The script is encoded with the same CommonClass encoding used elsewhere in this form
            // before it is sent.
            _databyte = CommonClass.softwareEncoding.GetBytes(_tempData);
            bool _resultPrintData = false;//定义了一个用来储存从两台打印机，哪个可以联通的结果

            // A USB path takes precedence; the network address is used only when no USB path is
            // set, and with neither the result stays false.
            if (!string.IsNullOrEmpty(usbPath))
            {
                //直接发送给打印机
                _resultPrintData = PrinterClass.SendBytestoPrinterNoDriver(usbPath, _databyte, false);
            }
            else if (!string.IsNullOrEmpty(netAddress))
            {
                _resultPrintData = PrinterClass.SendBytestoPrinterByNet(netAddress, _databyte);
            }

            // Any failed or skipped send ends in the not-connected message, and no success message
            // is shown.
            if (!_resultPrintData)
            {
                ShowPrinterNotConnected();
                return;
            }

            string _resultMessage;

            if (CommonClass.LabelSoftLanguage.StartsWith("zh"))
            {
                _resultMessage = "发送打印数据成功\r\n请重新启动打印机";
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("en"))
            {
                _resultMessage = "Print data sent successfully\r\nPlease restart the printer";
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("tw"))
            {
                _resultMessage = "発送数据成功\r\n是的、私の個人的な入力コンピューターとプリンターを再起動します";
            }
            else
            {
                _resultMessage = "Print data sent successfully\r\nPlease restart the printer";
            }
            MessageBox.Show(_resultMessage, "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 验证输入是否为有效数字
        /// </summary>
        /// <param name="str_number">要验证的字符串</param>
        /// <returns>是否为数字：返回ture或false</returns>
        bool checkNum(string str_number)
        {
            // Accepts only one or more ASCII digits: "12" passes, while "", "-3", "1.5" and " 7"
            // fail. The length is not limited, so very large values still pass.
            return System.Text.RegularExpressions.Regex.IsMatch(str_number, "^[0-9]+$");
        }
        #endregion
    }
}
