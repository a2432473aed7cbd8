/*
 * Shows a maximised red alarm window with the rejected EPC and the time it opened. An
 * always-enabled timer flips the heading between white and black on each tick until the close
 * button is pressed.
 */
using System;
using System.Windows.Forms;

namespace RFIDLabel.Forms
{
    public partial class ErrorFrm : Form
    {
        /// <summary>
        /// Records which colour the heading shows, so each tick switches to the other.
        /// </summary>
        bool headingIsBlack = false;
        public ErrorFrm(string epc)
        {
            InitializeComponent();
            lbl_EPC.Text = "EPC："+ epc;
        }

        private void BlinkTimer_Tick(object sender, EventArgs e)
        {
            if (headingIsBlack)
            {
                labelHeading.ForeColor = System.Drawing.Color.White;
                headingIsBlack = false;
            }
            else
            {
                labelHeading.ForeColor = System.Drawing.Color.Black;
                headingIsBlack = true;
            }
        }

        private void ErrorFrm_Load(object sender, EventArgs e)
        {
            // Records the time the alarm appeared, as hours, minutes and seconds on a 24-hour
            // clock.
            lbl_date.Text= DateTime.Now.ToString("HH:mm:ss");
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private System.ComponentModel.IContainer components = null;
        private Label lbl_date;
        private Label labelHeading;
        private System.Windows.Forms.Timer blinkTimer;
        private Label lbl_EPC;
        private Button buttonClose;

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
            this.labelHeading = new Label();
            this.blinkTimer = new System.Windows.Forms.Timer(this.components);
            this.lbl_EPC = new Label();
            this.buttonClose = new Button();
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
            resources.ApplyResources(this.labelHeading, "label1");
            this.labelHeading.ForeColor = System.Drawing.Color.White;
            this.labelHeading.Name = "label1";
            // 
            // blinkTimer
            // 
            this.blinkTimer.Enabled = true;
            this.blinkTimer.Tick += new EventHandler(this.BlinkTimer_Tick);
            // 
            // lbl_EPC
            // 
            resources.ApplyResources(this.lbl_EPC, "lbl_EPC");
            this.lbl_EPC.ForeColor = System.Drawing.Color.White;
            this.lbl_EPC.Name = "lbl_EPC";
            // 
            // button1
            // 
            resources.ApplyResources(this.buttonClose, "button1");
            this.buttonClose.Name = "button1";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.ButtonClose_Click);
            // 
            // ErrorFrm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Red;
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.lbl_date);
            this.Controls.Add(this.labelHeading);
            this.Controls.Add(this.lbl_EPC);
            this.Name = "ErrorFrm";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.ErrorFrm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
