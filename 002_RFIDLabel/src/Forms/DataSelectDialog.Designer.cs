namespace RFIDLabel.Forms
{
    partial class DataSelectDialog
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        
        private System.Windows.Forms.GroupBox gbSelect;
        private System.Windows.Forms.Label lblCurrentRecord;
        private System.Windows.Forms.TextBox txtCurrentRecord;
        private System.Windows.Forms.Label lblTotalRecords;
        private System.Windows.Forms.Label lblSelectedRecords;
        private System.Windows.Forms.TextBox txtSelectionRange;
        private System.Windows.Forms.Label lblSelectionHint;

        private System.Windows.Forms.GroupBox gbSearch;
        private System.Windows.Forms.Label lblSearchContent;
        private System.Windows.Forms.TextBox txtSearchContent;
        private System.Windows.Forms.Label lblSearchHint;
        private System.Windows.Forms.Button btnSearch;

        private System.Windows.Forms.GroupBox gbFilter;
        private System.Windows.Forms.Label lblFilterField;
        private System.Windows.Forms.ComboBox cmbFilterField;
        private System.Windows.Forms.ComboBox cmbFilterMode;
        private System.Windows.Forms.Label lblFilterContent;
        private System.Windows.Forms.TextBox txtFilterContent;
        private System.Windows.Forms.Button btnFilter;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSelectDialog));
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbSelect = new System.Windows.Forms.GroupBox();
            this.lblSelectionHint = new System.Windows.Forms.Label();
            this.txtSelectionRange = new System.Windows.Forms.TextBox();
            this.lblSelectedRecords = new System.Windows.Forms.Label();
            this.lblTotalRecords = new System.Windows.Forms.Label();
            this.txtCurrentRecord = new System.Windows.Forms.TextBox();
            this.lblCurrentRecord = new System.Windows.Forms.Label();
            this.gbSearch = new System.Windows.Forms.GroupBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.lblSearchHint = new System.Windows.Forms.Label();
            this.txtSearchContent = new System.Windows.Forms.TextBox();
            this.lblSearchContent = new System.Windows.Forms.Label();
            this.gbFilter = new System.Windows.Forms.GroupBox();
            this.btnFilter = new System.Windows.Forms.Button();
            this.txtFilterContent = new System.Windows.Forms.TextBox();
            this.lblFilterContent = new System.Windows.Forms.Label();
            this.cmbFilterMode = new System.Windows.Forms.ComboBox();
            this.cmbFilterField = new System.Windows.Forms.ComboBox();
            this.lblFilterField = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.gbSelect.SuspendLayout();
            this.gbSearch.SuspendLayout();
            this.gbFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvData
            // 
            resources.ApplyResources(this.dgvData, "dgvData");
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.MultiSelect = false;
            this.dgvData.Name = "dgvData";
            this.dgvData.RowTemplate.Height = 23;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvData.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellContentClick);
            this.dgvData.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvData_ColumnHeaderMouseClick);
            this.dgvData.SelectionChanged += new System.EventHandler(this.dgvData_SelectionChanged);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // gbSelect
            // 
            resources.ApplyResources(this.gbSelect, "gbSelect");
            this.gbSelect.Controls.Add(this.lblSelectionHint);
            this.gbSelect.Controls.Add(this.txtSelectionRange);
            this.gbSelect.Controls.Add(this.lblSelectedRecords);
            this.gbSelect.Controls.Add(this.lblTotalRecords);
            this.gbSelect.Controls.Add(this.txtCurrentRecord);
            this.gbSelect.Controls.Add(this.lblCurrentRecord);
            this.gbSelect.Name = "gbSelect";
            this.gbSelect.TabStop = false;
            // 
            // lblSelectionHint
            // 
            resources.ApplyResources(this.lblSelectionHint, "lblSelectionHint");
            this.lblSelectionHint.Name = "lblSelectionHint";
            // 
            // txtSelectionRange
            // 
            resources.ApplyResources(this.txtSelectionRange, "txtSelectionRange");
            this.txtSelectionRange.Name = "txtSelectionRange";
            this.txtSelectionRange.TextChanged += new System.EventHandler(this.txtSelectionRange_TextChanged);
            // 
            // lblSelectedRecords
            // 
            resources.ApplyResources(this.lblSelectedRecords, "lblSelectedRecords");
            this.lblSelectedRecords.Name = "lblSelectedRecords";
            // 
            // lblTotalRecords
            // 
            resources.ApplyResources(this.lblTotalRecords, "lblTotalRecords");
            this.lblTotalRecords.Name = "lblTotalRecords";
            // 
            // txtCurrentRecord
            // 
            resources.ApplyResources(this.txtCurrentRecord, "txtCurrentRecord");
            this.txtCurrentRecord.Name = "txtCurrentRecord";
            this.txtCurrentRecord.TextChanged += new System.EventHandler(this.txtCurrentRecord_TextChanged);
            // 
            // lblCurrentRecord
            // 
            resources.ApplyResources(this.lblCurrentRecord, "lblCurrentRecord");
            this.lblCurrentRecord.Name = "lblCurrentRecord";
            // 
            // gbSearch
            // 
            resources.ApplyResources(this.gbSearch, "gbSearch");
            this.gbSearch.Controls.Add(this.btnSearch);
            this.gbSearch.Controls.Add(this.lblSearchHint);
            this.gbSearch.Controls.Add(this.txtSearchContent);
            this.gbSearch.Controls.Add(this.lblSearchContent);
            this.gbSearch.Name = "gbSearch";
            this.gbSearch.TabStop = false;
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // lblSearchHint
            // 
            resources.ApplyResources(this.lblSearchHint, "lblSearchHint");
            this.lblSearchHint.Name = "lblSearchHint";
            // 
            // txtSearchContent
            // 
            resources.ApplyResources(this.txtSearchContent, "txtSearchContent");
            this.txtSearchContent.Name = "txtSearchContent";
            // 
            // lblSearchContent
            // 
            resources.ApplyResources(this.lblSearchContent, "lblSearchContent");
            this.lblSearchContent.Name = "lblSearchContent";
            // 
            // gbFilter
            // 
            resources.ApplyResources(this.gbFilter, "gbFilter");
            this.gbFilter.Controls.Add(this.btnFilter);
            this.gbFilter.Controls.Add(this.txtFilterContent);
            this.gbFilter.Controls.Add(this.lblFilterContent);
            this.gbFilter.Controls.Add(this.cmbFilterMode);
            this.gbFilter.Controls.Add(this.cmbFilterField);
            this.gbFilter.Controls.Add(this.lblFilterField);
            this.gbFilter.Name = "gbFilter";
            this.gbFilter.TabStop = false;
            // 
            // btnFilter
            // 
            resources.ApplyResources(this.btnFilter, "btnFilter");
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.UseVisualStyleBackColor = true;
            this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
            // 
            // txtFilterContent
            // 
            resources.ApplyResources(this.txtFilterContent, "txtFilterContent");
            this.txtFilterContent.Name = "txtFilterContent";
            // 
            // lblFilterContent
            // 
            resources.ApplyResources(this.lblFilterContent, "lblFilterContent");
            this.lblFilterContent.Name = "lblFilterContent";
            // 
            // cmbFilterMode
            // 
            resources.ApplyResources(this.cmbFilterMode, "cmbFilterMode");
            this.cmbFilterMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFilterMode.FormattingEnabled = true;
            this.cmbFilterMode.Items.AddRange(new object[] {
            resources.GetString("cmbFilterMode.Items"),
            resources.GetString("cmbFilterMode.Items1")});
            this.cmbFilterMode.Name = "cmbFilterMode";
            // 
            // cmbFilterField
            // 
            resources.ApplyResources(this.cmbFilterField, "cmbFilterField");
            this.cmbFilterField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFilterField.FormattingEnabled = true;
            this.cmbFilterField.Name = "cmbFilterField";
            // 
            // lblFilterField
            // 
            resources.ApplyResources(this.lblFilterField, "lblFilterField");
            this.lblFilterField.Name = "lblFilterField";
            // 
            // DataSelectDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.gbFilter);
            this.Controls.Add(this.gbSearch);
            this.Controls.Add(this.gbSelect);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dgvData);
            this.Name = "DataSelectDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.gbSelect.ResumeLayout(false);
            this.gbSelect.PerformLayout();
            this.gbSearch.ResumeLayout(false);
            this.gbSearch.PerformLayout();
            this.gbFilter.ResumeLayout(false);
            this.gbFilter.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
