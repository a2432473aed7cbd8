using System;
using System.Windows.Forms;

namespace RFIDLabel.Forms
{
    public partial class ErrorFrm : Form
    {
        bool blg = false;
        public ErrorFrm(string EPC)
        {
            InitializeComponent();
            lbl_EPC.Text = "EPC："+ EPC;
        }

        /// <summary>
        /// Switches the heading between white and black on every tick, so it blinks against the red
        /// background.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (blg)
            {
                label1.ForeColor = System.Drawing.Color.White;
                blg = false;
            }
            else
            {
                label1.ForeColor = System.Drawing.Color.Black;
                blg = true;
            }
        }

        private void ErrorFrm_Load(object sender, EventArgs e)
        {
            // Records when the alarm opened; the time is not updated afterwards.
            lbl_date.Text= DateTime.Now.ToString("HH:mm:ss");
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The form is shown modally, so closing it returns control to the read tick that
            // opened it.
            this.Close();
        }

        private System.ComponentModel.IContainer components = null;
        private Label lbl_date;
        private Label label1;
        private System.Windows.Forms.Timer timer1;
        private Label lbl_EPC;
        private Button button1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorFrm));
            this.lbl_date = new Label();
            this.label1 = new Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lbl_EPC = new Label();
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // lbl_date
            // 
            resources.ApplyResources(this.lbl_date, "lbl_date");
            this.lbl_date.ForeColor = System.Drawing.Color.White;
            this.lbl_date.Name = "lbl_date";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // lbl_EPC
            // 
            resources.ApplyResources(this.lbl_EPC, "lbl_EPC");
            this.lbl_EPC.ForeColor = System.Drawing.Color.White;
            this.lbl_EPC.Name = "lbl_EPC";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // ErrorFrm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Red;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lbl_date);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbl_EPC);
            this.Name = "ErrorFrm";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.ErrorFrm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
