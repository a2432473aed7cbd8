/*
 * Shows a calibration image at its natural size, lets the user pick a height on it, and writes the
 * chosen value to a printer. The caller fills the public image, level and connection fields before
 * showing the dialog, and Load lays the picture box out at 1:1 and shows the level. A single click
 * draws a marker line on a fresh copy of the image and shows the height computed from the click's
 * Y. A double-click computes the same value, asks for confirmation and sends it through
 * PrinterClass, while the context menu switches between a zoomed fill and the 1:1 layout, and
 * clicks are ignored while zoomed.
 */
namespace RFIDCalibration
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;

    public class RFIDCalibrationForm2 : Form
    {
        /// <summary>
        /// Set by the caller before the form loads; the click handlers and backto_origin_Click read
        /// its size, so they need it to be non-null.
        /// </summary>
        public Bitmap calibrationImage;
        /// <summary>
        /// Only shown in the Load label; nothing in this form writes the picked value back into it.
        /// </summary>
        public int calibrationlevel;
        /// <summary>
        /// Local device path for sending; when non-empty it wins over printerip, and when both are
        /// empty a write always reports failure.
        /// </summary>
        public string printerdevpath;
        public string printerip;
        private IContainer components;
        private Panel panel2;
        private Button button1;
        private Label label_currentcaliblevel;
        private Label label_blackheight;
        private Label label1;
        private PictureBox pictureBox1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem fill_form;
        private ToolStripMenuItem backto_origin;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RFIDCalibrationForm2()
        {
            // Defaults to 12, so the Load label has a value even when the caller sets none.
            this.calibrationlevel = 0xc;
            this.printerdevpath = "";
            this.printerip = "";
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RFIDCalibrationForm2_Load(object sender, EventArgs e)
        {
            string str = "";
            this.label_blackheight.Text = "";
            // Without an image the picture box keeps its designer layout and no image is shown.
            if (this.calibrationImage != null)
            {
                // Dock None with Normal size mode maps picture box pixels 1:1 onto image pixels,
                // so a mouse e.Y equals an image row, which the click handlers depend on.
                this.pictureBox1.Dock = DockStyle.None;
                this.pictureBox1.SizeMode = PictureBoxSizeMode.Normal;
                this.pictureBox1.Left = 0;
                this.pictureBox1.Top = 50;
                this.pictureBox1.Width = this.calibrationImage.Width;
                this.pictureBox1.Height = this.calibrationImage.Height;
                this.pictureBox1.Image = this.calibrationImage;
            }
            // Chooses the text by the prefix of CommonClass.LabelSoftLanguage, with the last
            // branch as the fallback for any other value.
            if (CommonClass.LabelSoftLanguage.StartsWith("cht"))
            {
                str = "Current Caliblevel:" + this.calibrationlevel.ToString("");
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("chs"))
            {
                str = "Current Caliblevel:" + this.calibrationlevel.ToString("");
            }
            else if (CommonClass.LabelSoftLanguage.StartsWith("jpn"))
            {
                str = "Current Caliblevel:" + this.calibrationlevel.ToString("");
            }
            else
            {
                str = "Current Caliblevel:" + this.calibrationlevel.ToString("");
            }
            this.label_currentcaliblevel.Text = str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void button1_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            // The Dock check limits picking to the 1:1 layout; in Fill/Zoom mode e.Y is a scaled
            // coordinate and would give a wrong height.
            if (this.pictureBox1.Dock == DockStyle.None)
            {
                // Drawing on a new clone of the untouched original means only the latest marker
                // line is visible; earlier clicks do not accumulate.
                Bitmap image = (Bitmap) this.calibrationImage.Clone();
                Graphics graphics = Graphics.FromImage(image);
                Pen pen = new Pen(Color.Blue, 3f);
                graphics.DrawLine(pen, 0, e.Y, image.Width - 1, e.Y);
                pen.Dispose();
                graphics.Dispose();
                // The previous marked copy is released; calibrationImage itself belongs to the
                // caller.
                Image previous = this.pictureBox1.Image;
                this.pictureBox1.Image = image;
                if (previous != null && previous != this.calibrationImage)
                {
                    previous.Dispose();
                }
                // The image height is split into 24 equal steps. With height 480, each step is 20
                // px; a click at Y=100 gives 100/20+0.5=5.5, truncated to 5, so the height is
                // 24-5=19; Y=0 gives 24 and Y near the bottom gives 0.
                float num = this.calibrationImage.Height / 24f;
                int num2 = 0x18 - ((int) ((e.Y / num) + 0.5f));
                string str = "";
                if (CommonClass.LabelSoftLanguage.StartsWith("cht"))
                {
                    str = "Black Height:" + num2.ToString();
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("chs"))
                {
                    str = "Black Height:" + num2.ToString();
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("jpn"))
                {
                    str = "Black Height:" + num2.ToString();
                }
                else
                {
                    str = "Black Height:" + num2.ToString();
                }
                this.label_blackheight.Text = str;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pictureBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.pictureBox1.Dock == DockStyle.None)
            {
                string str = "";
                // The initial 12 is overwritten at once by the computed value.
                int num = 12;
                float num2 = this.calibrationImage.Height / 24f;
                // This uses the same formula as the single click, so the value confirmed here
                // matches the label shown for the same position.
                num = 0x18 - ((int) ((e.Y / num2) + 0.5f));
                if (CommonClass.LabelSoftLanguage.StartsWith("cht"))
                {
                    str = "The black is " + num.ToString() + "mm,are you sure write back to printer?";
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("chs"))
                {
                    str = "The black is " + num.ToString() + "mm,are you sure write back to printer?";
                }
                else if (CommonClass.LabelSoftLanguage.StartsWith("jpn"))
                {
                    str = "The black is " + num.ToString() + "mm,are you sure write back to printer?";
                }
                else
                {
                    str = "The black is " + num.ToString() + "mm,are you sure write back to printer?";
                }
                if (MessageBox.Show(str, "Notice", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    // The picked value is spliced into a fixed command string right after ^MD; the
                    // rest of the string is sent unchanged.
                    string str2 = "!UTILITIES ZEBAR^XA^PRC^CI28^XA^MMR^MD" + num.ToString("") + "^JUS^XZ^XA^MMT^XZ";
                    // Encoding.Default uses the system code page; the command is plain ASCII, so
                    // its bytes match ASCII.
                    byte[] buffer = Encoding.Default.GetBytes(str2);
                    bool flag = false;
                    // The device path is tried first and the IP address only when the path is
                    // empty; with neither set, flag stays false and the error message is shown.
                    if (!string.IsNullOrEmpty(this.printerdevpath))
                    {
                        flag = PrinterClass.SendBytestoPrinterNoDriver(this.printerdevpath, buffer, false);
                    }
                    else if (!string.IsNullOrEmpty(this.printerip))
                    {
                        flag = PrinterClass.SendBytestoPrinterByNet(this.printerip, buffer);
                    }
                    // When the write fails the dialog stays open, so the user can double-click
                    // again to retry.
                    if (!flag)
                    {
                        if (CommonClass.LabelSoftLanguage.StartsWith("cht"))
                        {
                            str = "通過打印機接口寫入打印機失敗，您可能需要重試。";
                        }
                        else if (CommonClass.LabelSoftLanguage.StartsWith("chs"))
                        {
                            str = "通过打印机接口写入打印机失败，您可能需要重试。";
                        }
                        else if (CommonClass.LabelSoftLanguage.StartsWith("jpn"))
                        {
                            str = "打印機インタフェースを介して、打されたプリンタへの書き込みに失敗しました。あなたは、もう一度お試しいただく必要があります。";
                        }
                        else
                        {
                            str = "写入打印机指令失败,请重试!";
                        }
                        MessageBox.Show(str, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        if (CommonClass.LabelSoftLanguage.StartsWith("cht"))
                        {
                            str = "寫回打印機成功，下一步，請將帶來放入打印機中，接著打新帶測試圖像來確認其結果。";
                        }
                        else if (CommonClass.LabelSoftLanguage.StartsWith("chs"))
                        {
                            str = "写回打印机成功，下一步，请将带来放入打印机中，接着打新带测试图像来确认其结果。";
                        }
                        else if (CommonClass.LabelSoftLanguage.StartsWith("jpn"))
                        {
                            str = "プリンタへの書き込みに戻ってくるのに成功し、次は、プリンタは、新しい帯のストリップは、その結果、テスト画像を打つ配置されます。";
                        }
                        else
                        {
                            str = "写回打印机成功，下一步，请将新带来放入打印机中，接着打几张测试图像来确认其结果。";
                        }
                        MessageBox.Show(str, "Hint", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        // The dialog closes only after a confirmed successful write.
                        this.Close();
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void fill_form_Click(object sender, EventArgs e)
        {
            // Fill with Zoom scales the image to the form; the click handlers then do nothing
            // until backto_origin restores the 1:1 layout.
            this.pictureBox1.Dock = DockStyle.Fill;
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void backto_origin_Click(object sender, EventArgs e)
        {
            // This restores the same layout as Load, so clicks map to image rows again; it reads
            // calibrationImage without a null check.
            this.pictureBox1.Dock = DockStyle.None;
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Normal;
            this.pictureBox1.Left = 0;
            this.pictureBox1.Top = 50;
            this.pictureBox1.Width = this.calibrationImage.Width;
            this.pictureBox1.Height = this.calibrationImage.Height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu strip, so disposing it frees the menu along with
            // the form.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, applies sizes and texts from the form's resources, and wires the
        /// click, double-click, menu and Load handlers that drive the dialog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(RFIDCalibrationForm2));
            this.panel2 = new Panel();
            this.button1 = new Button();
            this.label_currentcaliblevel = new Label();
            this.label_blackheight = new Label();
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.fill_form = new ToolStripMenuItem();
            this.backto_origin = new ToolStripMenuItem();
            this.panel2.SuspendLayout();
            ((ISupportInitialize) this.pictureBox1).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = Color.LightSteelBlue;
            this.panel2.Controls.Add(this.button1);
            this.panel2.Controls.Add(this.label_currentcaliblevel);
            this.panel2.Controls.Add(this.label_blackheight);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Name = "panel2";
            manager.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            manager.ApplyResources(this.label_currentcaliblevel, "label_currentcaliblevel");
            this.label_currentcaliblevel.Name = "label_currentcaliblevel";
            manager.ApplyResources(this.label_blackheight, "label_blackheight");
            this.label_blackheight.Name = "label_blackheight";
            manager.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            manager.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = Color.Gainsboro;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseClick += new MouseEventHandler(this.pictureBox1_MouseClick);
            this.pictureBox1.MouseDoubleClick += new MouseEventHandler(this.pictureBox1_MouseDoubleClick);
            this.pictureBox1.ContextMenuStrip = this.contextMenuStrip1;
            manager.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.fill_form, this.backto_origin });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            manager.ApplyResources(this.fill_form, "fill_form");
            this.fill_form.Name = "fill_form";
            this.fill_form.Click += new EventHandler(this.fill_form_Click);
            manager.ApplyResources(this.backto_origin, "backto_origin");
            this.backto_origin.Name = "backto_origin";
            this.backto_origin.Click += new EventHandler(this.backto_origin_Click);
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.panel2);
            this.MinimizeBox = false;
            base.Name = "RFIDCalibrationForm2";
            base.WindowState = FormWindowState.Maximized;
            base.Load += new EventHandler(this.RFIDCalibrationForm2_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((ISupportInitialize) this.pictureBox1).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
