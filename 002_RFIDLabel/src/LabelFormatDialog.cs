/*
 * Edits a LabelDocument in place: the printer choice, label size, margins and shape on it are
 * changed as the user works, and a panel paints a scaled preview of page and label. The
 * constructor builds the controls, fills them from the document, and only then attaches the change
 * handlers, so filling the fields does not write back into the document. The printer list holds
 * either the printers found by ZMPrinter.FindConnectedPrinters (PrinterType.ZMPCL) or the
 * installed Windows printers (WindowsGDI), and one button switches between the two. A static WMI
 * query lists connected USB devices.
 */
using Newtonsoft.Json;
using RFIDLabel.Commands;
using RFIDLabel.Models;
using RFIDLabel.Services;
using RFIDLabel.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace RFIDLabel
{
    public partial class LabelFormatDialog : Form
    {
        /// <summary>
        /// Read only in InitializeUIControls, where a new document may be switched to a connected
        /// ZMPCL printer.
        /// </summary>
        private bool _isNew;

        /// <summary>
        /// The same instance the caller passed in; every handler writes straight into it, so
        /// changes are already in it whichever button closes the dialog.
        /// </summary>
        public LabelDocument Document { get; }
        public LabelFormatDialog(LabelDocument document, bool isNew = false)
        {
            // Document and _isNew must be set before InitializeUIControls reads them, and
            // BindEvents comes last so the Text and SelectedItem values set while loading do not
            // fire the handlers.
            Document = document;
            _isNew = isNew;
            InitializeComponent();
            InitializeUIControls();
            BindEvents();
        }

        /// <summary>
        /// 获取所有USB设备信息
        /// </summary>
        /// <returns>USB设备信息列表</returns>
        public static List<UsbDeviceInfo> GetConnectedUsbDevices()
        {
            // Devices are added as they are read, so if the query fails partway, the ones read
            // before the exception are still returned.
            var deviceInfos = new List<UsbDeviceInfo>();

            // 查询WMI查询所有USB设备
            string query = "SELECT * FROM Win32_PnPEntity WHERE PNPClass = 'USB' OR PNPClass = 'Ports'";

            // Any WMI failure is written to the console and an empty or partial list is returned
            // instead of throwing.
            try
            {
                using (var searcher = new ManagementObjectSearcher(query))
                using (var collection = searcher.Get())
                {
                    foreach (ManagementObject obj in collection)
                    {
                        // Each property is read with ?. so a missing WMI value becomes null rather
                        // than an exception.
                        var usbDevice = new UsbDeviceInfo
                        {
                            Name = obj["Name"]?.ToString(),
                            Description = obj["Description"]?.ToString(),
                            DeviceID = obj["DeviceID"]?.ToString(),
                            PNPDeviceID = obj["PNPDeviceID"]?.ToString(),
                            Status = obj["Status"]?.ToString(),
                            Caption = obj["Caption"]?.ToString()
                        };

                        // 过滤掉不是真正USB设备的条目
                        if (!string.IsNullOrEmpty(usbDevice.PNPDeviceID) &&
                            (usbDevice.PNPDeviceID.Contains("USB") ||
                             usbDevice.Description?.Contains("USB") == true))
                        {
                            deviceInfos.Add(usbDevice);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The prefix text comes from the localized message table.
                Console.WriteLine(LocalMsgManager.Instance.Get("LabelFormat_01") + ex.Message);
            }

            return deviceInfos;
        }

        private void InitializeUIControls()
        {
            // Only for a new document: when at least one ZMPCL printer is found, the first one
            // becomes the default printer.
            if(_isNew)
            {
                if (Document.PrinterType != PrinterType.ZMPCL)
                {
                    List<string> list = RFIDLabel.Utils.ZMPrinter.FindConnectedPrinters();
                    if (list.Count > 0)
                    {
                        Document.PrinterType = PrinterType.ZMPCL;
                        Document.Printer = list[0];
                    }
                   
                }
            }
           
            // A ZMPCL document with no ZMPCL printer connected falls back to WindowsGDI with an
            // empty printer name, which makes UpdatePrinterList choose a printer below.
            if (Document.PrinterType == PrinterType.ZMPCL)
            {
                if (RFIDLabel.Utils.ZMPrinter.FindConnectedPrinters().Count == 0)
                {
                    Document.PrinterType = PrinterType.WindowsGDI;
                    Document.Printer = string.Empty;
                }
            }

            if (Document.PrinterType == PrinterType.ZMPCL)
            {
                cboPrinterName.Items.Clear();
                foreach (var printer in RFIDLabel.Utils.ZMPrinter.FindConnectedPrinters())
                {
                    cboPrinterName.Items.Add(printer);
                }
                // A saved printer that is still connected stays selected; otherwise the first
                // connected one is chosen and written back to the document.
                if (Document.Printer != null && cboPrinterName.Items.Contains(Document.Printer))
                {
                    cboPrinterName.SelectedItem = Document.Printer;
                }
                else if (cboPrinterName.Items.Count > 0)
                {
                    cboPrinterName.SelectedIndex = 0;
                    Document.Printer = cboPrinterName.SelectedItem.ToString();
                }
                btnDriverlessPrinter.Text = LocalMsgManager.Instance.Get("LabelFormat_02");
            }
            else
            {
                UpdatePrinterList();
                btnDriverlessPrinter.Text = LocalMsgManager.Instance.Get("LabelFormat_03");
            }


            // The page is the label plus a column margin on each side; for example a 50 mm label
            // with a 2 mm column margin gives "54.00". The page height is the label height alone.
            txtPageWidth.Text = (Document.WidthInMm + Document.MarginColumnMm * 2).ToString("F2");
            txtPageHeight.Text = Document.HeightInMm.ToString("F2");

            txtColumnMargin.Text = Document.MarginColumnMm.ToString("F2");
            txtRowMargin.Text = Document.MarginRowMm.ToString("F2");
            txtWidth.Text = Document.WidthInMm.ToString("F2");
            txtHeight.Text = Document.HeightInMm.ToString("F2");

            // The combo items are localized strings, so the shape is selected by its text; for a
            // shape not matched here the combo keeps the index set in the designer.
            switch (Document.Shape)
            {
                case LabelShape.RoundRectangle:
                    comboBoxLabelShape.SelectedItem = LocalMsgManager.Instance.Get("LabelFormat_04");
                    break;
                case LabelShape.Rectangle:
                    comboBoxLabelShape.SelectedItem = LocalMsgManager.Instance.Get("LabelFormat_05");
                    break;
                case LabelShape.Circle:
                    comboBoxLabelShape.SelectedItem = LocalMsgManager.Instance.Get("LabelFormat_06");
                    break;
            }
            UpdateLabelPreview();
        }

        private void BindEvents()
        {
            cboPrinterName.SelectedIndexChanged += CboPrinterName_SelectedIndexChanged;
            btnDriverlessPrinter.Click += BtnDriverlessPrinter_Click;
            btnPrinterSettings.Click += BtnPrinterSettings_Click;
            txtColumnMargin.TextChanged += TxtColumnMargin_TextChanged;
            txtRowMargin.TextChanged += TxtRowMargin_TextChanged;
            txtWidth.TextChanged += TxtWidth_TextChanged;
            txtHeight.TextChanged += TxtHeight_TextChanged;
            comboBoxLabelShape.SelectedIndexChanged += ComboBoxLabelShape_SelectedIndexChanged;
            previewPanel.Paint += PreviewPanel_Paint;
        }

        private void UpdatePrinterList()
        {
            // Clearing the list resets the selection, which fires
            // CboPrinterName_SelectedIndexChanged with a null item once events are bound; that
            // handler ignores null.
            cboPrinterName.Items.Clear();
            //打印机名称
            foreach (string sPrint in PrinterSettings.InstalledPrinters)
            {
                cboPrinterName.Items.Add(sPrint);
            }

            // A known saved printer is kept; otherwise the system default printer, or failing that
            // the first installed one, is chosen and stored in the document. With no printers
            // installed, Document.Printer is left as it was.
            if (Document.Printer != string.Empty  && cboPrinterName.Items.Contains(Document.Printer))
            {
                cboPrinterName.SelectedItem = Document.Printer;
            }
            else
            {
                if (cboPrinterName.Items.Count > 0)
                {
                    // A new PrintDocument reports the system default printer in its
                    // PrinterSettings.PrinterName.
                    using (PrintDocument document = new PrintDocument())
                    {
                        string defaultPrinter = document.PrinterSettings.PrinterName;
                        if (!string.IsNullOrEmpty(defaultPrinter) && cboPrinterName.Items.Contains(defaultPrinter))
                        {
                            cboPrinterName.SelectedItem = defaultPrinter;
                        }
                        else
                        {
                            cboPrinterName.SelectedIndex = 0;
                        }
                    }
                    Document.Printer = cboPrinterName.SelectedItem.ToString();
                }
            }
        }

        private void UpdateLabelPreview()
        {
            previewPanel.Invalidate();
        }

        private void PreviewPanel_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.Graphics graphics = e.Graphics;
            // Scale is the largest that fits the page into 99% of the panel. For a 200×100 panel
            // and a 54×30 mm page: 198/54 ≈ 3.67 and 99/30 = 3.3, so scale is 3.3 and the page is
            // about 178×99 pixels, centered horizontally.
            int maxWidth = (int)(previewPanel.Width * 0.99);
            int maxHeight = (int)(previewPanel.Height * 0.99);

            // Document sizes are floats, so these divisions are floating point; a zero height
            // gives an infinite ratio and Math.Min takes the width ratio.
            float scale = Math.Min(maxWidth / (Document.WidthInMm + Document.MarginColumnMm * 2), maxHeight / Document.HeightInMm);
            float scaledWidth = (Document.WidthInMm + Document.MarginColumnMm * 2) * scale;
            float scaledHeight = Document.HeightInMm * scale;

            Rectangle page = new Rectangle((maxWidth - (int)scaledWidth) / 2, (maxHeight - (int)scaledHeight) / 2, (int)scaledWidth, (int)scaledHeight);
            // The label is inset by the scaled column margin on both sides and spans the full page
            // height; in the example above the inset is 2×3.3 = 6.6, truncated to 6 pixels.
            Rectangle label = new Rectangle(page.Left + (int)(Document.MarginColumnMm * scale), page.Top, (int)(scaledWidth - Document.MarginColumnMm * 2 * scale), (int)scaledHeight);

            graphics.FillRectangle(Brushes.LightGray, page);
            if (Document.Shape == LabelShape.Rectangle)
            {
                graphics.FillRectangle(Brushes.White, label);
            }else if (Document.Shape == LabelShape.Circle)
                {
                     // The circle shape is drawn as an ellipse filling the label rectangle, so it
                     // is round only when width equals height.
                     graphics.FillEllipse(Brushes.White, label); 
                }
            else
            {
                // Any other shape, RoundRectangle included, is drawn as four corner arcs going
                // clockwise from the top-left corner; each arc's bounding square is 10% of the
                // label's shorter side, and CloseFigure draws the straight edges between them.
                using (GraphicsPath path = new GraphicsPath())
                {
                    float radius = Math.Min(label.Width, label.Height) * 0.1f;
                    path.AddArc(label.Left, label.Top, radius, radius, 180, 90);
                    path.AddArc(label.Right - radius, label.Top, radius, radius, 270, 90);
                    path.AddArc(label.Right - radius, label.Bottom - radius, radius, radius, 0, 90);
                    path.AddArc(label.Left, label.Bottom - radius, radius, radius, 90, 90);
                    path.CloseFigure();
                    graphics.FillPath(Brushes.White, path);
                }
            }
            // The page outline is drawn last so it stays on top of the label fill.
            graphics.DrawRectangle(Pens.Black, page);
        }

        private void CboPrinterName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboPrinterName.SelectedItem != null)
            {
                Document.Printer = cboPrinterName.SelectedItem.ToString();
            }
        }

        private void BtnDriverlessPrinter_Click(object sender, EventArgs e)
        {
            // Toggles between the two printer kinds: from WindowsGDI it switches to the connected
            // ZMPCL printers, and from ZMPCL it goes back to the installed Windows printers.
            if (Document.PrinterType!= PrinterType.ZMPCL)
            {
                List<string> list = RFIDLabel.Utils.ZMPrinter.FindConnectedPrinters();
                if (list.Count > 0)
                {
                    cboPrinterName.Items.Clear();
                    foreach (string printer in list)
                    {
                        cboPrinterName.Items.Add(printer);
                    }
                    // Setting the index already stores the printer through the
                    // SelectedIndexChanged handler; the line after sets the same value again
                    // directly.
                    cboPrinterName.SelectedIndex = 0;
                    Document.Printer = list[cboPrinterName.SelectedIndex];
                    Document.PrinterType = PrinterType.ZMPCL; //无驱动面单打印机
                    btnDriverlessPrinter.Text = LocalMsgManager.Instance.Get("LabelFormat_02");
                    MessageBox.Show(LocalMsgManager.Instance.Get("LabelFormat_07"), "Tip", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else
                {
                    // With no ZMPCL printer found, the printer type and list stay as they were.
                    MessageBox.Show(LocalMsgManager.Instance.Get("LabelFormat_08"), "Tip", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                // The printer name is cleared first so UpdatePrinterList does not look for the
                // ZMPCL name among Windows printers and instead picks the system default.
                Document.Printer = string.Empty;
                Document.PrinterType = PrinterType.WindowsGDI;
                UpdatePrinterList();
                btnDriverlessPrinter.Text = LocalMsgManager.Instance.Get("LabelFormat_03");
            }
        }

        /// <summary>
        /// Speed and darkness of the driverless printer, kept in the document like the other
        /// settings of this dialog.
        /// </summary>
        private void BtnPrinterSettings_Click(object sender, EventArgs e)
        {
            // The settings are written back only on OK; cancelling leaves speed and darkness
            // unchanged.
            using (var dialog = new DriverlessPrinterSettingsDialog(Document.PrintSpeed, Document.Darkness))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Document.PrintSpeed = dialog.PrintSpeed;
                    Document.Darkness = dialog.Darkness;
                }
            }
        }

        private void TxtColumnMargin_TextChanged(object sender, EventArgs e)
        {
            // Text that does not parse in the current culture is ignored and the document keeps
            // its last valid value; no range check is made, so zero or negative values are stored.
            if (float.TryParse(txtColumnMargin.Text, out float value))
            {
                Document.MarginColumnMm = value;
                txtPageWidth.Text = (Document.WidthInMm + Document.MarginColumnMm * 2).ToString("F2");
                UpdateLabelPreview();
            }
        }

        private void TxtRowMargin_TextChanged(object sender, EventArgs e)
        {
            if (float.TryParse(txtRowMargin.Text, out float value))
            {
                // The page-width refresh does not depend on the row margin, and neither the page
                // fields nor the preview use the row margin.
                Document.MarginRowMm = value;
                txtPageWidth.Text = (Document.WidthInMm + Document.MarginColumnMm * 2).ToString("F2");
                UpdateLabelPreview();
            }
        }

        private void TxtWidth_TextChanged(object sender, EventArgs e)
        {
            if (float.TryParse(txtWidth.Text, out float value))
            {
                Document.WidthInMm = value;
                txtPageWidth.Text = (Document.WidthInMm + Document.MarginColumnMm * 2).ToString("F2");
                UpdateLabelPreview();
            }
        }

        private void TxtHeight_TextChanged(object sender, EventArgs e)
        {
            if (float.TryParse(txtHeight.Text, out float value))
            {
                Document.HeightInMm = value;
                // The page height shown always equals the label height.
                txtPageHeight.Text = Document.HeightInMm.ToString("F2");
                UpdateLabelPreview();
            }
        }

        private void ComboBoxLabelShape_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxLabelShape.SelectedItem != null)
            {
                // The selected text is matched against the same localized strings used when
                // loading; if none matches, Shape is unchanged but the preview is still repainted.
                if(LocalMsgManager.Instance.Get("LabelFormat_04") == comboBoxLabelShape.SelectedItem.ToString())
                {
                    Document.Shape = LabelShape.RoundRectangle;
                }
                else if (LocalMsgManager.Instance.Get("LabelFormat_05") == comboBoxLabelShape.SelectedItem.ToString())
                {
                    Document.Shape = LabelShape.Rectangle;
                }
                else if (LocalMsgManager.Instance.Get("LabelFormat_06") == comboBoxLabelShape.SelectedItem.ToString())
                {
                    Document.Shape = LabelShape.Circle;
                }

                UpdateLabelPreview();
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // okButton already has DialogResult.OK in the designer; setting it here and calling
            // Close ends the dialog the same way.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void txtWidth_MouseClick(object sender, MouseEventArgs e)
        {
            // Selecting all text on click lets a typed value replace the whole number.
            txtWidth.SelectAll();
        }

        private void txtHeight_MouseClick(object sender, MouseEventArgs e)
        {
            txtHeight.SelectAll();
        }

    }
}
