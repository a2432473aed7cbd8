namespace RFIDLabel
{
    partial class LabelFormatDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelFormatDialog));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.labelPinterName = new System.Windows.Forms.Label();
            this.groupBoxPrinter = new System.Windows.Forms.GroupBox();
            this.cboPrinterName = new System.Windows.Forms.ComboBox();
            this.btnDriverlessPrinter = new System.Windows.Forms.Button();
            this.btnAddNetworkPrinter = new System.Windows.Forms.Button();
            this.btnPrinterSettings = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtRowMargin = new System.Windows.Forms.TextBox();
            this.labelLeftMargin = new System.Windows.Forms.Label();
            this.labelRightMargin = new System.Windows.Forms.Label();
            this.txtColumnMargin = new System.Windows.Forms.TextBox();
            this.comboBoxLabelShape = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.labelMMRightMargin = new System.Windows.Forms.Label();
            this.labelMMPageHeight = new System.Windows.Forms.Label();
            this.txtPageHeight = new System.Windows.Forms.TextBox();
            this.labelPageHeight = new System.Windows.Forms.Label();
            this.labelMMPageWidth = new System.Windows.Forms.Label();
            this.txtPageWidth = new System.Windows.Forms.TextBox();
            this.labelPageWidth = new System.Windows.Forms.Label();
            this.groupBoxPageTitle = new System.Windows.Forms.GroupBox();
            this.labelMMLeftMargin = new System.Windows.Forms.Label();
            this.labelPreview = new System.Windows.Forms.Label();
            this.groupBoxLabelPreview = new System.Windows.Forms.GroupBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBoxPrinter.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBoxPageTitle.SuspendLayout();
            this.groupBoxLabelPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            // 
            // previewPanel
            // 
            resources.ApplyResources(this.previewPanel, "previewPanel");
            this.previewPanel.BackColor = System.Drawing.Color.Transparent;
            this.previewPanel.Name = "previewPanel";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 1;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.labelPinterName);
            this.tabPage1.Controls.Add(this.groupBoxPrinter);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // labelPinterName
            // 
            resources.ApplyResources(this.labelPinterName, "labelPinterName");
            this.labelPinterName.Name = "labelPinterName";
            // 
            // groupBoxPrinter
            // 
            resources.ApplyResources(this.groupBoxPrinter, "groupBoxPrinter");
            this.groupBoxPrinter.Controls.Add(this.cboPrinterName);
            this.groupBoxPrinter.Controls.Add(this.btnDriverlessPrinter);
            this.groupBoxPrinter.Controls.Add(this.btnAddNetworkPrinter);
            this.groupBoxPrinter.Controls.Add(this.btnPrinterSettings);
            this.groupBoxPrinter.Name = "groupBoxPrinter";
            this.groupBoxPrinter.TabStop = false;
            // 
            // cboPrinterName
            // 
            resources.ApplyResources(this.cboPrinterName, "cboPrinterName");
            this.cboPrinterName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPrinterName.FormattingEnabled = true;
            this.cboPrinterName.Name = "cboPrinterName";
            // 
            // btnDriverlessPrinter
            // 
            resources.ApplyResources(this.btnDriverlessPrinter, "btnDriverlessPrinter");
            this.btnDriverlessPrinter.Name = "btnDriverlessPrinter";
            this.btnDriverlessPrinter.UseVisualStyleBackColor = true;
            // 
            // btnAddNetworkPrinter
            // 
            resources.ApplyResources(this.btnAddNetworkPrinter, "btnAddNetworkPrinter");
            this.btnAddNetworkPrinter.Name = "btnAddNetworkPrinter";
            this.btnAddNetworkPrinter.UseVisualStyleBackColor = true;
            // 
            // btnPrinterSettings
            // 
            resources.ApplyResources(this.btnPrinterSettings, "btnPrinterSettings");
            this.btnPrinterSettings.Name = "btnPrinterSettings";
            this.btnPrinterSettings.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Controls.Add(this.label2);
            this.tabPage3.Controls.Add(this.label1);
            this.tabPage3.Controls.Add(this.txtRowMargin);
            this.tabPage3.Controls.Add(this.labelLeftMargin);
            this.tabPage3.Controls.Add(this.labelRightMargin);
            this.tabPage3.Controls.Add(this.txtColumnMargin);
            this.tabPage3.Controls.Add(this.comboBoxLabelShape);
            this.tabPage3.Controls.Add(this.label7);
            this.tabPage3.Controls.Add(this.label6);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Controls.Add(this.label4);
            this.tabPage3.Controls.Add(this.label3);
            this.tabPage3.Controls.Add(this.txtHeight);
            this.tabPage3.Controls.Add(this.txtWidth);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtRowMargin
            // 
            resources.ApplyResources(this.txtRowMargin, "txtRowMargin");
            this.txtRowMargin.Name = "txtRowMargin";
            // 
            // labelLeftMargin
            // 
            resources.ApplyResources(this.labelLeftMargin, "labelLeftMargin");
            this.labelLeftMargin.Name = "labelLeftMargin";
            // 
            // labelRightMargin
            // 
            resources.ApplyResources(this.labelRightMargin, "labelRightMargin");
            this.labelRightMargin.Name = "labelRightMargin";
            // 
            // txtColumnMargin
            // 
            resources.ApplyResources(this.txtColumnMargin, "txtColumnMargin");
            this.txtColumnMargin.Name = "txtColumnMargin";
            // 
            // comboBoxLabelShape
            // 
            resources.ApplyResources(this.comboBoxLabelShape, "comboBoxLabelShape");
            this.comboBoxLabelShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLabelShape.FormattingEnabled = true;
            this.comboBoxLabelShape.Items.AddRange(new object[] {
            resources.GetString("comboBoxLabelShape.Items"),
            resources.GetString("comboBoxLabelShape.Items1"),
            resources.GetString("comboBoxLabelShape.Items2")});
            this.comboBoxLabelShape.Name = "comboBoxLabelShape";
            this.comboBoxLabelShape.SelectedIndex = 0;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtHeight
            // 
            resources.ApplyResources(this.txtHeight, "txtHeight");
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtHeight_MouseClick);
            // 
            // txtWidth
            // 
            resources.ApplyResources(this.txtWidth, "txtWidth");
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtWidth_MouseClick);
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.labelMMRightMargin);
            this.tabPage2.Controls.Add(this.labelMMPageHeight);
            this.tabPage2.Controls.Add(this.txtPageHeight);
            this.tabPage2.Controls.Add(this.labelPageHeight);
            this.tabPage2.Controls.Add(this.labelMMPageWidth);
            this.tabPage2.Controls.Add(this.txtPageWidth);
            this.tabPage2.Controls.Add(this.labelPageWidth);
            this.tabPage2.Controls.Add(this.groupBoxPageTitle);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // labelMMRightMargin
            // 
            resources.ApplyResources(this.labelMMRightMargin, "labelMMRightMargin");
            this.labelMMRightMargin.Name = "labelMMRightMargin";
            // 
            // labelMMPageHeight
            // 
            resources.ApplyResources(this.labelMMPageHeight, "labelMMPageHeight");
            this.labelMMPageHeight.Name = "labelMMPageHeight";
            // 
            // txtPageHeight
            // 
            resources.ApplyResources(this.txtPageHeight, "txtPageHeight");
            this.txtPageHeight.Name = "txtPageHeight";
            this.txtPageHeight.ReadOnly = true;
            // 
            // labelPageHeight
            // 
            resources.ApplyResources(this.labelPageHeight, "labelPageHeight");
            this.labelPageHeight.Name = "labelPageHeight";
            // 
            // labelMMPageWidth
            // 
            resources.ApplyResources(this.labelMMPageWidth, "labelMMPageWidth");
            this.labelMMPageWidth.Name = "labelMMPageWidth";
            // 
            // txtPageWidth
            // 
            resources.ApplyResources(this.txtPageWidth, "txtPageWidth");
            this.txtPageWidth.Name = "txtPageWidth";
            this.txtPageWidth.ReadOnly = true;
            // 
            // labelPageWidth
            // 
            resources.ApplyResources(this.labelPageWidth, "labelPageWidth");
            this.labelPageWidth.Name = "labelPageWidth";
            // 
            // groupBoxPageTitle
            // 
            resources.ApplyResources(this.groupBoxPageTitle, "groupBoxPageTitle");
            this.groupBoxPageTitle.Controls.Add(this.labelMMLeftMargin);
            this.groupBoxPageTitle.Name = "groupBoxPageTitle";
            this.groupBoxPageTitle.TabStop = false;
            // 
            // labelMMLeftMargin
            // 
            resources.ApplyResources(this.labelMMLeftMargin, "labelMMLeftMargin");
            this.labelMMLeftMargin.Name = "labelMMLeftMargin";
            // 
            // labelPreview
            // 
            resources.ApplyResources(this.labelPreview, "labelPreview");
            this.labelPreview.Name = "labelPreview";
            // 
            // groupBoxLabelPreview
            // 
            resources.ApplyResources(this.groupBoxLabelPreview, "groupBoxLabelPreview");
            this.groupBoxLabelPreview.Controls.Add(this.previewPanel);
            this.groupBoxLabelPreview.Name = "groupBoxLabelPreview";
            this.groupBoxLabelPreview.TabStop = false;
            // 
            // LabelFormatDialog
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.groupBoxLabelPreview);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LabelFormatDialog";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBoxPrinter.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBoxPageTitle.ResumeLayout(false);
            this.groupBoxPageTitle.PerformLayout();
            this.groupBoxLabelPreview.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Panel previewPanel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ComboBox cboPrinterName;
        private System.Windows.Forms.Button btnAddNetworkPrinter;
        private System.Windows.Forms.Button btnPrinterSettings;
        private System.Windows.Forms.Button btnDriverlessPrinter;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label labelPreview;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtWidth;
        private System.Windows.Forms.TextBox txtHeight;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelPageWidth;
        private System.Windows.Forms.TextBox txtPageWidth;
        private System.Windows.Forms.Label labelMMPageWidth;
        private System.Windows.Forms.Label labelPageHeight;
        private System.Windows.Forms.TextBox txtPageHeight;
        private System.Windows.Forms.Label labelMMPageHeight;
        private System.Windows.Forms.Label labelMMLeftMargin;
        private System.Windows.Forms.GroupBox groupBoxLabelPreview;
        private System.Windows.Forms.GroupBox groupBoxPageTitle;
        private System.Windows.Forms.GroupBox groupBoxPrinter;
        private System.Windows.Forms.Label labelPinterName;
        private System.Windows.Forms.ComboBox comboBoxLabelShape;
        private System.Windows.Forms.Label labelMMRightMargin;
        private System.Windows.Forms.TextBox txtRowMargin;
        private System.Windows.Forms.Label labelLeftMargin;
        private System.Windows.Forms.Label labelRightMargin;
        private System.Windows.Forms.TextBox txtColumnMargin;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
