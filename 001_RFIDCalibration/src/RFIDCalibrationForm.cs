using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace RFIDCalibration
{
    public partial class RFIDCalibrationForm : Form
    {
        private Bitmap sensorBitmap;
        private string modelName;
        private int sensorGain;
        private int minSensorValue;
        private int maxSensorValue;
        private int thresholdValue;
        private float labelLength;
        private float gapLength;
        private List<CommonClass.PrinterUSBINFO> usbPrinters;
        private List<CommonClass.PrinterDriverINFO> driverPrinters;
        private PrinterInfo printerInfo;
        private int printerDpi;
        private int resolutionIndex;
        private string[] settingLines;
        private float mediaOffset;
        private bool isConnected;
        private int calibrationMode;
        private string usbPath;
        private int usbIndex;
        private string netAddress;
        private int netPort;
        private string driverName;
        private int driverIndex;
        private string lastChipName;
        private bool isReading;
        private bool stopRequested;
        private ManualResetEvent readEvent;
        private List<byte> receivedBytes;
        private byte[] receiveBuffer;
        private int readPower;
        private int writePower;
        private int rfidOffset;
        private int offsetDirection;
        private int rfidRetries;
        private System.ComponentModel.IContainer components;
        private TabControl tabControl;
        private TabPage tabPage1;
        private GroupBox groupBox1;
        private Button button1;
        private Label label1;
        private Button button2;
        private NumericUpDown numericRfidOffset;
        private Label label2;
        private NumericUpDown numericWritePower;
        private Label label3;
        private NumericUpDown numericReadPower;
        private Button button3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label labelSensorTitle;
        private Label label8;
        private Label label9;
        private TabPage tabPage2;
        private GroupBox groupBox2;
        private Label label10;
        private Label label11;
        private ComboBox comboBox1;
        private ComboBox comboBox2;
        private Button button4;
        private Label label12;
        private Button button5;
        private Label label13;
        private Label label14;
        private Label label15;
        private Label label16;
        private Label label17;
        private TabPage tabPage3;
        private Button button6;
        private Button button7;
        private TextBox textBox1;
        private Label label18;
        private Button button8;
        private GroupBox groupBox3;
        private Panel panel1;
        private Button button9;
        private Label label19;
        private Button button10;
        private PictureBox pictureBoxSensor;
        private Panel panel2;
        private Button button11;
        private Label label20;
        private TextBox textBox2;
        private Label label21;
        private Button button12;
        private TextBox textBoxRssiData;
        private Label label22;
        private Label labelChipName;
        private Label label23;
        private PictureBox pictureBoxRssi;
        private Label label24;
        private Label labelMeasureResult;
        private Label labelPassCount;
        private Label labelFailCount;
        private Button button13;
        private Label label25;
        private SaveFileDialog saveFileDialog;
        private ComboBox comboBox3;
        private ComboBox comboBox4;
        private Label label26;
        private ComboBox comboBox5;
        private ComboBox comboBoxOffsetDirection;
        private Label label27;
        private Button button14;
        private OpenFileDialog openFileDialog;
        private CheckBox checkBox1;
        private Label labelSensorRange;
        private TextBox textBoxRetries;
        private Label label28;
        private Button button15;
        private Label label29;
        private Button buttonSetLabelLength;
        private Label label30;
        private TextBox textBoxLabelLength;
        private Label label31;
        private ComboBox comboBoxSensorLevel;
        private Label label32;
        private Label label33;
        private TabPage tabPage4;
        private Label label34;
        private Label label35;
        private Button button16;
        private GroupBox groupBox4;
        private Label label36;
        private TextBox textBox3;
        private Label label37;
        private TextBox textBox4;
        private Label label38;
        private TextBox textBox5;
        private Label label39;
        private TextBox textBox6;
        private Label label40;
        private TextBox textBox7;

        public PrinterInfo ThisPrinterInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return printerInfo;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                printerInfo = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RefreshStatus()
        {
            try
            {
                if (!pictureBoxSensor.InvokeRequired)
                {
                    if (!ReadPrinterStatus())
                        return;
                    UpdateControls();
                }
                else
                {
                    NoArgDelegate callback = new NoArgDelegate(RefreshStatus);
                    pictureBoxSensor.Invoke(callback, null);
                }
            }
            catch (Exception) { }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowSensorCurve(string data)
        {
            try
            {
                if (!pictureBoxSensor.InvokeRequired)
                {
                    // Runs only on the UI thread. The data holds two sections split on one marker:
                    // the second carries gain and threshold, the first the sensor samples. If the
                    // marker is absent, nothing on screen changes.
                    if (data.IndexOf(StringResources.Get(6890)) != -1)
                    {
                        string[] sections = data.Split(new string[] { StringResources.Get(6890) }, StringSplitOptions.RemoveEmptyEntries);
                        if (sections.Length > 1)
                        {
                            if (sections[1].IndexOf(StringResources.Get(6896)) != -1)
                            {
                                // Token [1] after the marker holds the values. values[0] is the
                                // sensor gain and values[1] the threshold. A reply with fewer
                                // tokens throws, and the outer catch drops the whole update.
                                string[] values = sections[1].Split(new string[] { StringResources.Get(6896) }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { StringResources.Get(6902) }, StringSplitOptions.RemoveEmptyEntries);
                                sensorGain = Convert.ToInt32(values[0]);
                                // The handler is detached while the selection is set from printer
                                // data, so the combo box doesn't raise its change event and send
                                // the gain back to the printer. It is reattached right after.
                                comboBoxSensorLevel.SelectedIndexChanged -= comboBoxSensorLevel_SelectedIndexChanged;
                                comboBoxSensorLevel.SelectedItem = sensorGain.ToString(StringResources.Get(6908));
                                comboBoxSensorLevel.SelectedIndexChanged += comboBoxSensorLevel_SelectedIndexChanged;
                                comboBoxSensorLevel.Enabled = true;
                                thresholdValue = Convert.ToInt32(values[1]);
                            }
                            if (sections[0].IndexOf(StringResources.Get(6916)) != -1)
                            {
                                string[] values = sections[0].Split(new string[] { StringResources.Get(6916) }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { StringResources.Get(1624) }, StringSplitOptions.None);
                                // The split keeps empty entries, so the last element is taken to
                                // be the empty tail after the final separator and is left out of
                                // the point count.
                                int pointCount = values.Length - 1;
                                int range = 1024;
                                int lengthMm = 0;
                                // Min starts at 1024 and max at 0, so any sample replaces them. If
                                // there are no points, min stays 1024 and max 0, range comes out
                                // as -1023, and the Bitmap constructor throws.
                                minSensorValue = 1024;
                                maxSensorValue = 0;
                                for (int i = 0; i < pointCount; i++)
                                {
                                    if (minSensorValue > int.Parse(values[i]))
                                    {
                                        minSensorValue = int.Parse(values[i]);
                                    }

                                    if (maxSensorValue < int.Parse(values[i]))
                                    {
                                        maxSensorValue = int.Parse(values[i]);
                                    }
                                }
                                // The +1 makes a flat curve still one pixel tall. For example,
                                // samples from 100 to 400 give a range of 301, which becomes the
                                // bitmap height.
                                range = maxSensorValue - minSensorValue + 1;
                                try
                                {
                                    // Points are converted to millimetres at the printer's dots
                                    // per mm, rounded to nearest. For example, 812 points at 203
                                    // dpi (about 7.99 dots/mm) gives 102 mm. If printerDpi is 0,
                                    // the float division gives infinity and the int cast yields an
                                    // undefined value rather than throwing.
                                    lengthMm = (int)(pointCount / (printerDpi / 25.4f) + 0.5f);
                                    labelSensorRange.Text = StringResources.Get(6922) + maxSensorValue + StringResources.Get(6934) + minSensorValue + StringResources.Get(6950) + thresholdValue;
                                    textBoxLabelLength.Text = lengthMm.ToString();
                                    textBoxLabelLength.Enabled = true;
                                    buttonSetLabelLength.Enabled = true;
                                }
                                catch { }

                                // The bitmap is one pixel wide per sample and one pixel tall per
                                // raw sensor unit, so the PictureBox scales the curve and the
                                // drawing code needs no scaling.
                                sensorBitmap = new Bitmap(pointCount, range);
                                Graphics graphics = Graphics.FromImage(sensorBitmap);
                                graphics.Clear(Color.LightGray);
                                using (SolidBrush solidBrush = new SolidBrush(Color.SteelBlue))
                                {
                                    // This fills a 30-pixel strip on the left as the background
                                    // for the tick scale drawn below.
                                    graphics.FillRectangle(solidBrush, 0, 0, 30, sensorBitmap.Height);
                                }
                                int fontSize = 12;
                                // The tick label font shrinks with bitmap height so that 24 labels
                                // fit without overlapping.
                                if (sensorBitmap.Height < 150)
                                {
                                    fontSize = 5;
                                }
                                else if (sensorBitmap.Height < 250)
                                {
                                    fontSize = 6;
                                }
                                else if (sensorBitmap.Height < 350)
                                {
                                    fontSize = 8;
                                }
                                else if (sensorBitmap.Height < 450)
                                {
                                    fontSize = 10;
                                }
                                else
                                {
                                    fontSize = 12;
                                }
                                Font font = new Font(StringResources.Get(6978), fontSize);
                                // The scale has 24 evenly spaced ticks labelled 0 to 23 from the
                                // bottom. They are a fixed visual scale and are not tied to the
                                // sensor values.
                                float step = sensorBitmap.Height / 24f;
                                for (int i = 0; i < 24; i++)
                                {
                                    float y = sensorBitmap.Height - i * step;
                                    PointF pos = new PointF(0f, y);
                                    PointF pos2 = new PointF(25f, y);
                                    graphics.DrawLine(Pens.Black, pos, pos2);
                                    graphics.DrawString(Convert.ToString(i), font, Brushes.Black, new PointF(30f, y - fontSize));
                                }
                                Pen pen = new Pen(Color.Black, 3f);
                                for (int i = 0; i < pointCount - 1; i++)
                                {
                                    // This flips the Y axis: the minimum sample maps to y = range,
                                    // the bottom edge, and the maximum maps to y = 1, near the
                                    // top.
                                    int y = range - (int.Parse(values[i]) - minSensorValue);
                                    int y2 = range - (int.Parse(values[i + 1]) - minSensorValue);
                                    graphics.DrawLine(pen, i, y, i + 1, y2);
                                }
                                // A threshold of -1 means none was reported, so no red line is
                                // drawn. The threshold keeps its previous value when the gain
                                // section is missing.
                                if (thresholdValue != -1)
                                {
                                    Pen pen2 = new Pen(Color.Red, 3f);
                                    // The threshold is mapped with the same flip as the samples. A
                                    // threshold outside [min, max] is drawn off the bitmap and
                                    // does not show.
                                    graphics.DrawLine(pen2, 0, range - (thresholdValue - minSensorValue), pointCount, range - (thresholdValue - minSensorValue));
                                }

                                // The title font is a tenth of the bitmap height. The fallback of
                                // 10 covers bitmaps shorter than 10 pixels, where integer division
                                // gives 0 and the Font constructor would throw on a size of 0.
                                int titleSize = sensorBitmap.Height / 10;
                                if (titleSize <= 0)
                                {
                                    titleSize = 10;
                                }
                                // The title font family depends on the UI language.
                                Font font2 = new Font(StringResources.Get(6978), titleSize);
                                if (CommonClass.LabelSoftLanguage.StartsWith(StringResources.Get(482)))
                                {
                                    font2 = new Font(StringResources.Get(6992), titleSize);
                                }
                                else if (CommonClass.LabelSoftLanguage.StartsWith(StringResources.Get(7000)))
                                {
                                    font2 = new Font(StringResources.Get(7010), titleSize);
                                }
                                graphics.DrawString(labelSensorTitle.Text, font2, Brushes.Black, new PointF(50f, sensorBitmap.Height - titleSize - 20));
                                graphics.Dispose();
                                pictureBoxSensor.Image = sensorBitmap;
                                // MeasureLabel fills labelLength and gapLength from the same
                                // samples. The result text is shown only when both exceed 2, so if
                                // nothing is found the previous text stays.
                                MeasureLabel(values, ref labelLength, ref gapLength);
                                if (labelLength > 2f && gapLength > 2f)
                                {
                                    if (CommonClass.LabelSoftLanguage.StartsWith(StringResources.Get(482)))
                                    {
                                        labelMeasureResult.Text = StringResources.Get(7018) + labelLength.ToString() + StringResources.Get(7040) + gapLength.ToString() + StringResources.Get(7046);
                                    }
                                    else if (CommonClass.LabelSoftLanguage.StartsWith(StringResources.Get(7000)))
                                    {
                                        labelMeasureResult.Text = StringResources.Get(7056) + labelLength.ToString() + StringResources.Get(7040) + gapLength.ToString() + StringResources.Get(7046);
                                    }
                                    else if (CommonClass.LabelSoftLanguage.StartsWith(StringResources.Get(7078)))
                                    {
                                        labelMeasureResult.Text = StringResources.Get(7086) + labelLength.ToString() + StringResources.Get(7040) + gapLength.ToString() + StringResources.Get(7046);
                                    }
                                    else
                                    {
                                        labelMeasureResult.Text = StringResources.Get(7112) + labelLength.ToString() + StringResources.Get(7040) + gapLength.ToString() + StringResources.Get(7046);
                                    }
                                }
                            }
                        }
                    }
                    return;
                }
                StringArgDelegate callback = new StringArgDelegate(ShowSensorCurve);
                    // When called from a worker thread, the call is re-entered on the UI thread.
                    // Invoke blocks until the UI thread has run it.
                    pictureBoxSensor.Invoke(callback, new object[] { data });
            }
            catch (Exception) { }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowCalibraRSSI(string rfidData)
        {
            try
            {
                if (!pictureBoxRssi.InvokeRequired)
                {
                    textBoxRssiData.Text = rfidData;
                    string[] values = rfidData.Split(new string[]
                    {
                        StringResources.Get(1624)
                    }, StringSplitOptions.RemoveEmptyEntries);
                    // The first token may carry a header before the marker. Only the part after
                    // the marker is kept as the first RSSI value.
                    if (values[0].IndexOf(StringResources.Get(6916)) != -1)
                    {
                        string[] parts = values[0].Split(new string[]
                        {
                            StringResources.Get(6916)
                        }, StringSplitOptions.None);
                        values[0] = parts[1];
                    }
                    int positiveCount = 0;
                    int negativeCount = 0;
                    int neutralCount = 0;
                    // A gap of 0.08 or less is treated as continuous media with no gap. The label
                    // length then becomes the number of RSSI samples, which overwrites the length
                    // measured from the sensor curve.
                    if (gapLength <= .08f)
                    {
                        labelLength = values.Length;
                    }
                    Bitmap image = new Bitmap(pictureBoxRssi.Width, pictureBoxRssi.Height);
                    // DrawRssiChart counts passes, fails and neutral results through the ref
                    // arguments. Only the pass and fail counts are shown.
                    pictureBoxRssi.Image = DrawRssiChart(image, values, ref positiveCount, ref negativeCount, ref neutralCount, 0);
                    numericReadPower.Value = readPower;
                    // NumericUpDown.Value throws ArgumentOutOfRangeException when the value is
                    // outside the control's Minimum and Maximum. The catch below then shows that
                    // message, and the rest of the update is skipped.
                    numericWritePower.Value = (decimal)writePower;
                    numericRfidOffset.Value = (decimal)rfidOffset;
                    // Only 1 selects the first direction item. Any other value selects the second.
                    if (offsetDirection == 1)
                    {
                        comboBoxOffsetDirection.SelectedItem = StringResources.Get(7152);
                    }
                    else
                    {
                        comboBoxOffsetDirection.SelectedItem = StringResources.Get(7166);
                    }
                    textBoxRetries.Text = rfidRetries.ToString();
                    if (CommonClass.LabelSoftLanguage.StartsWith(StringResources.Get(482)))
                    {
                        if (gapLength <= .08f)
                        {
                            labelMeasureResult.Text = StringResources.Get(7180) + labelLength.ToString() + StringResources.Get(7204);
                            // The warning appears only when the gap is between 0 and 0.08
                            // inclusive. A negative gap still switches to sample-count length, but
                            // without the warning.
                            if (gapLength >= 0)
                            {
                                MessageBox.Show(StringResources.Get(7212), StringResources.Get(7254), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        labelPassCount.Text = StringResources.Get(7272) + positiveCount.ToString();
                        labelFailCount.Text = StringResources.Get(7294) + negativeCount.ToString() + StringResources.Get(7204);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith(StringResources.Get(7000)))
                    {
                        if (gapLength <= .08f)
                        {
                            labelMeasureResult.Text = StringResources.Get(7316) + labelLength.ToString() + StringResources.Get(7204);
                            if (gapLength >= 0)
                            {
                                MessageBox.Show(StringResources.Get(7340), StringResources.Get(7254), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        labelPassCount.Text = StringResources.Get(7382) + positiveCount.ToString();
                        labelFailCount.Text = StringResources.Get(7404) + negativeCount.ToString() + StringResources.Get(7204);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith(StringResources.Get(7078)))
                    {
                        if (gapLength <= .08f)
                        {
                            labelMeasureResult.Text = StringResources.Get(7426) + labelLength.ToString() + StringResources.Get(7204);
                            if (gapLength >= 0)
                            {
                                MessageBox.Show(StringResources.Get(7464), StringResources.Get(7254), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        labelPassCount.Text = StringResources.Get(7544) + positiveCount.ToString();
                        labelFailCount.Text = StringResources.Get(7566) + negativeCount.ToString() + StringResources.Get(7204);
                    }
                    else
                    {
                        if (gapLength <= .08f)
                        {
                            labelMeasureResult.Text = StringResources.Get(7590) + labelLength.ToString() + StringResources.Get(7204);
                            if (gapLength >= 0)
                            {
                                MessageBox.Show(StringResources.Get(7642), StringResources.Get(7254), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        labelPassCount.Text = StringResources.Get(7840) + positiveCount.ToString();
                        labelFailCount.Text = StringResources.Get(7870) + negativeCount.ToString() + StringResources.Get(7204);
                    }
                    // Chip identification runs only in calibration mode 0. Other modes clear the
                    // chip name.
                    if (calibrationMode == 0)
                    {
                        // With an offset of 0, a fixed localized text is shown and the printer is
                        // not queried.
                        if (rfidOffset == 0)
                        {
                            if (CommonClass.LabelSoftLanguage.StartsWith(StringResources.Get(482)))
                            {
                                labelChipName.Text = StringResources.Get(7916);
                            }
                            else if (CommonClass.LabelSoftLanguage.StartsWith(StringResources.Get(7000)))
                            {
                                labelChipName.Text = StringResources.Get(7940);
                            }
                            else if (CommonClass.LabelSoftLanguage.StartsWith(StringResources.Get(7078)))
                            {
                                labelChipName.Text = StringResources.Get(7964);
                            }
                            else
                            {
                                labelChipName.Text = StringResources.Get(8002);
                            }
                        }
                        else if (labelChipName.Visible)
                        {
                            string feedback = "";
                            if (!string.IsNullOrEmpty(usbPath))
                            {
                                // Reads up to 256 bytes with a 3000 timeout over USB. The network
                                // read below uses 5000.
                                feedback = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, StringResources.Get(8058), 256, 3000);
                            }
                            else if (!string.IsNullOrEmpty(netAddress))
                            {
                                feedback = ReadFeedbackFromNet(netAddress, StringResources.Get(8076), 5000);
                            }
                            // An empty or failed reply leaves the previous chip name and sends
                            // nothing.
                            if (!string.IsNullOrEmpty(feedback))
                            {
                                string rfidChipname = CommonClass.getRfidChipname(feedback);
                                labelChipName.Text = rfidChipname;
                                // A setting command is sent only when the chip name differs from
                                // the last one sent, so repeated RSSI updates for the same tag
                                // don't resend it. lastChipName starts as null, so the first chip
                                // identified always triggers a send.
                                if (string.Compare(lastChipName, labelChipName.Text) != 0)
                                {
                                    string command = StringResources.Get(8094);
                                    // Chip names containing any of the three markers get the
                                    // alternate command. All other chips get the default one.
                                    if (labelChipName.Text.IndexOf(StringResources.Get(8116)) != -1 || labelChipName.Text.IndexOf(StringResources.Get(3566)) != -1 || labelChipName.Text.IndexOf(StringResources.Get(8140)) != -1)
                                    {
                                        command = StringResources.Get(8162);
                                    }
                                    // Encoding.Default is the system ANSI code page, so the bytes
                                    // sent depend on the machine's locale.
                                    byte[] commandBytes = Encoding.Default.GetBytes(command);
                                    if (!string.IsNullOrEmpty(usbPath))
                                    {
                                        PrinterClass.SendBytestoPrinterNoDriver(usbPath, commandBytes, false);
                                    }
                                    else if (!string.IsNullOrEmpty(netAddress))
                                    {
                                        PrinterClass.SendBytestoPrinterByNet(netAddress, commandBytes);
                                    }
                                    // The chip name is recorded even if the send fails, so a
                                    // failed send is not retried for the same chip.
                                    lastChipName = labelChipName.Text;
                                }
                            }
                        }
                    }
                    else
                    {
                        labelChipName.Text = "";
                    }
                    return;
                }
                RssiDataDelegate callback = new RssiDataDelegate(ShowCalibraRSSI);
                    pictureBoxRssi.Invoke(callback, new object[]
                    {
                        rfidData
                    });
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }
    }
}
