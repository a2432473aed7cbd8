/*
 * Parses text replies from a label printer into a sensor chart and an RFID signal chart, and shows
 * the results in the form's controls. ShowSensorCurve splits a reply into gain, threshold and
 * sensor samples, draws the samples onto a bitmap sized to their range, and passes them to
 * CalculateOffset for label and gap lengths. ShowCalibraRSSI draws RSSI values through
 * ConvertTobinaryPicture, fills the power and offset controls from fields, and when
 * calibrationMode is 0 asks the printer, over USB or network, for its chip name. It sends a
 * command whenever that name changes. The labelLength and gapLength fields are shared:
 * ShowSensorCurve sets both, and ShowCalibraRSSI reads gapLength and may overwrite labelLength.
 * RefreshStatus, ShowSensorCurve and ShowCalibraRSSI each re-run themselves on the UI thread
 * through a picture box's Invoke when called from another thread.
 */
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
        /// <summary>
        /// Last sensor chart drawn: one pixel column per sample and one row per sensor value
        /// between minSensorValue and maxSensorValue, so its height is max - min + 1.
        /// </summary>
        private Bitmap sensorBitmap;
        private string modelName;
        /// <summary>
        /// Gain parsed as the first value of the reply's second section; it is shown in
        /// sensorGainComboBox using the format from JpFhAV4OD2(6908).
        /// </summary>
        private int sensorGain;
        /// <summary>
        /// Reset to 1024 before each scan so that the first sample at or below 1024 lowers it; with
        /// samples 300, 520 and 410 it ends at 300.
        /// </summary>
        private int minSensorValue;
        /// <summary>
        /// Reset to 0 before each scan; with samples 300, 520 and 410 it ends at 520.
        /// </summary>
        private int maxSensorValue;
        /// <summary>
        /// Threshold parsed as the second value of the reply's second section; a value of -1 means
        /// no threshold line is drawn on the chart.
        /// </summary>
        private int thresholdValue;
        /// <summary>
        /// Set by CalculateOffset from the sensor samples; ShowCalibraRSSI replaces it with the
        /// number of RSSI values when gapLength is 0.08 or less.
        /// </summary>
        private float labelLength;
        /// <summary>
        /// Set by CalculateOffset; ShowCalibraRSSI treats 0.08 or less as no gap, and shows its
        /// warning box only when the value is also zero or more.
        /// </summary>
        private float gapLength;
        private List<CommonClass.PrinterUSBINFO> usbPrinters;
        private List<CommonClass.PrinterDriverINFO> driverPrinters;
        private PrinterInfo printerInfo;
        /// <summary>
        /// Dots per inch used to turn a sample count into millimetres: 25.4 mm per inch, so 203 dpi
        /// gives about 7.99 dots per mm.
        /// </summary>
        private int printerDpi;
        private int resolutionIndex;
        private string[] settingLines;
        private float mediaOffset;
        private bool isConnected;
        /// <summary>
        /// Only 0 makes ShowCalibraRSSI set the chip name; any other value clears chipNameLabel.
        /// </summary>
        private int calibrationMode;
        /// <summary>
        /// When not empty, USB is used for chip queries and commands, and netAddress is ignored.
        /// </summary>
        private string usbPath;
        private int selectedPrinterIndex;
        /// <summary>
        /// Used for chip queries and commands only when usbPath is null or empty.
        /// </summary>
        private string netAddress;
        private int netPort;
        private string callBackAddress;
        private int callBackPort;
        /// <summary>
        /// Chip name last acted on; a command is sent only when the newly read name differs. It
        /// starts as null, so the first name read differs and triggers a send.
        /// </summary>
        private string lastChipName;
        private bool isReading;
        private bool stopRequested;
        private ManualResetEvent readEvent;
        private List<byte> receivedBytes;
        private byte[] receiveBuffer;
        /// <summary>
        /// Copied into readPowerNumeric on each RSSI display; a value outside that control's
        /// Minimum and Maximum makes the Value setter throw, and ShowCalibraRSSI then shows the
        /// message.
        /// </summary>
        private int readPower;
        /// <summary>
        /// Copied into writePowerNumeric on each RSSI display, with the same range rule as
        /// readPower.
        /// </summary>
        private int writePower;
        /// <summary>
        /// Copied into powerModeNumeric on each RSSI display; 0 also makes ShowCalibraRSSI show a
        /// fixed text instead of querying the chip.
        /// </summary>
        private int powerMode;
        /// <summary>
        /// 1 selects the item from JpFhAV4OD2(7152) in optionComboBox; any other value selects the
        /// item from JpFhAV4OD2(7166).
        /// </summary>
        private int offsetDirection;
        /// <summary>
        /// Written into stopDotTextBox on each RSSI display.
        /// </summary>
        private int tagDistanceMm;
        private string exportContent;
        private float firmwareVersion;
        private bool rfidSupported;
        private bool extendedFeatures;
        private int rfidModuleKind;
        private int rfidModuleState;
        private int signalPolarity;
        /// <summary>
        /// Box height divided by one less than the value count: a 300-pixel box with 31 values
        /// gives 10. With a single value the divisor is 0 and the float result is infinity.
        /// </summary>
        private float displayScale;
        private System.ComponentModel.IContainer components;
        private TabControl mainTabControl;
        private TabPage settingsTabPage;
        private GroupBox settingsGroupBox;
        private Button refreshButton;
        private Label powerModeLabel;
        private Button writeSettingsButton;
        private NumericUpDown powerModeNumeric;
        private Label writePowerLabel;
        private NumericUpDown writePowerNumeric;
        private Label readPowerLabel;
        private NumericUpDown readPowerNumeric;
        private Button burnButton;
        private Label writePowerUnitLabel;
        private Label readPowerUnitLabel;
        private Label firmwareLabel;
        private Label dpiLabel;
        private Label sensorTitleLabel;
        private Label rfidInstalledLabel;
        private Label rfidStateLabel;
        private TabPage calibrationTabPage;
        private GroupBox calibrationGroupBox;
        private Label calibrationLabel1;
        private Label calibrationLabel2;
        private ComboBox modeComboBox;
        private ComboBox speedComboBox;
        private Button printSettingsButton;
        private Label calibrationLabel3;
        private Button calibrationButton;
        private Label firmwareLabel2;
        private Label dpiLabel2;
        private Label rfidInstalledLabel2;
        private Label rfidStateLabel2;
        private Label calibrationLabel8;
        private TabPage commandTabPage;
        private Button loadFileButton;
        private Button testPageButton;
        private TextBox commandTextBox;
        private Label statusLabel;
        private Button sendButton;
        private GroupBox previewGroupBox;
        private Panel imagePanel;
        private Button saveTextButton;
        private Label imageLabel1;
        private Button saveImageButton;
        private PictureBox calibrationPictureBox;
        private Panel dataPanel;
        private Button startDotButton;
        private Label dataLabel1;
        private TextBox startDotTextBox;
        private Label rfidModuleTypeLabel;
        private Button stopDotButton;
        private TextBox dataTextBox;
        private Label rfidModuleVersionLabel;
        private Label chipNameLabel;
        private Label rfidRegionLabel;
        private PictureBox previewPictureBox;
        private Label rfidFrequencyLabel;
        private Label measureResultLabel;
        private Label passCountLabel;
        private Label failCountLabel;
        private Button dataFlashButton;
        private Label commandLabel;
        private SaveFileDialog saveFileDialog;
        private ComboBox printerComboBox;
        private ComboBox calibrationPrinterComboBox;
        private Label dataLabel6;
        private ComboBox typeComboBox;
        private ComboBox optionComboBox;
        private Label dataLabel8;
        private Button helpButton;
        private OpenFileDialog openFileDialog;
        private CheckBox settingsCheckBox;
        private Label sensorRangeLabel;
        private TextBox stopDotTextBox;
        private Label inkErrorLabel;
        private Button importSettingButton;
        private Label imageLabel2;
        private Button labelLengthButton;
        private Label imageLabel3;
        private TextBox labelLengthTextBox;
        private Label imageLabel5;
        private ComboBox sensorGainComboBox;
        private Label optionLabel;
        private Label typeLabel;
        private TabPage infoTabPage;
        private Label infoStatusLabel;
        private Label infoLabel;
        private Button infoButton;
        private GroupBox infoGroupBox;
        private Label infoLabel1;
        private TextBox infoTextBox1;
        private Label infoLabel2;
        private TextBox infoTextBox2;
        private Label infoLabel3;
        private TextBox feedTextBox;
        private Label infoLabel4;
        private TextBox downTextBox;
        private Label infoLabel5;
        private TextBox rightTextBox;
        private Panel uhfPanel;
        private Panel hfPanel;
        private ComboBox rfidModuleComboBox;
        private Label altPositionLabel;
        private ComboBox altPositionComboBox;
        private Label altPositionUnitLabel;
        private Label altPowerLabel;
        private ComboBox altPowerComboBox;
        private Button altApplyButton;
        private Label advancedLabel;
        private NumericUpDown advancedNumeric;
        private Label advancedUnitLabel;
        private Button advancedButton;
        private Label tagDistanceLabel;
        private TextBox tagDistanceTextBox;
        private Label tagDistanceUnitLabel;
        private Button tagDistanceButton;
        private Button applyRfidSettingsButton;
        private Button readButton;
        private Button saveButton;
        private Button applyButton;

        /// <summary>
        /// Reads and writes the printerInfo field directly, with no checks.
        /// </summary>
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

        /// <summary>
        /// Runs InitPrinterInfo and, only if it returns true, WriteI2CRegister, always on the UI
        /// thread. From another thread it Invokes itself synchronously on calibrationPictureBox and
        /// then takes the first branch. Exceptions from either path, including those Invoke passes
        /// back, are swallowed with no message.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RefreshStatus()
        {
            try
            {
                if (!calibrationPictureBox.InvokeRequired)
                {
                    if (!InitPrinterInfo())
                        return;
                    WriteI2CRegister();
                }
                else
                {
                    // Invoke blocks until the UI thread has run RefreshStatus, so the caller
                    // returns only after the refresh is done.
                    RefreshHandler callback = new RefreshHandler(RefreshStatus);
                    calibrationPictureBox.Invoke(callback, null);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Reads a sensor reply: it must contain the string from JpFhAV4OD2(6890), which splits it
        /// into a sample section and a gain section. Without that marker, or with fewer than two
        /// non-empty sections, nothing changes. Any parse or drawing exception ends the method
        /// silently, leaving any chart and labels already updated in place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowSensorCurve(string data)
        {
            try
            {
                if (!calibrationPictureBox.InvokeRequired)
                {
                    if (data.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6890)) != -1)
                    {
                        string[] sections = data.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6890) }, StringSplitOptions.RemoveEmptyEntries);
                        if (sections.Length > 1)
                        {
                            // The gain section is read only if it contains the string from
                            // JpFhAV4OD2(6896). The second non-empty piece after splitting on it
                            // holds the gain and threshold, separated by the string from
                            // JpFhAV4OD2(6902).
                            if (sections[1].IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6896)) != -1)
                            {
                                string[] values = sections[1].Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6896) }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6902) }, StringSplitOptions.RemoveEmptyEntries);
                                sensorGain = Convert.ToInt32(values[0]);
                                // The handler is detached so that setting SelectedItem from code
                                // does not run sensorGainComboBox_SelectedIndexChanged. It is
                                // reattached right after.
                                sensorGainComboBox.SelectedIndexChanged -= sensorGainComboBox_SelectedIndexChanged;
                                sensorGainComboBox.SelectedItem = sensorGain.ToString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6908));
                                sensorGainComboBox.SelectedIndexChanged += sensorGainComboBox_SelectedIndexChanged;
                                sensorGainComboBox.Enabled = true;
                                thresholdValue = Convert.ToInt32(values[1]);
                            }
                            // The sample section is used only if it contains the string from
                            // JpFhAV4OD2(6916). The samples follow it, separated by the string
                            // from JpFhAV4OD2(1624).
                            if (sections[0].IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6916)) != -1)
                            {
                                // StringSplitOptions.None keeps empty pieces, so an empty piece
                                // between separators makes int.Parse throw and ends the method.
                                string[] values = sections[0].Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6916) }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) }, StringSplitOptions.None);
                                // The last piece is never read as a sample: a list ending in the
                                // separator splits into N + 1 pieces, giving pointCount N.
                                int pointCount = values.Length - 1;
                                int range = 1024;
                                int lengthMm = 0;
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
                                // With samples from 300 to 520, range is 221 rows. Equal samples
                                // give 1. With no samples, min stays 1024 and max 0, so range is
                                // -1023 and the Bitmap constructor below throws.
                                range = maxSensorValue - minSensorValue + 1;
                                // A failure here skips only the label and button updates; the
                                // chart is still drawn.
                                try
                                {
                                    // Rounds to whole millimetres by adding 0.5 before truncating:
                                    // 400 samples at 203 dpi give 400 / 7.99 = 50.06, then 50.56,
                                    // so 50 mm.
                                    lengthMm = (int)(pointCount / (printerDpi / 25.4f) + 0.5f);
                                    sensorRangeLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6922) + maxSensorValue + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6934) + minSensorValue + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6950) + thresholdValue;
                                    labelLengthTextBox.Text = lengthMm.ToString();
                                    labelLengthTextBox.Enabled = true;
                                    labelLengthButton.Enabled = true;
                                }
                                catch { }

                                // One pixel column per sample and one row per sensor value, so the
                                // chart's scale follows the data rather than the picture box.
                                sensorBitmap = new Bitmap(pointCount, range);
                                Graphics graphics = Graphics.FromImage(sensorBitmap);
                                graphics.Clear(Color.LightGray);
                                using (SolidBrush solidBrush = new SolidBrush(Color.SteelBlue))
                                {
                                    // A 30-pixel band on the left holds the tick marks and their
                                    // numbers.
                                    graphics.FillRectangle(solidBrush, 0, 0, 30, sensorBitmap.Height);
                                }
                                int fontSize = 12;
                                // Font size steps up with the bitmap height: a 221-row chart gets
                                // size 6, and 450 rows or more get size 12.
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
                                Font font = new Font(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6978), fontSize);
                                // The 24 ticks are spaced evenly from the bottom edge upward: a
                                // 240-row chart has a step of 10, giving ticks at 240, 230 and so
                                // on down to 10.
                                float step = sensorBitmap.Height / 24f;
                                for (int i = 0; i < 24; i++)
                                {
                                    float y = sensorBitmap.Height - i * step;
                                    PointF pos = new PointF(0f, y);
                                    PointF pos2 = new PointF(25f, y);
                                    graphics.DrawLine(Pens.Black, pos, pos2);
                                    // Each tick number is drawn just right of the band and raised
                                    // by the font size so it sits above its tick.
                                    graphics.DrawString(Convert.ToString(i), font, Brushes.Black, new PointF(30f, y - fontSize));
                                }
                                font.Dispose();
                                Pen pen = new Pen(Color.Black, 3f);
                                // Joins each pair of neighbouring samples, one pixel apart, so
                                // pointCount samples give pointCount - 1 segments.
                                for (int i = 0; i < pointCount - 1; i++)
                                {
                                    // This flips the Y axis: the minimum sample maps to y = range - 1,
                                    // the bottom row, and the maximum maps to y = 0, the top row.
                                    int y = range - 1 - (int.Parse(values[i]) - minSensorValue);
                                    int y2 = range - 1 - (int.Parse(values[i + 1]) - minSensorValue);
                                    graphics.DrawLine(pen, i, y, i + 1, y2);
                                }
                                pen.Dispose();
                                // The threshold uses the same flipped mapping as the samples:
                                // threshold 400 with min 300 and range 221 gives y = 220 - 100 =
                                // 120. A threshold outside min to max falls off the bitmap.
                                if (thresholdValue != -1)
                                {
                                    Pen pen2 = new Pen(Color.Red, 3f);
                                    graphics.DrawLine(pen2, 0, range - 1 - (thresholdValue - minSensorValue), pointCount, range - 1 - (thresholdValue - minSensorValue));
                                    pen2.Dispose();
                                }

                                // Title size is a tenth of the height, so 221 rows give 22. Charts
                                // under 10 rows would give 0, which is replaced by 10.
                                int titleSize = sensorBitmap.Height / 10;
                                if (titleSize <= 0)
                                {
                                    titleSize = 10;
                                }
                                Font font2 = new Font(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6978), titleSize);
                                // The title font family depends on the language prefix; the
                                // default font is disposed before it is replaced.
                                if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
                                {
                                    font2.Dispose();
                                    font2 = new Font(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6992), titleSize);
                                }
                                else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
                                {
                                    font2.Dispose();
                                    font2 = new Font(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7010), titleSize);
                                }
                                // The title is drawn 50 pixels from the left and titleSize + 20
                                // pixels above the bottom edge.
                                graphics.DrawString(sensorTitleLabel.Text, font2, Brushes.Black, new PointF(50f, sensorBitmap.Height - titleSize - 20));
                                font2.Dispose();
                                graphics.Dispose();
                                calibrationPictureBox.Image = sensorBitmap;
                                // CalculateOffset fills labelLength and gapLength from the same
                                // samples. The result text is shown only when both exceed 2, so if
                                // nothing is found the previous text stays.
                                CalculateOffset(values, ref labelLength, ref gapLength);
                                if (labelLength > 2f && gapLength > 2f)
                                {
                                    // Only the leading text differs by language; the text between
                                    // and after the two lengths comes from the same strings in
                                    // every branch.
                                    if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
                                    {
                                        measureResultLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7018) + labelLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7040) + gapLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7046);
                                    }
                                    else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
                                    {
                                        measureResultLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7056) + labelLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7040) + gapLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7046);
                                    }
                                    else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
                                    {
                                        measureResultLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7086) + labelLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7040) + gapLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7046);
                                    }
                                    else
                                    {
                                        measureResultLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7112) + labelLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7040) + gapLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7046);
                                    }
                                }
                            }
                        }
                    }
                    return;
                }
                // The reply is passed through Invoke so that the UI-thread call parses the same
                // text.
                DetectionHandler callback = new DetectionHandler(ShowSensorCurve);
                    calibrationPictureBox.Invoke(callback, new object[] { data });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shows an RSSI reply: the raw text goes into dataTextBox, and the values are charted and
        /// counted. Power, offset and distance controls are refilled from fields, and in mode 0 the
        /// chip name is read from the printer. Unlike the other handlers, any exception is shown in
        /// a message box.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowCalibraRSSI(string rfidData)
        {
            try
            {
                if (!previewPictureBox.InvokeRequired)
                {
                    dataTextBox.Text = rfidData;
                    // Empty pieces are dropped, so doubled separators do not create zero-valued
                    // samples.
                    string[] values = rfidData.Split(new string[]
                    {
                        dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624)
                    }, StringSplitOptions.RemoveEmptyEntries);
                    // If the first value carries the string from JpFhAV4OD2(6916), only the piece
                    // after its first occurrence is kept as that value.
                    if (values[0].IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6916)) != -1)
                    {
                        string[] parts = values[0].Split(new string[]
                        {
                            dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6916)
                        }, StringSplitOptions.None);
                        values[0] = parts[1];
                    }
                    int positiveCount = 0;
                    int negativeCount = 0;
                    int neutralCount = 0;
                    // A gap of 0.08 or less is taken as media with no gaps, and the label length
                    // becomes the value count: 60 values give 60.
                    if (gapLength <= .08f)
                    {
                        labelLength = values.Length;
                    }
                    // This bitmap only sets the chart's size for ConvertTobinaryPicture; it is
                    // released once the returned chart is shown.
                    Bitmap image = new Bitmap(previewPictureBox.Width, previewPictureBox.Height);
                    // Pixels per sample row: the chart's mouse handlers act only when a row is
                    // tall enough to be picked.
                    displayScale = (float)previewPictureBox.Height / (values.Length - 1);
                    // ConvertTobinaryPicture counts passes, fails and neutral results through the ref
                    // arguments. Only the pass and fail counts are shown. The sizing bitmap and the
                    // chart it replaces are released.
                    Image previous = previewPictureBox.Image;
                    previewPictureBox.Image = ConvertTobinaryPicture(image, values, ref positiveCount, ref negativeCount, ref neutralCount, 0);
                    image.Dispose();
                    if (previous != null)
                    {
                        previous.Dispose();
                    }
                    readPowerNumeric.Value = readPower;
                    writePowerNumeric.Value = writePower;
                    powerModeNumeric.Value = powerMode;
                    if (offsetDirection == 1)
                    {
                        optionComboBox.SelectedItem = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7152);
                    }
                    else
                    {
                        optionComboBox.SelectedItem = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7166);
                    }
                    stopDotTextBox.Text = tagDistanceMm.ToString();
                    // Each language branch sets the same three labels. The label-length text and
                    // warning appear only for a gap of 0.08 or less, the warning only if the gap
                    // is also zero or more, and the pass and fail counts always.
                    if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
                    {
                        if (gapLength <= .08f)
                        {
                            measureResultLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7180) + labelLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7204);
                            if (gapLength >= 0)
                            {
                                MessageBox.Show(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7212), dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        passCountLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7272) + positiveCount.ToString();
                        failCountLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7294) + negativeCount.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7204);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
                    {
                        if (gapLength <= .08f)
                        {
                            measureResultLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7316) + labelLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7204);
                            if (gapLength >= 0)
                            {
                                MessageBox.Show(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7340), dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        passCountLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7382) + positiveCount.ToString();
                        failCountLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7404) + negativeCount.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7204);
                    }
                    else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
                    {
                        if (gapLength <= .08f)
                        {
                            measureResultLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7426) + labelLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7204);
                            if (gapLength >= 0)
                            {
                                MessageBox.Show(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7464), dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        passCountLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7544) + positiveCount.ToString();
                        failCountLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7566) + negativeCount.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7204);
                    }
                    else
                    {
                        if (gapLength <= .08f)
                        {
                            measureResultLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7590) + labelLength.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7204);
                            if (gapLength >= 0)
                            {
                                MessageBox.Show(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7642), dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        passCountLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7840) + positiveCount.ToString();
                        failCountLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7870) + negativeCount.ToString() + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7204);
                    }
                    // Mode 0 is the only one that sets a chip name; other modes clear it.
                    if (calibrationMode == 0)
                    {
                        // With a power mode of 0, a fixed localized text is shown and the printer is
                        // not queried.
                        if (powerMode == 0)
                        {
                            if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
                            {
                                chipNameLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7916);
                            }
                            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
                            {
                                chipNameLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7940);
                            }
                            else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
                            {
                                chipNameLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7964);
                            }
                            else
                            {
                                chipNameLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(8002);
                            }
                        }
                        else if (chipNameLabel.Visible)
                        {
                            string feedback = "";
                            if (!string.IsNullOrEmpty(usbPath))
                            {
                                feedback = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(8058), 256, 3000);
                            }
                            else if (!string.IsNullOrEmpty(netAddress))
                            {
                                feedback = QueryPrinterByNetCallBack(netAddress, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(8076), 5000);
                            }
                            if (!string.IsNullOrEmpty(feedback))
                            {
                                // CommonClass.getRfidChipname turns the feedback text into the
                                // displayed name.
                                chipNameLabel.Text = CommonClass.getRfidChipname(feedback);
                                if (string.Compare(lastChipName, chipNameLabel.Text) != 0)
                                {
                                    string command = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(8094);
                                    // A name containing any of three marker strings selects the
                                    // command from JpFhAV4OD2(8162); other names use the one from
                                    // JpFhAV4OD2(8094).
                                    if (chipNameLabel.Text.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(8116)) != -1 || chipNameLabel.Text.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(3566)) != -1 || chipNameLabel.Text.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(8140)) != -1)
                                    {
                                        command = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(8162);
                                    }
                                    byte[] commandBytes = Encoding.Default.GetBytes(command);
                                    // The command goes out over the same transport the query used,
                                    // with USB chosen first.
                                    if (!string.IsNullOrEmpty(usbPath))
                                    {
                                        PrinterClass.SendBytestoPrinterNoDriver(usbPath, commandBytes, false);
                                    }
                                    else if (!string.IsNullOrEmpty(netAddress))
                                    {
                                        PrinterClass.SendBytestoPrinterByNet(netAddress, commandBytes);
                                    }
                                    // Set only after sending; if a send throws, this is skipped
                                    // and the next display sends again.
                                    lastChipName = chipNameLabel.Text;
                                }
                            }
                        }
                    }
                    else
                    {
                        chipNameLabel.Text = "";
                    }
                    return;
                }
                // The reply is passed through Invoke so that the UI-thread call shows the same
                // data.
                RfidDataHandler callback = new RfidDataHandler(ShowCalibraRSSI);
                    previewPictureBox.Invoke(callback, new object[]
                    {
                        rfidData
                    });
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }
    }
}
