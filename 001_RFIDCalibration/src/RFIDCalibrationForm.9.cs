namespace RFIDCalibration
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;

	public partial class RFIDCalibrationForm : Form
	{
		/// <summary>
		/// Each child control uses one string as both resource key and Name.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			var componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(RFIDCalibrationForm));
			this.mainTabControl = new System.Windows.Forms.TabControl();
			this.settingsTabPage = new System.Windows.Forms.TabPage();
			this.settingsGroupBox = new System.Windows.Forms.GroupBox();
			this.settingsCheckBox = new System.Windows.Forms.CheckBox();
			this.optionComboBox = new System.Windows.Forms.ComboBox();
			this.optionLabel = new System.Windows.Forms.Label();
			this.printerComboBox = new System.Windows.Forms.ComboBox();
			this.typeComboBox = new System.Windows.Forms.ComboBox();
			this.typeLabel = new System.Windows.Forms.Label();
			this.settingsButton1 = new System.Windows.Forms.Button();
			this.settingsLabel1 = new System.Windows.Forms.Label();
			this.settingsButton2 = new System.Windows.Forms.Button();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.settingsLabel2 = new System.Windows.Forms.Label();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.settingsLabel3 = new System.Windows.Forms.Label();
			this.numericUpDown3 = new System.Windows.Forms.NumericUpDown();
			this.settingsButton3 = new System.Windows.Forms.Button();
			this.settingsLabel4 = new System.Windows.Forms.Label();
			this.settingsLabel5 = new System.Windows.Forms.Label();
			this.settingsLabel6 = new System.Windows.Forms.Label();
			this.settingsLabel7 = new System.Windows.Forms.Label();
			this.settingsLabel8 = new System.Windows.Forms.Label();
			this.settingsLabel9 = new System.Windows.Forms.Label();
			this.settingsLabel10 = new System.Windows.Forms.Label();
			this.calibrationTabPage = new System.Windows.Forms.TabPage();
			this.calibrationGroupBox = new System.Windows.Forms.GroupBox();
			this.modeComboBox = new System.Windows.Forms.ComboBox();
			this.calibrationPrinterComboBox = new System.Windows.Forms.ComboBox();
			this.calibrationLabel1 = new System.Windows.Forms.Label();
			this.calibrationLabel2 = new System.Windows.Forms.Label();
			this.speedComboBox = new System.Windows.Forms.ComboBox();
			this.printSettingsButton = new System.Windows.Forms.Button();
			this.calibrationLabel3 = new System.Windows.Forms.Label();
			this.calibrationButton = new System.Windows.Forms.Button();
			this.calibrationLabel4 = new System.Windows.Forms.Label();
			this.calibrationLabel5 = new System.Windows.Forms.Label();
			this.calibrationLabel6 = new System.Windows.Forms.Label();
			this.calibrationLabel7 = new System.Windows.Forms.Label();
			this.calibrationLabel8 = new System.Windows.Forms.Label();
			this.infoTabPage = new System.Windows.Forms.TabPage();
			this.infoStatusLabel = new System.Windows.Forms.Label();
			this.infoLabel = new System.Windows.Forms.Label();
			this.infoButton = new System.Windows.Forms.Button();
			this.infoGroupBox = new System.Windows.Forms.GroupBox();
			this.infoLabel1 = new System.Windows.Forms.Label();
			this.infoTextBox1 = new System.Windows.Forms.TextBox();
			this.infoLabel2 = new System.Windows.Forms.Label();
			this.infoTextBox2 = new System.Windows.Forms.TextBox();
			this.infoLabel3 = new System.Windows.Forms.Label();
			this.infoTextBox3 = new System.Windows.Forms.TextBox();
			this.infoLabel4 = new System.Windows.Forms.Label();
			this.infoTextBox4 = new System.Windows.Forms.TextBox();
			this.infoLabel5 = new System.Windows.Forms.Label();
			this.infoTextBox5 = new System.Windows.Forms.TextBox();
			this.commandTabPage = new System.Windows.Forms.TabPage();
			this.loadFileButton = new System.Windows.Forms.Button();
			this.statusLabel = new System.Windows.Forms.Label();
			this.commandTextBox = new System.Windows.Forms.TextBox();
			this.testPageButton = new System.Windows.Forms.Button();
			this.sendButton = new System.Windows.Forms.Button();
			this.commandLabel = new System.Windows.Forms.Label();
			this.actionButton1 = new System.Windows.Forms.Button();
			this.previewGroupBox = new System.Windows.Forms.GroupBox();
			this.imagePanel = new System.Windows.Forms.Panel();
			this.imageButton = new System.Windows.Forms.Button();
			this.imageLabel1 = new System.Windows.Forms.Label();
			this.sizeComboBox = new System.Windows.Forms.ComboBox();
			this.imageLabel2 = new System.Windows.Forms.Label();
			this.imageTextBox = new System.Windows.Forms.TextBox();
			this.imageLabel3 = new System.Windows.Forms.Label();
			this.imageLabel4 = new System.Windows.Forms.Label();
			this.saveTextButton = new System.Windows.Forms.Button();
			this.imageLabel5 = new System.Windows.Forms.Label();
			this.saveImageButton = new System.Windows.Forms.Button();
			this.calibrationPictureBox = new System.Windows.Forms.PictureBox();
			this.dataPanel = new System.Windows.Forms.Panel();
			this.dataLabel1 = new System.Windows.Forms.Label();
			this.dataButton1 = new System.Windows.Forms.Button();
			this.dataButton2 = new System.Windows.Forms.Button();
			this.dataInputTextBox1 = new System.Windows.Forms.TextBox();
			this.dataInputTextBox2 = new System.Windows.Forms.TextBox();
			this.dataLabel2 = new System.Windows.Forms.Label();
			this.dataLabel3 = new System.Windows.Forms.Label();
			this.dataLabel4 = new System.Windows.Forms.Label();
			this.dataLabel5 = new System.Windows.Forms.Label();
			this.dataButton3 = new System.Windows.Forms.Button();
			this.dataTextBox = new System.Windows.Forms.TextBox();
			this.dataLabel6 = new System.Windows.Forms.Label();
			this.dataLabel7 = new System.Windows.Forms.Label();
			this.dataLabel8 = new System.Windows.Forms.Label();
			this.previewPictureBox = new System.Windows.Forms.PictureBox();
			this.dataLabel9 = new System.Windows.Forms.Label();
			this.dataLabel10 = new System.Windows.Forms.Label();
			this.dataLabel11 = new System.Windows.Forms.Label();
			this.dataLabel12 = new System.Windows.Forms.Label();
			this.actionButton2 = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.mainTabControl.SuspendLayout();
			this.settingsTabPage.SuspendLayout();
			this.settingsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).BeginInit();
			this.calibrationTabPage.SuspendLayout();
			this.calibrationGroupBox.SuspendLayout();
			this.infoTabPage.SuspendLayout();
			this.infoGroupBox.SuspendLayout();
			this.commandTabPage.SuspendLayout();
			this.previewGroupBox.SuspendLayout();
			this.imagePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.calibrationPictureBox)).BeginInit();
			this.dataPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// mainTabControl
			// 
			this.mainTabControl.Controls.Add(this.settingsTabPage);
			this.mainTabControl.Controls.Add(this.calibrationTabPage);
			this.mainTabControl.Controls.Add(this.infoTabPage);
			this.mainTabControl.Controls.Add(this.commandTabPage);
			componentResourceManager.ApplyResources(this.mainTabControl, ResourceStrings.LocalizedStrings.GetString(29582));
			this.mainTabControl.Name = ResourceStrings.LocalizedStrings.GetString(29582);
			this.mainTabControl.SelectedIndex = 0;
			// 
			// settingsTabPage
			// 
			this.settingsTabPage.Controls.Add(this.settingsGroupBox);
			componentResourceManager.ApplyResources(this.settingsTabPage, ResourceStrings.LocalizedStrings.GetString(29608));
			this.settingsTabPage.Name = ResourceStrings.LocalizedStrings.GetString(29608);
			this.settingsTabPage.UseVisualStyleBackColor = true;
			// 
			// settingsGroupBox
			// 
			this.settingsGroupBox.Controls.Add(this.settingsCheckBox);
			this.settingsGroupBox.Controls.Add(this.optionComboBox);
			this.settingsGroupBox.Controls.Add(this.optionLabel);
			this.settingsGroupBox.Controls.Add(this.printerComboBox);
			this.settingsGroupBox.Controls.Add(this.typeComboBox);
			this.settingsGroupBox.Controls.Add(this.typeLabel);
			this.settingsGroupBox.Controls.Add(this.settingsButton1);
			this.settingsGroupBox.Controls.Add(this.settingsLabel1);
			this.settingsGroupBox.Controls.Add(this.settingsButton2);
			this.settingsGroupBox.Controls.Add(this.numericUpDown1);
			this.settingsGroupBox.Controls.Add(this.settingsLabel2);
			this.settingsGroupBox.Controls.Add(this.numericUpDown2);
			this.settingsGroupBox.Controls.Add(this.settingsLabel3);
			this.settingsGroupBox.Controls.Add(this.numericUpDown3);
			this.settingsGroupBox.Controls.Add(this.settingsButton3);
			this.settingsGroupBox.Controls.Add(this.settingsLabel4);
			this.settingsGroupBox.Controls.Add(this.settingsLabel5);
			this.settingsGroupBox.Controls.Add(this.settingsLabel6);
			this.settingsGroupBox.Controls.Add(this.settingsLabel7);
			this.settingsGroupBox.Controls.Add(this.settingsLabel8);
			this.settingsGroupBox.Controls.Add(this.settingsLabel9);
			this.settingsGroupBox.Controls.Add(this.settingsLabel10);
			componentResourceManager.ApplyResources(this.settingsGroupBox, ResourceStrings.LocalizedStrings.GetString(29628));
			this.settingsGroupBox.Name = ResourceStrings.LocalizedStrings.GetString(29628);
			this.settingsGroupBox.TabStop = false;
			// 
			// settingsCheckBox
			// 
			componentResourceManager.ApplyResources(this.settingsCheckBox, ResourceStrings.LocalizedStrings.GetString(29670));
			this.settingsCheckBox.Name = ResourceStrings.LocalizedStrings.GetString(29670);
			this.settingsCheckBox.UseVisualStyleBackColor = true;
			// 
			// optionComboBox
			// 
			this.optionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.optionComboBox.FormattingEnabled = true;
			this.optionComboBox.Items.AddRange(new object[] {
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(29702)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(29754))});
			componentResourceManager.ApplyResources(this.optionComboBox, ResourceStrings.LocalizedStrings.GetString(29808));
			this.optionComboBox.Name = ResourceStrings.LocalizedStrings.GetString(29808);
			// 
			// optionLabel
			// 
			componentResourceManager.ApplyResources(this.optionLabel, ResourceStrings.LocalizedStrings.GetString(29848));
			this.optionLabel.Name = ResourceStrings.LocalizedStrings.GetString(29848);
			// 
			// printerComboBox
			// 
			this.printerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.printerComboBox.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.printerComboBox, ResourceStrings.LocalizedStrings.GetString(29882));
			this.printerComboBox.Name = ResourceStrings.LocalizedStrings.GetString(29882);
			this.printerComboBox.SelectedIndexChanged += new System.EventHandler(this.PrinterComboBox_SelectedIndexChanged);
			// 
			// typeComboBox
			// 
			this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.typeComboBox.FormattingEnabled = true;
			this.typeComboBox.Items.AddRange(new object[] {
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(29920)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(29970)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(30022))});
			componentResourceManager.ApplyResources(this.typeComboBox, ResourceStrings.LocalizedStrings.GetString(30074));
			this.typeComboBox.Name = ResourceStrings.LocalizedStrings.GetString(30074);
			this.typeComboBox.SelectedIndexChanged += new System.EventHandler(this.TypeComboBox_SelectedIndexChanged);
			// 
			// typeLabel
			// 
			componentResourceManager.ApplyResources(this.typeLabel, ResourceStrings.LocalizedStrings.GetString(30112));
			this.typeLabel.Name = ResourceStrings.LocalizedStrings.GetString(30112);
			// 
			// settingsButton1
			// 
			componentResourceManager.ApplyResources(this.settingsButton1, ResourceStrings.LocalizedStrings.GetString(30144));
			this.settingsButton1.Name = ResourceStrings.LocalizedStrings.GetString(30144);
			this.settingsButton1.UseVisualStyleBackColor = true;
			this.settingsButton1.Click += new System.EventHandler(this.SettingsButton1_Click);
			// 
			// settingsLabel1
			// 
			componentResourceManager.ApplyResources(this.settingsLabel1, ResourceStrings.LocalizedStrings.GetString(30192));
			this.settingsLabel1.Name = ResourceStrings.LocalizedStrings.GetString(30192);
			// 
			// settingsButton2
			// 
			componentResourceManager.ApplyResources(this.settingsButton2, ResourceStrings.LocalizedStrings.GetString(30228));
			this.settingsButton2.Name = ResourceStrings.LocalizedStrings.GetString(30228);
			this.settingsButton2.UseVisualStyleBackColor = true;
			this.settingsButton2.Click += new System.EventHandler(this.SettingsButton2_Click);
			// 
			// numericUpDown1
			// 
			componentResourceManager.ApplyResources(this.numericUpDown1, ResourceStrings.LocalizedStrings.GetString(30266));
			this.numericUpDown1.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.numericUpDown1.Name = ResourceStrings.LocalizedStrings.GetString(30266);
			this.numericUpDown1.ValueChanged += new System.EventHandler(this.IgnoreClick);
			// 
			// settingsLabel2
			// 
			componentResourceManager.ApplyResources(this.settingsLabel2, ResourceStrings.LocalizedStrings.GetString(30312));
			this.settingsLabel2.Name = ResourceStrings.LocalizedStrings.GetString(30312);
			// 
			// numericUpDown2
			// 
			componentResourceManager.ApplyResources(this.numericUpDown2, ResourceStrings.LocalizedStrings.GetString(30350));
			this.numericUpDown2.Maximum = new decimal(new int[] {
            33,
            0,
            0,
            0});
			this.numericUpDown2.Name = ResourceStrings.LocalizedStrings.GetString(30350);
			// 
			// settingsLabel3
			// 
			componentResourceManager.ApplyResources(this.settingsLabel3, ResourceStrings.LocalizedStrings.GetString(30402));
			this.settingsLabel3.Name = ResourceStrings.LocalizedStrings.GetString(30402);
			// 
			// numericUpDown3
			// 
			componentResourceManager.ApplyResources(this.numericUpDown3, ResourceStrings.LocalizedStrings.GetString(30438));
			this.numericUpDown3.Maximum = new decimal(new int[] {
            33,
            0,
            0,
            0});
			this.numericUpDown3.Name = ResourceStrings.LocalizedStrings.GetString(30438);
			// 
			// settingsButton3
			// 
			componentResourceManager.ApplyResources(this.settingsButton3, ResourceStrings.LocalizedStrings.GetString(30488));
			this.settingsButton3.Name = ResourceStrings.LocalizedStrings.GetString(30488);
			this.settingsButton3.UseVisualStyleBackColor = true;
			this.settingsButton3.Click += new System.EventHandler(this.SettingsButton3_Click);
			// 
			// settingsLabel4
			// 
			componentResourceManager.ApplyResources(this.settingsLabel4, ResourceStrings.LocalizedStrings.GetString(30542));
			this.settingsLabel4.Name = ResourceStrings.LocalizedStrings.GetString(30542);
			// 
			// settingsLabel5
			// 
			componentResourceManager.ApplyResources(this.settingsLabel5, ResourceStrings.LocalizedStrings.GetString(30572));
			this.settingsLabel5.Name = ResourceStrings.LocalizedStrings.GetString(30572);
			// 
			// settingsLabel6
			// 
			componentResourceManager.ApplyResources(this.settingsLabel6, ResourceStrings.LocalizedStrings.GetString(30606));
			this.settingsLabel6.Name = ResourceStrings.LocalizedStrings.GetString(30606);
			// 
			// settingsLabel7
			// 
			componentResourceManager.ApplyResources(this.settingsLabel7, ResourceStrings.LocalizedStrings.GetString(30622));
			this.settingsLabel7.Name = ResourceStrings.LocalizedStrings.GetString(30622);
			// 
			// settingsLabel8
			// 
			componentResourceManager.ApplyResources(this.settingsLabel8, ResourceStrings.LocalizedStrings.GetString(30654));
			this.settingsLabel8.Name = ResourceStrings.LocalizedStrings.GetString(30654);
			// 
			// settingsLabel9
			// 
			componentResourceManager.ApplyResources(this.settingsLabel9, ResourceStrings.LocalizedStrings.GetString(30692));
			this.settingsLabel9.Name = ResourceStrings.LocalizedStrings.GetString(30692);
			// 
			// settingsLabel10
			// 
			componentResourceManager.ApplyResources(this.settingsLabel10, ResourceStrings.LocalizedStrings.GetString(30728));
			this.settingsLabel10.Name = ResourceStrings.LocalizedStrings.GetString(30728);
			// 
			// calibrationTabPage
			// 
			this.calibrationTabPage.Controls.Add(this.calibrationGroupBox);
			componentResourceManager.ApplyResources(this.calibrationTabPage, ResourceStrings.LocalizedStrings.GetString(30766));
			this.calibrationTabPage.Name = ResourceStrings.LocalizedStrings.GetString(30766);
			this.calibrationTabPage.UseVisualStyleBackColor = true;
			// 
			// calibrationGroupBox
			// 
			this.calibrationGroupBox.Controls.Add(this.modeComboBox);
			this.calibrationGroupBox.Controls.Add(this.calibrationPrinterComboBox);
			this.calibrationGroupBox.Controls.Add(this.calibrationLabel1);
			this.calibrationGroupBox.Controls.Add(this.calibrationLabel2);
			this.calibrationGroupBox.Controls.Add(this.speedComboBox);
			this.calibrationGroupBox.Controls.Add(this.printSettingsButton);
			this.calibrationGroupBox.Controls.Add(this.calibrationLabel3);
			this.calibrationGroupBox.Controls.Add(this.calibrationButton);
			this.calibrationGroupBox.Controls.Add(this.calibrationLabel4);
			this.calibrationGroupBox.Controls.Add(this.calibrationLabel5);
			this.calibrationGroupBox.Controls.Add(this.calibrationLabel6);
			this.calibrationGroupBox.Controls.Add(this.calibrationLabel7);
			this.calibrationGroupBox.Controls.Add(this.calibrationLabel8);
			componentResourceManager.ApplyResources(this.calibrationGroupBox, ResourceStrings.LocalizedStrings.GetString(30786));
			this.calibrationGroupBox.Name = ResourceStrings.LocalizedStrings.GetString(30786);
			this.calibrationGroupBox.TabStop = false;
			// 
			// modeComboBox
			// 
			this.modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.modeComboBox.FormattingEnabled = true;
			this.modeComboBox.Items.AddRange(new object[] {
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(30826)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(30872)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(30920)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(30968))});
			componentResourceManager.ApplyResources(this.modeComboBox, ResourceStrings.LocalizedStrings.GetString(31016));
			this.modeComboBox.Name = ResourceStrings.LocalizedStrings.GetString(31016);
			// 
			// calibrationPrinterComboBox
			// 
			this.calibrationPrinterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.calibrationPrinterComboBox.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.calibrationPrinterComboBox, ResourceStrings.LocalizedStrings.GetString(31050));
			this.calibrationPrinterComboBox.Name = ResourceStrings.LocalizedStrings.GetString(31050);
			this.calibrationPrinterComboBox.SelectedIndexChanged += new System.EventHandler(this.CalibrationPrinterComboBox_SelectedIndexChanged);
			// 
			// calibrationLabel1
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel1, ResourceStrings.LocalizedStrings.GetString(31092));
			this.calibrationLabel1.Name = ResourceStrings.LocalizedStrings.GetString(31092);
			// 
			// calibrationLabel2
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel2, ResourceStrings.LocalizedStrings.GetString(31132));
			this.calibrationLabel2.Name = ResourceStrings.LocalizedStrings.GetString(31132);
			// 
			// speedComboBox
			// 
			this.speedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.speedComboBox.FormattingEnabled = true;
			this.speedComboBox.Items.AddRange(new object[] {
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(31160)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(31208)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(31258)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(31308))});
			componentResourceManager.ApplyResources(this.speedComboBox, ResourceStrings.LocalizedStrings.GetString(31358));
			this.speedComboBox.Name = ResourceStrings.LocalizedStrings.GetString(31358);
			// 
			// printSettingsButton
			// 
			componentResourceManager.ApplyResources(this.printSettingsButton, ResourceStrings.LocalizedStrings.GetString(31394));
			this.printSettingsButton.Name = ResourceStrings.LocalizedStrings.GetString(31394);
			this.printSettingsButton.UseVisualStyleBackColor = true;
			this.printSettingsButton.Click += new System.EventHandler(this.PrintCalibrationSettings);
			// 
			// calibrationLabel3
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel3, ResourceStrings.LocalizedStrings.GetString(31436));
			this.calibrationLabel3.Name = ResourceStrings.LocalizedStrings.GetString(31436);
			// 
			// calibrationButton
			// 
			componentResourceManager.ApplyResources(this.calibrationButton, ResourceStrings.LocalizedStrings.GetString(31468));
			this.calibrationButton.Name = ResourceStrings.LocalizedStrings.GetString(31468);
			this.calibrationButton.UseVisualStyleBackColor = true;
			this.calibrationButton.Click += new System.EventHandler(this.CalibrationButton_Click);
			// 
			// calibrationLabel4
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel4, ResourceStrings.LocalizedStrings.GetString(31526));
			this.calibrationLabel4.Name = ResourceStrings.LocalizedStrings.GetString(31526);
			// 
			// calibrationLabel5
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel5, ResourceStrings.LocalizedStrings.GetString(31564));
			this.calibrationLabel5.Name = ResourceStrings.LocalizedStrings.GetString(31564);
			// 
			// calibrationLabel6
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel6, ResourceStrings.LocalizedStrings.GetString(31582));
			this.calibrationLabel6.Name = ResourceStrings.LocalizedStrings.GetString(31582);
			// 
			// calibrationLabel7
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel7, ResourceStrings.LocalizedStrings.GetString(31618));
			this.calibrationLabel7.Name = ResourceStrings.LocalizedStrings.GetString(31618);
			// 
			// calibrationLabel8
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel8, ResourceStrings.LocalizedStrings.GetString(31660));
			this.calibrationLabel8.Name = ResourceStrings.LocalizedStrings.GetString(31660);
			// 
			// infoTabPage
			// 
			this.infoTabPage.Controls.Add(this.infoStatusLabel);
			this.infoTabPage.Controls.Add(this.infoLabel);
			this.infoTabPage.Controls.Add(this.infoButton);
			this.infoTabPage.Controls.Add(this.infoGroupBox);
			componentResourceManager.ApplyResources(this.infoTabPage, ResourceStrings.LocalizedStrings.GetString(31692));
			this.infoTabPage.Name = ResourceStrings.LocalizedStrings.GetString(31692);
			this.infoTabPage.UseVisualStyleBackColor = true;
			// 
			// infoStatusLabel
			// 
			componentResourceManager.ApplyResources(this.infoStatusLabel, ResourceStrings.LocalizedStrings.GetString(31712));
			this.infoStatusLabel.ForeColor = System.Drawing.Color.Blue;
			this.infoStatusLabel.Name = ResourceStrings.LocalizedStrings.GetString(31712);
			// 
			// infoLabel
			// 
			componentResourceManager.ApplyResources(this.infoLabel, ResourceStrings.LocalizedStrings.GetString(31730));
			this.infoLabel.Name = ResourceStrings.LocalizedStrings.GetString(31730);
			// 
			// infoButton
			// 
			componentResourceManager.ApplyResources(this.infoButton, ResourceStrings.LocalizedStrings.GetString(31748));
			this.infoButton.Name = ResourceStrings.LocalizedStrings.GetString(31748);
			this.infoButton.UseVisualStyleBackColor = true;
			this.infoButton.Click += new System.EventHandler(this.InfoButton_Click);
			// 
			// infoGroupBox
			// 
			this.infoGroupBox.Controls.Add(this.infoLabel1);
			this.infoGroupBox.Controls.Add(this.infoTextBox1);
			this.infoGroupBox.Controls.Add(this.infoLabel2);
			this.infoGroupBox.Controls.Add(this.infoTextBox2);
			this.infoGroupBox.Controls.Add(this.infoLabel3);
			this.infoGroupBox.Controls.Add(this.infoTextBox3);
			this.infoGroupBox.Controls.Add(this.infoLabel4);
			this.infoGroupBox.Controls.Add(this.infoTextBox4);
			this.infoGroupBox.Controls.Add(this.infoLabel5);
			this.infoGroupBox.Controls.Add(this.infoTextBox5);
			componentResourceManager.ApplyResources(this.infoGroupBox, ResourceStrings.LocalizedStrings.GetString(31786));
			this.infoGroupBox.Name = ResourceStrings.LocalizedStrings.GetString(31786);
			this.infoGroupBox.TabStop = false;
			// 
			// infoLabel1
			// 
			componentResourceManager.ApplyResources(this.infoLabel1, ResourceStrings.LocalizedStrings.GetString(31808));
			this.infoLabel1.Name = ResourceStrings.LocalizedStrings.GetString(31808);
			// 
			// infoTextBox1
			// 
			componentResourceManager.ApplyResources(this.infoTextBox1, ResourceStrings.LocalizedStrings.GetString(31826));
			this.infoTextBox1.Name = ResourceStrings.LocalizedStrings.GetString(31826);
			this.infoTextBox1.ReadOnly = true;
			// 
			// infoLabel2
			// 
			componentResourceManager.ApplyResources(this.infoLabel2, ResourceStrings.LocalizedStrings.GetString(31874));
			this.infoLabel2.Name = ResourceStrings.LocalizedStrings.GetString(31874);
			// 
			// infoTextBox2
			// 
			componentResourceManager.ApplyResources(this.infoTextBox2, ResourceStrings.LocalizedStrings.GetString(31892));
			this.infoTextBox2.Name = ResourceStrings.LocalizedStrings.GetString(31892);
			this.infoTextBox2.ReadOnly = true;
			// 
			// infoLabel3
			// 
			componentResourceManager.ApplyResources(this.infoLabel3, ResourceStrings.LocalizedStrings.GetString(31942));
			this.infoLabel3.Name = ResourceStrings.LocalizedStrings.GetString(31942);
			// 
			// infoTextBox3
			// 
			componentResourceManager.ApplyResources(this.infoTextBox3, ResourceStrings.LocalizedStrings.GetString(31960));
			this.infoTextBox3.Name = ResourceStrings.LocalizedStrings.GetString(31960);
			// 
			// infoLabel4
			// 
			componentResourceManager.ApplyResources(this.infoLabel4, ResourceStrings.LocalizedStrings.GetString(32010));
			this.infoLabel4.Name = ResourceStrings.LocalizedStrings.GetString(32010);
			// 
			// infoTextBox4
			// 
			componentResourceManager.ApplyResources(this.infoTextBox4, ResourceStrings.LocalizedStrings.GetString(32028));
			this.infoTextBox4.Name = ResourceStrings.LocalizedStrings.GetString(32028);
			// 
			// infoLabel5
			// 
			componentResourceManager.ApplyResources(this.infoLabel5, ResourceStrings.LocalizedStrings.GetString(32078));
			this.infoLabel5.Name = ResourceStrings.LocalizedStrings.GetString(32078);
			// 
			// infoTextBox5
			// 
			componentResourceManager.ApplyResources(this.infoTextBox5, ResourceStrings.LocalizedStrings.GetString(32096));
			this.infoTextBox5.Name = ResourceStrings.LocalizedStrings.GetString(32096);
			// 
			// commandTabPage
			// 
			this.commandTabPage.Controls.Add(this.loadFileButton);
			this.commandTabPage.Controls.Add(this.statusLabel);
			this.commandTabPage.Controls.Add(this.commandTextBox);
			this.commandTabPage.Controls.Add(this.testPageButton);
			this.commandTabPage.Controls.Add(this.sendButton);
			this.commandTabPage.Controls.Add(this.commandLabel);
			componentResourceManager.ApplyResources(this.commandTabPage, ResourceStrings.LocalizedStrings.GetString(32142));
			this.commandTabPage.Name = ResourceStrings.LocalizedStrings.GetString(32142);
			this.commandTabPage.UseVisualStyleBackColor = true;
			// 
			// loadFileButton
			// 
			componentResourceManager.ApplyResources(this.loadFileButton, ResourceStrings.LocalizedStrings.GetString(32162));
			this.loadFileButton.Name = ResourceStrings.LocalizedStrings.GetString(32162);
			this.loadFileButton.UseVisualStyleBackColor = true;
			this.loadFileButton.Click += new System.EventHandler(this.LoadAndSendFile);
			// 
			// statusLabel
			// 
			componentResourceManager.ApplyResources(this.statusLabel, ResourceStrings.LocalizedStrings.GetString(32196));
			this.statusLabel.ForeColor = System.Drawing.Color.Blue;
			this.statusLabel.Name = ResourceStrings.LocalizedStrings.GetString(32196);
			// 
			// commandTextBox
			// 
			componentResourceManager.ApplyResources(this.commandTextBox, ResourceStrings.LocalizedStrings.GetString(32220));
			this.commandTextBox.Name = ResourceStrings.LocalizedStrings.GetString(32220);
			// 
			// testPageButton
			// 
			componentResourceManager.ApplyResources(this.testPageButton, ResourceStrings.LocalizedStrings.GetString(32254));
			this.testPageButton.Name = ResourceStrings.LocalizedStrings.GetString(32254);
			this.testPageButton.UseVisualStyleBackColor = true;
			this.testPageButton.Click += new System.EventHandler(this.PrintTestPage);
			// 
			// sendButton
			// 
			componentResourceManager.ApplyResources(this.sendButton, ResourceStrings.LocalizedStrings.GetString(32282));
			this.sendButton.Name = ResourceStrings.LocalizedStrings.GetString(32282);
			this.sendButton.UseVisualStyleBackColor = true;
			this.sendButton.Click += new System.EventHandler(this.SendTextToPrinter);
			// 
			// commandLabel
			// 
			componentResourceManager.ApplyResources(this.commandLabel, ResourceStrings.LocalizedStrings.GetString(32314));
			this.commandLabel.Name = ResourceStrings.LocalizedStrings.GetString(32314);
			// 
			// actionButton1
			// 
			componentResourceManager.ApplyResources(this.actionButton1, ResourceStrings.LocalizedStrings.GetString(32332));
			this.actionButton1.Name = ResourceStrings.LocalizedStrings.GetString(32332);
			this.actionButton1.UseVisualStyleBackColor = true;
			this.actionButton1.Click += new System.EventHandler(this.ActionButton1_Click);
			// 
			// previewGroupBox
			// 
			this.previewGroupBox.Controls.Add(this.imagePanel);
			this.previewGroupBox.Controls.Add(this.dataPanel);
			componentResourceManager.ApplyResources(this.previewGroupBox, ResourceStrings.LocalizedStrings.GetString(32390));
			this.previewGroupBox.Name = ResourceStrings.LocalizedStrings.GetString(32390);
			this.previewGroupBox.TabStop = false;
			// 
			// imagePanel
			// 
			this.imagePanel.Controls.Add(this.imageButton);
			this.imagePanel.Controls.Add(this.imageLabel1);
			this.imagePanel.Controls.Add(this.sizeComboBox);
			this.imagePanel.Controls.Add(this.imageLabel2);
			this.imagePanel.Controls.Add(this.imageTextBox);
			this.imagePanel.Controls.Add(this.imageLabel3);
			this.imagePanel.Controls.Add(this.imageLabel4);
			this.imagePanel.Controls.Add(this.saveTextButton);
			this.imagePanel.Controls.Add(this.imageLabel5);
			this.imagePanel.Controls.Add(this.saveImageButton);
			this.imagePanel.Controls.Add(this.calibrationPictureBox);
			componentResourceManager.ApplyResources(this.imagePanel, ResourceStrings.LocalizedStrings.GetString(32424));
			this.imagePanel.Name = ResourceStrings.LocalizedStrings.GetString(32424);
			// 
			// imageButton
			// 
			componentResourceManager.ApplyResources(this.imageButton, ResourceStrings.LocalizedStrings.GetString(32450));
			this.imageButton.Name = ResourceStrings.LocalizedStrings.GetString(32450);
			this.imageButton.UseVisualStyleBackColor = true;
			this.imageButton.Click += new System.EventHandler(this.ImageButton_Click);
			// 
			// imageLabel1
			// 
			componentResourceManager.ApplyResources(this.imageLabel1, ResourceStrings.LocalizedStrings.GetString(32486));
			this.imageLabel1.Name = ResourceStrings.LocalizedStrings.GetString(32486);
			// 
			// sizeComboBox
			// 
			this.sizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			componentResourceManager.ApplyResources(this.sizeComboBox, ResourceStrings.LocalizedStrings.GetString(32502));
			this.sizeComboBox.FormattingEnabled = true;
			this.sizeComboBox.Items.AddRange(new object[] {
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(32546)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(32602)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(32660)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(32718)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(32776)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(32834)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(32892)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(32950)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33008)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33066)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33124)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33184)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33244)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33304)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33364)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33424)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33484)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33544)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33604)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33664)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33724)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33784)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33844)),
            componentResourceManager.GetString(ResourceStrings.LocalizedStrings.GetString(33904))});
			this.sizeComboBox.Name = ResourceStrings.LocalizedStrings.GetString(32502);
			this.sizeComboBox.SelectedIndexChanged += new System.EventHandler(this.SizeComboBox_SelectedIndexChanged);
			// 
			// imageLabel2
			// 
			componentResourceManager.ApplyResources(this.imageLabel2, ResourceStrings.LocalizedStrings.GetString(33964));
			this.imageLabel2.Name = ResourceStrings.LocalizedStrings.GetString(33964);
			// 
			// imageTextBox
			// 
			componentResourceManager.ApplyResources(this.imageTextBox, ResourceStrings.LocalizedStrings.GetString(33980));
			this.imageTextBox.Name = ResourceStrings.LocalizedStrings.GetString(33980);
			this.imageTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ImageTextBox_KeyPress);
			// 
			// imageLabel3
			// 
			componentResourceManager.ApplyResources(this.imageLabel3, ResourceStrings.LocalizedStrings.GetString(34018));
			this.imageLabel3.Name = ResourceStrings.LocalizedStrings.GetString(34018);
			// 
			// imageLabel4
			// 
			componentResourceManager.ApplyResources(this.imageLabel4, ResourceStrings.LocalizedStrings.GetString(34034));
			this.imageLabel4.Name = ResourceStrings.LocalizedStrings.GetString(34034);
			// 
			// saveTextButton
			// 
			componentResourceManager.ApplyResources(this.saveTextButton, ResourceStrings.LocalizedStrings.GetString(34072));
			this.saveTextButton.Name = ResourceStrings.LocalizedStrings.GetString(34072);
			this.saveTextButton.UseVisualStyleBackColor = true;
			this.saveTextButton.Click += new System.EventHandler(this.SaveTextToFile);
			// 
			// imageLabel5
			// 
			componentResourceManager.ApplyResources(this.imageLabel5, ResourceStrings.LocalizedStrings.GetString(34116));
			this.imageLabel5.Name = ResourceStrings.LocalizedStrings.GetString(34116);
			// 
			// saveImageButton
			// 
			componentResourceManager.ApplyResources(this.saveImageButton, ResourceStrings.LocalizedStrings.GetString(34132));
			this.saveImageButton.Name = ResourceStrings.LocalizedStrings.GetString(34132);
			this.saveImageButton.UseVisualStyleBackColor = true;
			this.saveImageButton.Click += new System.EventHandler(this.SaveCalibrationImage);
			// 
			// calibrationPictureBox
			// 
			this.calibrationPictureBox.BackColor = System.Drawing.Color.LightSteelBlue;
			this.calibrationPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			componentResourceManager.ApplyResources(this.calibrationPictureBox, ResourceStrings.LocalizedStrings.GetString(34168));
			this.calibrationPictureBox.Name = ResourceStrings.LocalizedStrings.GetString(34168);
			this.calibrationPictureBox.TabStop = false;
			this.calibrationPictureBox.Click += new System.EventHandler(this.ShowCalibrationPreview);
			// 
			// dataPanel
			// 
			this.dataPanel.Controls.Add(this.dataLabel1);
			this.dataPanel.Controls.Add(this.dataButton1);
			this.dataPanel.Controls.Add(this.dataButton2);
			this.dataPanel.Controls.Add(this.dataInputTextBox1);
			this.dataPanel.Controls.Add(this.dataInputTextBox2);
			this.dataPanel.Controls.Add(this.dataLabel2);
			this.dataPanel.Controls.Add(this.dataLabel3);
			this.dataPanel.Controls.Add(this.dataLabel4);
			this.dataPanel.Controls.Add(this.dataLabel5);
			this.dataPanel.Controls.Add(this.dataButton3);
			this.dataPanel.Controls.Add(this.dataTextBox);
			this.dataPanel.Controls.Add(this.dataLabel6);
			this.dataPanel.Controls.Add(this.dataLabel7);
			this.dataPanel.Controls.Add(this.dataLabel8);
			this.dataPanel.Controls.Add(this.previewPictureBox);
			this.dataPanel.Controls.Add(this.dataLabel9);
			this.dataPanel.Controls.Add(this.dataLabel10);
			this.dataPanel.Controls.Add(this.dataLabel11);
			this.dataPanel.Controls.Add(this.dataLabel12);
			componentResourceManager.ApplyResources(this.dataPanel, ResourceStrings.LocalizedStrings.GetString(34224));
			this.dataPanel.Name = ResourceStrings.LocalizedStrings.GetString(34224);
			// 
			// dataLabel1
			// 
			componentResourceManager.ApplyResources(this.dataLabel1, ResourceStrings.LocalizedStrings.GetString(34248));
			this.dataLabel1.Name = ResourceStrings.LocalizedStrings.GetString(34248);
			// 
			// dataButton1
			// 
			componentResourceManager.ApplyResources(this.dataButton1, ResourceStrings.LocalizedStrings.GetString(34276));
			this.dataButton1.Name = ResourceStrings.LocalizedStrings.GetString(34276);
			this.dataButton1.UseVisualStyleBackColor = true;
			this.dataButton1.Click += new System.EventHandler(this.DataButton1_Click);
			// 
			// dataButton2
			// 
			componentResourceManager.ApplyResources(this.dataButton2, ResourceStrings.LocalizedStrings.GetString(34304));
			this.dataButton2.Name = ResourceStrings.LocalizedStrings.GetString(34304);
			this.dataButton2.UseVisualStyleBackColor = true;
			this.dataButton2.Click += new System.EventHandler(this.DataButton2_Click);
			// 
			// dataInputTextBox1
			// 
			componentResourceManager.ApplyResources(this.dataInputTextBox1, ResourceStrings.LocalizedStrings.GetString(34332));
			this.dataInputTextBox1.Name = ResourceStrings.LocalizedStrings.GetString(34332);
			this.dataInputTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DataInputTextBox1_KeyPress);
			// 
			// dataInputTextBox2
			// 
			componentResourceManager.ApplyResources(this.dataInputTextBox2, ResourceStrings.LocalizedStrings.GetString(34362));
			this.dataInputTextBox2.Name = ResourceStrings.LocalizedStrings.GetString(34362);
			this.dataInputTextBox2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DataInputTextBox2_KeyPress);
			// 
			// dataLabel2
			// 
			componentResourceManager.ApplyResources(this.dataLabel2, ResourceStrings.LocalizedStrings.GetString(34392));
			this.dataLabel2.Name = ResourceStrings.LocalizedStrings.GetString(34392);
			// 
			// dataLabel3
			// 
			componentResourceManager.ApplyResources(this.dataLabel3, ResourceStrings.LocalizedStrings.GetString(34420));
			this.dataLabel3.Name = ResourceStrings.LocalizedStrings.GetString(34420);
			// 
			// dataLabel4
			// 
			componentResourceManager.ApplyResources(this.dataLabel4, ResourceStrings.LocalizedStrings.GetString(34448));
			this.dataLabel4.Name = ResourceStrings.LocalizedStrings.GetString(34448);
			// 
			// dataLabel5
			// 
			componentResourceManager.ApplyResources(this.dataLabel5, ResourceStrings.LocalizedStrings.GetString(34476));
			this.dataLabel5.Name = ResourceStrings.LocalizedStrings.GetString(34476);
			// 
			// dataButton3
			// 
			componentResourceManager.ApplyResources(this.dataButton3, ResourceStrings.LocalizedStrings.GetString(34504));
			this.dataButton3.Name = ResourceStrings.LocalizedStrings.GetString(34504);
			this.dataButton3.UseVisualStyleBackColor = true;
			this.dataButton3.Click += new System.EventHandler(this.DataButton3_Click);
			// 
			// dataTextBox
			// 
			componentResourceManager.ApplyResources(this.dataTextBox, ResourceStrings.LocalizedStrings.GetString(34538));
			this.dataTextBox.Name = ResourceStrings.LocalizedStrings.GetString(34538);
			this.dataTextBox.ReadOnly = true;
			// 
			// dataLabel6
			// 
			componentResourceManager.ApplyResources(this.dataLabel6, ResourceStrings.LocalizedStrings.GetString(34574));
			this.dataLabel6.Name = ResourceStrings.LocalizedStrings.GetString(34574);
			// 
			// dataLabel7
			// 
			componentResourceManager.ApplyResources(this.dataLabel7, ResourceStrings.LocalizedStrings.GetString(34592));
			this.dataLabel7.Name = ResourceStrings.LocalizedStrings.GetString(34592);
			// 
			// dataLabel8
			// 
			componentResourceManager.ApplyResources(this.dataLabel8, ResourceStrings.LocalizedStrings.GetString(34624));
			this.dataLabel8.Name = ResourceStrings.LocalizedStrings.GetString(34624);
			// 
			// previewPictureBox
			// 
			this.previewPictureBox.BackColor = System.Drawing.Color.White;
			this.previewPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			componentResourceManager.ApplyResources(this.previewPictureBox, ResourceStrings.LocalizedStrings.GetString(34640));
			this.previewPictureBox.Name = ResourceStrings.LocalizedStrings.GetString(34640);
			this.previewPictureBox.TabStop = false;
			this.previewPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PreviewLineFromMouse);
			this.previewPictureBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ClearPreviewOnMouse);
			// 
			// dataLabel9
			// 
			componentResourceManager.ApplyResources(this.dataLabel9, ResourceStrings.LocalizedStrings.GetString(34682));
			this.dataLabel9.Name = ResourceStrings.LocalizedStrings.GetString(34682);
			// 
			// dataLabel10
			// 
			componentResourceManager.ApplyResources(this.dataLabel10, ResourceStrings.LocalizedStrings.GetString(34724));
			this.dataLabel10.Name = ResourceStrings.LocalizedStrings.GetString(34724);
			// 
			// dataLabel11
			// 
			componentResourceManager.ApplyResources(this.dataLabel11, ResourceStrings.LocalizedStrings.GetString(34762));
			this.dataLabel11.Name = ResourceStrings.LocalizedStrings.GetString(34762);
			// 
			// dataLabel12
			// 
			componentResourceManager.ApplyResources(this.dataLabel12, ResourceStrings.LocalizedStrings.GetString(34798));
			this.dataLabel12.Name = ResourceStrings.LocalizedStrings.GetString(34798);
			// 
			// actionButton2
			// 
			componentResourceManager.ApplyResources(this.actionButton2, ResourceStrings.LocalizedStrings.GetString(34834));
			this.actionButton2.Name = ResourceStrings.LocalizedStrings.GetString(34834);
			this.actionButton2.UseVisualStyleBackColor = true;
			this.actionButton2.Click += new System.EventHandler(this.ActionButton2_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.FileName = ResourceStrings.LocalizedStrings.GetString(34884);
			// 
			// RFIDCalibrationForm
			// 
			componentResourceManager.ApplyResources(this, ResourceStrings.LocalizedStrings.GetString(8184));
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.actionButton1);
			this.Controls.Add(this.actionButton2);
			this.Controls.Add(this.mainTabControl);
			this.Controls.Add(this.previewGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = ResourceStrings.LocalizedStrings.GetString(34918);
			this.Load += new System.EventHandler(this.RFIDCalibrationForm_Load);
			this.mainTabControl.ResumeLayout(false);
			this.settingsTabPage.ResumeLayout(false);
			this.settingsGroupBox.ResumeLayout(false);
			this.settingsGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).EndInit();
			this.calibrationTabPage.ResumeLayout(false);
			this.calibrationGroupBox.ResumeLayout(false);
			this.calibrationGroupBox.PerformLayout();
			this.infoTabPage.ResumeLayout(false);
			this.infoTabPage.PerformLayout();
			this.infoGroupBox.ResumeLayout(false);
			this.infoGroupBox.PerformLayout();
			this.commandTabPage.ResumeLayout(false);
			this.commandTabPage.PerformLayout();
			this.previewGroupBox.ResumeLayout(false);
			this.imagePanel.ResumeLayout(false);
			this.imagePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.calibrationPictureBox)).EndInit();
			this.dataPanel.ResumeLayout(false);
			this.dataPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
