/*
 * Collects a table's width, height, row count, column count and line width for the caller. The
 * constructor fills the boxes and the caller shows the dialog modally. BtnOK_Click checks the
 * three text boxes and copies all five values into the public properties before closing with OK.
 * Cancel closes without touching the properties, so they stay at zero in that case.
 */
using System;
using System.Windows.Forms;

namespace RFIDLabel
{
    public class TableSettingsDialog : Form
    {
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.TextBox txtWidth;
        private System.Windows.Forms.Label lblWidthMm;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.TextBox txtHeight;
        private System.Windows.Forms.Label lblHeightMm;
        private System.Windows.Forms.Label lblRows;
        private System.Windows.Forms.NumericUpDown numRows;
        private System.Windows.Forms.Label lblCols;
        private System.Windows.Forms.NumericUpDown numCols;
        private System.Windows.Forms.Label lblLineWidth;
        private System.Windows.Forms.TextBox txtLineWidth;
        private System.Windows.Forms.Label lblLineWidthMm;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// These are set only by a successful OK, so read them only when the dialog returned
        /// DialogResult.OK.
        /// </summary>
        public float TableWidth { get; set; }
        public float TableHeight { get; set; }
        public int Rows { get; set; }
        public int Columns { get; set; }
        public float LineWidth { get; set; }

        public TableSettingsDialog(float defaultWidth, float defaultHeight)
        {
            // This must run first: the controls are null until it creates them, and the lines
            // below replace the designer's value of 1 in both spinners.
            InitializeComponent();
            // F2 gives two decimals, so a default of 50 shows as "50.00".
            txtWidth.Text = defaultWidth.ToString("F2");
            txtHeight.Text = defaultHeight.ToString("F2");
            numRows.Value = 3;
            numCols.Value = 2;
            txtLineWidth.Text = 0.4f.ToString();
            this.Text = RFIDLabel.Commands.LocalMsgManager.Instance.Get("TableSettings_01");
        }

        /// <summary>
        /// Designer layout, with texts and positions taken from the form's resources. Both spinners
        /// have a minimum of 1, so Rows and Columns are never below 1. BeginInit/EndInit hold back
        /// the spinners' value checks until setup ends. Enter runs BtnOK_Click through
        /// AcceptButton, and Esc runs the Cancel button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableSettingsDialog));
            this.lblWidth = new System.Windows.Forms.Label();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.lblWidthMm = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.lblHeightMm = new System.Windows.Forms.Label();
            this.lblRows = new System.Windows.Forms.Label();
            this.numRows = new System.Windows.Forms.NumericUpDown();
            this.lblCols = new System.Windows.Forms.Label();
            this.numCols = new System.Windows.Forms.NumericUpDown();
            this.lblLineWidth = new System.Windows.Forms.Label();
            this.txtLineWidth = new System.Windows.Forms.TextBox();
            this.lblLineWidthMm = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCols)).BeginInit();
            this.SuspendLayout();
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // txtWidth
            // 
            resources.ApplyResources(this.txtWidth, "txtWidth");
            this.txtWidth.Name = "txtWidth";
            // 
            // lblWidthMm
            // 
            resources.ApplyResources(this.lblWidthMm, "lblWidthMm");
            this.lblWidthMm.Name = "lblWidthMm";
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // txtHeight
            // 
            resources.ApplyResources(this.txtHeight, "txtHeight");
            this.txtHeight.Name = "txtHeight";
            // 
            // lblHeightMm
            // 
            resources.ApplyResources(this.lblHeightMm, "lblHeightMm");
            this.lblHeightMm.Name = "lblHeightMm";
            // 
            // lblRows
            // 
            resources.ApplyResources(this.lblRows, "lblRows");
            this.lblRows.Name = "lblRows";
            // 
            // numRows
            // 
            resources.ApplyResources(this.numRows, "numRows");
            this.numRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numRows.Name = "numRows";
            this.numRows.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblCols
            // 
            resources.ApplyResources(this.lblCols, "lblCols");
            this.lblCols.Name = "lblCols";
            // 
            // numCols
            // 
            resources.ApplyResources(this.numCols, "numCols");
            this.numCols.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCols.Name = "numCols";
            this.numCols.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblLineWidth
            // 
            resources.ApplyResources(this.lblLineWidth, "lblLineWidth");
            this.lblLineWidth.Name = "lblLineWidth";
            // 
            // txtLineWidth
            // 
            resources.ApplyResources(this.txtLineWidth, "txtLineWidth");
            this.txtLineWidth.Name = "txtLineWidth";
            // 
            // lblLineWidthMm
            // 
            resources.ApplyResources(this.lblLineWidthMm, "lblLineWidthMm");
            this.lblLineWidthMm.Name = "lblLineWidthMm";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // TableSettingsDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblWidth);
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.lblWidthMm);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.lblHeightMm);
            this.Controls.Add(this.lblRows);
            this.Controls.Add(this.numRows);
            this.Controls.Add(this.lblCols);
            this.Controls.Add(this.numCols);
            this.Controls.Add(this.lblLineWidth);
            this.Controls.Add(this.txtLineWidth);
            this.Controls.Add(this.lblLineWidthMm);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TableSettingsDialog";
            ((System.ComponentModel.ISupportInitialize)(this.numRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCols)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // Width, height and line width must parse as floats above zero; parsing uses the
            // current culture, in which the boxes are also filled.
            if (!float.TryParse(txtWidth.Text, out float w) || w <= 0)
            {
                MessageBox.Show(RFIDLabel.Commands.LocalMsgManager.Instance.Get("TableSettings_02"), "Tip", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!float.TryParse(txtHeight.Text, out float h) || h <= 0)
            {
                MessageBox.Show(RFIDLabel.Commands.LocalMsgManager.Instance.Get("TableSettings_03"), "Tip", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!float.TryParse(txtLineWidth.Text, out float lw) || lw <= 0)
            {
                MessageBox.Show(RFIDLabel.Commands.LocalMsgManager.Instance.Get("TableSettings_04"), "Tip", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            TableWidth = w;
            TableHeight = h;
            Rows = (int)numRows.Value;
            Columns = (int)numCols.Value;
            LineWidth = lw;
            // DialogResult is set here, only after all three checks pass, so bad input keeps the
            // dialog open.
            DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
