namespace RFIDLabel.Controls
{
    partial class DataSourceSettingsPanel
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改這個方法的
        /// 內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourceSettingsPanel));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lstSegments = new System.Windows.Forms.ListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colContent = new System.Windows.Forms.ColumnHeader();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.grpDetails = new System.Windows.Forms.GroupBox();
            this.cmbOrder = new System.Windows.Forms.ComboBox();
            this.lblOrder = new System.Windows.Forms.Label();
            this.numStep = new System.Windows.Forms.NumericUpDown();
            this.lblStep = new System.Windows.Forms.Label();
            this.cmbSharedName = new System.Windows.Forms.ComboBox();
            this.lblSharedName = new System.Windows.Forms.Label();
            this.lblDbField = new System.Windows.Forms.Label();
            this.cmbDbField = new System.Windows.Forms.ComboBox();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblCharCount = new System.Windows.Forms.Label();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.txtPreview = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.grpDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numStep)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.lstSegments);
            this.splitContainer1.Panel1.Controls.Add(this.panelButtons);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.grpDetails);
            // 
            // lstSegments
            // 
            resources.ApplyResources(this.lstSegments, "lstSegments");
            this.lstSegments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colContent});
            this.lstSegments.FullRowSelect = true;
            this.lstSegments.GridLines = true;
            this.lstSegments.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstSegments.HideSelection = false;
            this.lstSegments.MultiSelect = false;
            this.lstSegments.Name = "lstSegments";
            this.lstSegments.UseCompatibleStateImageBehavior = false;
            this.lstSegments.View = System.Windows.Forms.View.Details;
            this.lstSegments.SelectedIndexChanged += new System.EventHandler(this.lstSegments_SelectedIndexChanged);
            // 
            // colType
            // 
            resources.ApplyResources(this.colType, "colType");
            // 
            // colContent
            // 
            resources.ApplyResources(this.colContent, "colContent");
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.btnDown);
            this.panelButtons.Controls.Add(this.btnUp);
            this.panelButtons.Controls.Add(this.btnDelete);
            this.panelButtons.Controls.Add(this.btnAdd);
            this.panelButtons.Name = "panelButtons";
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // grpDetails
            // 
            resources.ApplyResources(this.grpDetails, "grpDetails");
            this.grpDetails.Controls.Add(this.cmbOrder);
            this.grpDetails.Controls.Add(this.lblOrder);
            this.grpDetails.Controls.Add(this.numStep);
            this.grpDetails.Controls.Add(this.lblStep);
            this.grpDetails.Controls.Add(this.cmbSharedName);
            this.grpDetails.Controls.Add(this.lblSharedName);
            this.grpDetails.Controls.Add(this.lblDbField);
            this.grpDetails.Controls.Add(this.cmbDbField);
            this.grpDetails.Controls.Add(this.txtValue);
            this.grpDetails.Controls.Add(this.lblValue);
            this.grpDetails.Controls.Add(this.lblCharCount);
            this.grpDetails.Controls.Add(this.cmbType);
            this.grpDetails.Controls.Add(this.label1);
            this.grpDetails.Name = "grpDetails";
            this.grpDetails.TabStop = false;
            // 
            // cmbOrder
            // 
            resources.ApplyResources(this.cmbOrder, "cmbOrder");
            this.cmbOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOrder.FormattingEnabled = true;
            this.cmbOrder.Items.AddRange(new object[] {
            resources.GetString("cmbOrder.Items"),
            resources.GetString("cmbOrder.Items1")});
            this.cmbOrder.Name = "cmbOrder";
            this.cmbOrder.SelectedIndexChanged += new System.EventHandler(this.numStep_ValueChanged);
            // 
            // lblOrder
            // 
            resources.ApplyResources(this.lblOrder, "lblOrder");
            this.lblOrder.Name = "lblOrder";
            // 
            // numStep
            // 
            resources.ApplyResources(this.numStep, "numStep");
            this.numStep.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numStep.Name = "numStep";
            this.numStep.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numStep.ValueChanged += new System.EventHandler(this.numStep_ValueChanged);
            // 
            // lblStep
            // 
            resources.ApplyResources(this.lblStep, "lblStep");
            this.lblStep.Name = "lblStep";
            // 
            // cmbSharedName
            // 
            resources.ApplyResources(this.cmbSharedName, "cmbSharedName");
            this.cmbSharedName.FormattingEnabled = true;
            this.cmbSharedName.Name = "cmbSharedName";
            this.cmbSharedName.SelectedIndexChanged += new System.EventHandler(this.cmbSharedName_SelectedIndexChanged);
            this.cmbSharedName.TextChanged += new System.EventHandler(this.cmbSharedName_TextChanged);
            // 
            // lblSharedName
            // 
            resources.ApplyResources(this.lblSharedName, "lblSharedName");
            this.lblSharedName.Name = "lblSharedName";
            // 
            // lblDbField
            // 
            resources.ApplyResources(this.lblDbField, "lblDbField");
            this.lblDbField.Name = "lblDbField";
            // 
            // cmbDbField
            // 
            resources.ApplyResources(this.cmbDbField, "cmbDbField");
            this.cmbDbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDbField.FormattingEnabled = true;
            this.cmbDbField.Name = "cmbDbField";
            this.cmbDbField.SelectedIndexChanged += new System.EventHandler(this.cmbDbField_SelectedIndexChanged);
            // 
            // txtValue
            // 
            resources.ApplyResources(this.txtValue, "txtValue");
            this.txtValue.Name = "txtValue";
            this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
            // 
            // lblValue
            // 
            resources.ApplyResources(this.lblValue, "lblValue");
            this.lblValue.Name = "lblValue";
            // 
            // lblCharCount
            // 
            resources.ApplyResources(this.lblCharCount, "lblCharCount");
            this.lblCharCount.Name = "lblCharCount";
            // 
            // cmbType
            // 
            resources.ApplyResources(this.cmbType, "cmbType");
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Name = "cmbType";
            this.cmbType.SelectedIndexChanged += new System.EventHandler(this.cmbType_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Controls.Add(this.txtPreview);
            this.panelBottom.Controls.Add(this.label6);
            this.panelBottom.Name = "panelBottom";
            // 
            // txtPreview
            // 
            resources.ApplyResources(this.txtPreview, "txtPreview");
            this.txtPreview.Name = "txtPreview";
            this.txtPreview.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // DataSourceSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelBottom);
            this.Name = "DataSourceSettingsPanel";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.grpDetails.ResumeLayout(false);
            this.grpDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numStep)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView lstSegments;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colContent;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.GroupBox grpDetails;
        private System.Windows.Forms.ComboBox cmbType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.Label lblCharCount;
        private System.Windows.Forms.Label lblDbField;
        private System.Windows.Forms.ComboBox cmbDbField;
        private System.Windows.Forms.ComboBox cmbSharedName;
        private System.Windows.Forms.Label lblSharedName;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.TextBox txtPreview;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numStep;
        private System.Windows.Forms.Label lblStep;
        private System.Windows.Forms.ComboBox cmbOrder;
        private System.Windows.Forms.Label lblOrder;
    }
}
