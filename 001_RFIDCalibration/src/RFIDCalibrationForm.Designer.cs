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
			this.refreshButton = new System.Windows.Forms.Button();
			this.powerModeLabel = new System.Windows.Forms.Label();
			this.writeSettingsButton = new System.Windows.Forms.Button();
			this.powerModeNumeric = new System.Windows.Forms.NumericUpDown();
			this.writePowerLabel = new System.Windows.Forms.Label();
			this.writePowerNumeric = new System.Windows.Forms.NumericUpDown();
			this.readPowerLabel = new System.Windows.Forms.Label();
			this.readPowerNumeric = new System.Windows.Forms.NumericUpDown();
			this.burnButton = new System.Windows.Forms.Button();
			this.writePowerUnitLabel = new System.Windows.Forms.Label();
			this.readPowerUnitLabel = new System.Windows.Forms.Label();
			this.firmwareLabel = new System.Windows.Forms.Label();
			this.dpiLabel = new System.Windows.Forms.Label();
			this.sensorTitleLabel = new System.Windows.Forms.Label();
			this.rfidInstalledLabel = new System.Windows.Forms.Label();
			this.rfidStateLabel = new System.Windows.Forms.Label();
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
			this.firmwareLabel2 = new System.Windows.Forms.Label();
			this.dpiLabel2 = new System.Windows.Forms.Label();
			this.rfidInstalledLabel2 = new System.Windows.Forms.Label();
			this.rfidStateLabel2 = new System.Windows.Forms.Label();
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
			this.feedTextBox = new System.Windows.Forms.TextBox();
			this.infoLabel4 = new System.Windows.Forms.Label();
			this.downTextBox = new System.Windows.Forms.TextBox();
			this.infoLabel5 = new System.Windows.Forms.Label();
			this.rightTextBox = new System.Windows.Forms.TextBox();
			this.commandTabPage = new System.Windows.Forms.TabPage();
			this.loadFileButton = new System.Windows.Forms.Button();
			this.statusLabel = new System.Windows.Forms.Label();
			this.commandTextBox = new System.Windows.Forms.TextBox();
			this.testPageButton = new System.Windows.Forms.Button();
			this.sendButton = new System.Windows.Forms.Button();
			this.commandLabel = new System.Windows.Forms.Label();
			this.helpButton = new System.Windows.Forms.Button();
			this.previewGroupBox = new System.Windows.Forms.GroupBox();
			this.imagePanel = new System.Windows.Forms.Panel();
			this.labelLengthButton = new System.Windows.Forms.Button();
			this.imageLabel1 = new System.Windows.Forms.Label();
			this.sensorGainComboBox = new System.Windows.Forms.ComboBox();
			this.imageLabel2 = new System.Windows.Forms.Label();
			this.labelLengthTextBox = new System.Windows.Forms.TextBox();
			this.imageLabel3 = new System.Windows.Forms.Label();
			this.sensorRangeLabel = new System.Windows.Forms.Label();
			this.saveTextButton = new System.Windows.Forms.Button();
			this.imageLabel5 = new System.Windows.Forms.Label();
			this.saveImageButton = new System.Windows.Forms.Button();
			this.calibrationPictureBox = new System.Windows.Forms.PictureBox();
			this.dataPanel = new System.Windows.Forms.Panel();
			this.dataLabel1 = new System.Windows.Forms.Label();
			this.startDotButton = new System.Windows.Forms.Button();
			this.stopDotButton = new System.Windows.Forms.Button();
			this.startDotTextBox = new System.Windows.Forms.TextBox();
			this.stopDotTextBox = new System.Windows.Forms.TextBox();
			this.rfidModuleTypeLabel = new System.Windows.Forms.Label();
			this.rfidModuleVersionLabel = new System.Windows.Forms.Label();
			this.rfidRegionLabel = new System.Windows.Forms.Label();
			this.rfidFrequencyLabel = new System.Windows.Forms.Label();
			this.dataFlashButton = new System.Windows.Forms.Button();
			this.dataTextBox = new System.Windows.Forms.TextBox();
			this.dataLabel6 = new System.Windows.Forms.Label();
			this.chipNameLabel = new System.Windows.Forms.Label();
			this.dataLabel8 = new System.Windows.Forms.Label();
			this.previewPictureBox = new System.Windows.Forms.PictureBox();
			this.measureResultLabel = new System.Windows.Forms.Label();
			this.passCountLabel = new System.Windows.Forms.Label();
			this.failCountLabel = new System.Windows.Forms.Label();
			this.inkErrorLabel = new System.Windows.Forms.Label();
			this.importSettingButton = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.uhfPanel = new System.Windows.Forms.Panel();
			this.hfPanel = new System.Windows.Forms.Panel();
			this.rfidModuleComboBox = new System.Windows.Forms.ComboBox();
			this.altPositionLabel = new System.Windows.Forms.Label();
			this.altPositionComboBox = new System.Windows.Forms.ComboBox();
			this.altPositionUnitLabel = new System.Windows.Forms.Label();
			this.altPowerLabel = new System.Windows.Forms.Label();
			this.altPowerComboBox = new System.Windows.Forms.ComboBox();
			this.altApplyButton = new System.Windows.Forms.Button();
			this.advancedLabel = new System.Windows.Forms.Label();
			this.advancedNumeric = new System.Windows.Forms.NumericUpDown();
			this.advancedUnitLabel = new System.Windows.Forms.Label();
			this.advancedButton = new System.Windows.Forms.Button();
			this.tagDistanceLabel = new System.Windows.Forms.Label();
			this.tagDistanceTextBox = new System.Windows.Forms.TextBox();
			this.tagDistanceUnitLabel = new System.Windows.Forms.Label();
			this.tagDistanceButton = new System.Windows.Forms.Button();
			this.applyRfidSettingsButton = new System.Windows.Forms.Button();
			this.readButton = new System.Windows.Forms.Button();
			this.saveButton = new System.Windows.Forms.Button();
			this.applyButton = new System.Windows.Forms.Button();
			this.mainTabControl.SuspendLayout();
			this.settingsTabPage.SuspendLayout();
			this.settingsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.powerModeNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.writePowerNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.readPowerNumeric)).BeginInit();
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
			componentResourceManager.ApplyResources(this.mainTabControl, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29582));
			this.mainTabControl.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29582);
			this.mainTabControl.SelectedIndex = 0;
			// 
			// settingsTabPage
			// 
			this.settingsTabPage.Controls.Add(this.settingsGroupBox);
			componentResourceManager.ApplyResources(this.settingsTabPage, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29608));
			this.settingsTabPage.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29608);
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
			this.settingsGroupBox.Controls.Add(this.refreshButton);
			this.settingsGroupBox.Controls.Add(this.powerModeLabel);
			this.settingsGroupBox.Controls.Add(this.writeSettingsButton);
			this.settingsGroupBox.Controls.Add(this.powerModeNumeric);
			this.settingsGroupBox.Controls.Add(this.writePowerLabel);
			this.settingsGroupBox.Controls.Add(this.writePowerNumeric);
			this.settingsGroupBox.Controls.Add(this.readPowerLabel);
			this.settingsGroupBox.Controls.Add(this.readPowerNumeric);
			this.settingsGroupBox.Controls.Add(this.burnButton);
			this.settingsGroupBox.Controls.Add(this.writePowerUnitLabel);
			this.settingsGroupBox.Controls.Add(this.readPowerUnitLabel);
			this.settingsGroupBox.Controls.Add(this.firmwareLabel);
			this.settingsGroupBox.Controls.Add(this.dpiLabel);
			this.settingsGroupBox.Controls.Add(this.sensorTitleLabel);
			this.settingsGroupBox.Controls.Add(this.rfidInstalledLabel);
			this.settingsGroupBox.Controls.Add(this.rfidStateLabel);
			componentResourceManager.ApplyResources(this.settingsGroupBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29628));
			this.settingsGroupBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29628);
			this.settingsGroupBox.TabStop = false;
			// 
			// The module combo and the UHF and HF panels that InitPrinterInfo switches between
			// 
			this.settingsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] { this.rfidModuleComboBox, this.uhfPanel, this.hfPanel, this.applyRfidSettingsButton, this.readButton, this.saveButton, this.applyButton });
			this.uhfPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.advancedLabel, this.advancedNumeric, this.advancedUnitLabel, this.advancedButton, this.tagDistanceLabel, this.tagDistanceTextBox, this.tagDistanceUnitLabel, this.tagDistanceButton });
			this.hfPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.altPositionLabel, this.altPositionComboBox, this.altPositionUnitLabel, this.altPowerLabel, this.altPowerComboBox, this.altApplyButton });
			this.rfidModuleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.rfidModuleComboBox.Items.AddRange(new object[] {
            componentResourceManager.GetString("rfidModuleComboBox.Items"),
            componentResourceManager.GetString("rfidModuleComboBox.Items1")});
			this.altPositionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.altPowerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			for (int i = 0; i <= 30; i++)
			{
				this.altPositionComboBox.Items.Add(i.ToString());
				this.altPowerComboBox.Items.Add(i.ToString());
			}
			componentResourceManager.ApplyResources(this.uhfPanel, "uhfPanel");
			this.uhfPanel.Name = "uhfPanel";
			componentResourceManager.ApplyResources(this.hfPanel, "hfPanel");
			this.hfPanel.Name = "hfPanel";
			componentResourceManager.ApplyResources(this.rfidModuleComboBox, "rfidModuleComboBox");
			this.rfidModuleComboBox.Name = "rfidModuleComboBox";
			componentResourceManager.ApplyResources(this.altPositionLabel, "altPositionLabel");
			this.altPositionLabel.Name = "altPositionLabel";
			componentResourceManager.ApplyResources(this.altPositionComboBox, "altPositionComboBox");
			this.altPositionComboBox.Name = "altPositionComboBox";
			componentResourceManager.ApplyResources(this.altPositionUnitLabel, "altPositionUnitLabel");
			this.altPositionUnitLabel.Name = "altPositionUnitLabel";
			componentResourceManager.ApplyResources(this.altPowerLabel, "altPowerLabel");
			this.altPowerLabel.Name = "altPowerLabel";
			componentResourceManager.ApplyResources(this.altPowerComboBox, "altPowerComboBox");
			this.altPowerComboBox.Name = "altPowerComboBox";
			componentResourceManager.ApplyResources(this.altApplyButton, "altApplyButton");
			this.altApplyButton.Name = "altApplyButton";
			componentResourceManager.ApplyResources(this.advancedLabel, "advancedLabel");
			this.advancedLabel.Name = "advancedLabel";
			componentResourceManager.ApplyResources(this.advancedNumeric, "advancedNumeric");
			this.advancedNumeric.Name = "advancedNumeric";
			componentResourceManager.ApplyResources(this.advancedUnitLabel, "advancedUnitLabel");
			this.advancedUnitLabel.Name = "advancedUnitLabel";
			componentResourceManager.ApplyResources(this.advancedButton, "advancedButton");
			this.advancedButton.Name = "advancedButton";
			componentResourceManager.ApplyResources(this.tagDistanceLabel, "tagDistanceLabel");
			this.tagDistanceLabel.Name = "tagDistanceLabel";
			componentResourceManager.ApplyResources(this.tagDistanceTextBox, "tagDistanceTextBox");
			this.tagDistanceTextBox.Name = "tagDistanceTextBox";
			componentResourceManager.ApplyResources(this.tagDistanceUnitLabel, "tagDistanceUnitLabel");
			this.tagDistanceUnitLabel.Name = "tagDistanceUnitLabel";
			componentResourceManager.ApplyResources(this.tagDistanceButton, "tagDistanceButton");
			this.tagDistanceButton.Name = "tagDistanceButton";
			componentResourceManager.ApplyResources(this.applyRfidSettingsButton, "applyRfidSettingsButton");
			this.applyRfidSettingsButton.Name = "applyRfidSettingsButton";
			componentResourceManager.ApplyResources(this.readButton, "readButton");
			this.readButton.Name = "readButton";
			componentResourceManager.ApplyResources(this.saveButton, "saveButton");
			this.saveButton.Name = "saveButton";
			componentResourceManager.ApplyResources(this.applyButton, "applyButton");
			this.applyButton.Name = "applyButton";
			// 
			// settingsCheckBox
			// 
			componentResourceManager.ApplyResources(this.settingsCheckBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29670));
			this.settingsCheckBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29670);
			this.settingsCheckBox.UseVisualStyleBackColor = true;
			// 
			// optionComboBox
			// 
			this.optionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.optionComboBox.FormattingEnabled = true;
			this.optionComboBox.Items.AddRange(new object[] {
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29702)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29754))});
			componentResourceManager.ApplyResources(this.optionComboBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29808));
			this.optionComboBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29808);
			// 
			// optionLabel
			// 
			componentResourceManager.ApplyResources(this.optionLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29848));
			this.optionLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29848);
			// 
			// printerComboBox
			// 
			this.printerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.printerComboBox.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.printerComboBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29882));
			this.printerComboBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29882);
			this.printerComboBox.SelectedIndexChanged += new System.EventHandler(this.comboBoxI2CReg_SelectedIndexChanged);
			// 
			// typeComboBox
			// 
			this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.typeComboBox.FormattingEnabled = true;
			this.typeComboBox.Items.AddRange(new object[] {
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29920)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29970)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30022))});
			componentResourceManager.ApplyResources(this.typeComboBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30074));
			this.typeComboBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30074);
			this.typeComboBox.SelectedIndexChanged += new System.EventHandler(this.cbbPrintType_SelectedIndexChanged);
			// 
			// typeLabel
			// 
			componentResourceManager.ApplyResources(this.typeLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30112));
			this.typeLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30112);
			// 
			// refreshButton
			// 
			componentResourceManager.ApplyResources(this.refreshButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30144));
			this.refreshButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30144);
			this.refreshButton.UseVisualStyleBackColor = true;
			this.refreshButton.Click += new System.EventHandler(this.btnSetReg_Click);
			// 
			// powerModeLabel
			// 
			componentResourceManager.ApplyResources(this.powerModeLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30192));
			this.powerModeLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30192);
			// 
			// writeSettingsButton
			// 
			componentResourceManager.ApplyResources(this.writeSettingsButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30228));
			this.writeSettingsButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30228);
			this.writeSettingsButton.UseVisualStyleBackColor = true;
			this.writeSettingsButton.Click += new System.EventHandler(this.WriteSettingsButton_Click);
			// 
			// powerModeNumeric
			// 
			componentResourceManager.ApplyResources(this.powerModeNumeric, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30266));
			this.powerModeNumeric.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.powerModeNumeric.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30266);
			this.powerModeNumeric.ValueChanged += new System.EventHandler(this.IgnoreClick);
			// 
			// writePowerLabel
			// 
			componentResourceManager.ApplyResources(this.writePowerLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30312));
			this.writePowerLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30312);
			// 
			// writePowerNumeric
			// 
			componentResourceManager.ApplyResources(this.writePowerNumeric, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30350));
			this.writePowerNumeric.Maximum = new decimal(new int[] {
            33,
            0,
            0,
            0});
			this.writePowerNumeric.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30350);
			// 
			// readPowerLabel
			// 
			componentResourceManager.ApplyResources(this.readPowerLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30402));
			this.readPowerLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30402);
			// 
			// readPowerNumeric
			// 
			componentResourceManager.ApplyResources(this.readPowerNumeric, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30438));
			this.readPowerNumeric.Maximum = new decimal(new int[] {
            33,
            0,
            0,
            0});
			this.readPowerNumeric.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30438);
			// 
			// burnButton
			// 
			componentResourceManager.ApplyResources(this.burnButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30488));
			this.burnButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30488);
			this.burnButton.UseVisualStyleBackColor = true;
			this.burnButton.Click += new System.EventHandler(this.BurnButtonOnClick);
			// 
			// writePowerUnitLabel
			// 
			componentResourceManager.ApplyResources(this.writePowerUnitLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30542));
			this.writePowerUnitLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30542);
			// 
			// readPowerUnitLabel
			// 
			componentResourceManager.ApplyResources(this.readPowerUnitLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30572));
			this.readPowerUnitLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30572);
			// 
			// firmwareLabel
			// 
			componentResourceManager.ApplyResources(this.firmwareLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30606));
			this.firmwareLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30606);
			// 
			// dpiLabel
			// 
			componentResourceManager.ApplyResources(this.dpiLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30622));
			this.dpiLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30622);
			// 
			// sensorTitleLabel
			// 
			componentResourceManager.ApplyResources(this.sensorTitleLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30654));
			this.sensorTitleLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30654);
			// 
			// rfidInstalledLabel
			// 
			componentResourceManager.ApplyResources(this.rfidInstalledLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30692));
			this.rfidInstalledLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30692);
			// 
			// rfidStateLabel
			// 
			componentResourceManager.ApplyResources(this.rfidStateLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30728));
			this.rfidStateLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30728);
			// 
			// calibrationTabPage
			// 
			this.calibrationTabPage.Controls.Add(this.calibrationGroupBox);
			componentResourceManager.ApplyResources(this.calibrationTabPage, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30766));
			this.calibrationTabPage.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30766);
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
			this.calibrationGroupBox.Controls.Add(this.firmwareLabel2);
			this.calibrationGroupBox.Controls.Add(this.dpiLabel2);
			this.calibrationGroupBox.Controls.Add(this.rfidInstalledLabel2);
			this.calibrationGroupBox.Controls.Add(this.rfidStateLabel2);
			this.calibrationGroupBox.Controls.Add(this.calibrationLabel8);
			componentResourceManager.ApplyResources(this.calibrationGroupBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30786));
			this.calibrationGroupBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30786);
			this.calibrationGroupBox.TabStop = false;
			// 
			// modeComboBox
			// 
			this.modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.modeComboBox.FormattingEnabled = true;
			this.modeComboBox.Items.AddRange(new object[] {
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30826)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30872)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30920)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(30968))});
			componentResourceManager.ApplyResources(this.modeComboBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31016));
			this.modeComboBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31016);
			// 
			// calibrationPrinterComboBox
			// 
			this.calibrationPrinterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.calibrationPrinterComboBox.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.calibrationPrinterComboBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31050));
			this.calibrationPrinterComboBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31050);
			this.calibrationPrinterComboBox.SelectedIndexChanged += new System.EventHandler(this.comboBoxI2CReg_SelectedIndexChanged);
			// 
			// calibrationLabel1
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel1, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31092));
			this.calibrationLabel1.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31092);
			// 
			// calibrationLabel2
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel2, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31132));
			this.calibrationLabel2.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31132);
			// 
			// speedComboBox
			// 
			this.speedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.speedComboBox.FormattingEnabled = true;
			this.speedComboBox.Items.AddRange(new object[] {
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31160)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31208)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31258)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31308))});
			componentResourceManager.ApplyResources(this.speedComboBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31358));
			this.speedComboBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31358);
			// 
			// printSettingsButton
			// 
			componentResourceManager.ApplyResources(this.printSettingsButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31394));
			this.printSettingsButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31394);
			this.printSettingsButton.UseVisualStyleBackColor = true;
			this.printSettingsButton.Click += new System.EventHandler(this.PrintCalibrationSettings);
			// 
			// calibrationLabel3
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel3, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31436));
			this.calibrationLabel3.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31436);
			// 
			// calibrationButton
			// 
			componentResourceManager.ApplyResources(this.calibrationButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31468));
			this.calibrationButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31468);
			this.calibrationButton.UseVisualStyleBackColor = true;
			this.calibrationButton.Click += new System.EventHandler(this.CalibrationButtonOnClick);
			// 
			// firmwareLabel2
			// 
			componentResourceManager.ApplyResources(this.firmwareLabel2, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31526));
			this.firmwareLabel2.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31526);
			// 
			// dpiLabel2
			// 
			componentResourceManager.ApplyResources(this.dpiLabel2, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31564));
			this.dpiLabel2.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31564);
			// 
			// rfidInstalledLabel2
			// 
			componentResourceManager.ApplyResources(this.rfidInstalledLabel2, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31582));
			this.rfidInstalledLabel2.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31582);
			// 
			// rfidStateLabel2
			// 
			componentResourceManager.ApplyResources(this.rfidStateLabel2, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31618));
			this.rfidStateLabel2.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31618);
			// 
			// calibrationLabel8
			// 
			componentResourceManager.ApplyResources(this.calibrationLabel8, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31660));
			this.calibrationLabel8.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31660);
			// 
			// infoTabPage
			// 
			this.infoTabPage.Controls.Add(this.infoStatusLabel);
			this.infoTabPage.Controls.Add(this.infoLabel);
			this.infoTabPage.Controls.Add(this.infoButton);
			this.infoTabPage.Controls.Add(this.infoGroupBox);
			componentResourceManager.ApplyResources(this.infoTabPage, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31692));
			this.infoTabPage.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31692);
			this.infoTabPage.UseVisualStyleBackColor = true;
			// 
			// infoStatusLabel
			// 
			componentResourceManager.ApplyResources(this.infoStatusLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31712));
			this.infoStatusLabel.ForeColor = System.Drawing.Color.Blue;
			this.infoStatusLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31712);
			// 
			// infoLabel
			// 
			componentResourceManager.ApplyResources(this.infoLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31730));
			this.infoLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31730);
			// 
			// infoButton
			// 
			componentResourceManager.ApplyResources(this.infoButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31748));
			this.infoButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31748);
			this.infoButton.UseVisualStyleBackColor = true;
			this.infoButton.Click += new System.EventHandler(this.nextBtn_Click);
			// 
			// infoGroupBox
			// 
			this.infoGroupBox.Controls.Add(this.infoLabel1);
			this.infoGroupBox.Controls.Add(this.infoTextBox1);
			this.infoGroupBox.Controls.Add(this.infoLabel2);
			this.infoGroupBox.Controls.Add(this.infoTextBox2);
			this.infoGroupBox.Controls.Add(this.infoLabel3);
			this.infoGroupBox.Controls.Add(this.feedTextBox);
			this.infoGroupBox.Controls.Add(this.infoLabel4);
			this.infoGroupBox.Controls.Add(this.downTextBox);
			this.infoGroupBox.Controls.Add(this.infoLabel5);
			this.infoGroupBox.Controls.Add(this.rightTextBox);
			componentResourceManager.ApplyResources(this.infoGroupBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31786));
			this.infoGroupBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31786);
			this.infoGroupBox.TabStop = false;
			// 
			// infoLabel1
			// 
			componentResourceManager.ApplyResources(this.infoLabel1, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31808));
			this.infoLabel1.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31808);
			// 
			// infoTextBox1
			// 
			componentResourceManager.ApplyResources(this.infoTextBox1, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31826));
			this.infoTextBox1.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31826);
			this.infoTextBox1.ReadOnly = true;
			// 
			// infoLabel2
			// 
			componentResourceManager.ApplyResources(this.infoLabel2, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31874));
			this.infoLabel2.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31874);
			// 
			// infoTextBox2
			// 
			componentResourceManager.ApplyResources(this.infoTextBox2, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31892));
			this.infoTextBox2.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31892);
			this.infoTextBox2.ReadOnly = true;
			// 
			// infoLabel3
			// 
			componentResourceManager.ApplyResources(this.infoLabel3, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31942));
			this.infoLabel3.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31942);
			// 
			// feedTextBox
			// 
			componentResourceManager.ApplyResources(this.feedTextBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31960));
			this.feedTextBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(31960);
			// 
			// infoLabel4
			// 
			componentResourceManager.ApplyResources(this.infoLabel4, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32010));
			this.infoLabel4.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32010);
			// 
			// downTextBox
			// 
			componentResourceManager.ApplyResources(this.downTextBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32028));
			this.downTextBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32028);
			// 
			// infoLabel5
			// 
			componentResourceManager.ApplyResources(this.infoLabel5, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32078));
			this.infoLabel5.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32078);
			// 
			// rightTextBox
			// 
			componentResourceManager.ApplyResources(this.rightTextBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32096));
			this.rightTextBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32096);
			// 
			// commandTabPage
			// 
			this.commandTabPage.Controls.Add(this.loadFileButton);
			this.commandTabPage.Controls.Add(this.statusLabel);
			this.commandTabPage.Controls.Add(this.commandTextBox);
			this.commandTabPage.Controls.Add(this.testPageButton);
			this.commandTabPage.Controls.Add(this.sendButton);
			this.commandTabPage.Controls.Add(this.commandLabel);
			componentResourceManager.ApplyResources(this.commandTabPage, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32142));
			this.commandTabPage.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32142);
			this.commandTabPage.UseVisualStyleBackColor = true;
			// 
			// loadFileButton
			// 
			componentResourceManager.ApplyResources(this.loadFileButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32162));
			this.loadFileButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32162);
			this.loadFileButton.UseVisualStyleBackColor = true;
			this.loadFileButton.Click += new System.EventHandler(this.LoadAndSendFile);
			// 
			// statusLabel
			// 
			componentResourceManager.ApplyResources(this.statusLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32196));
			this.statusLabel.ForeColor = System.Drawing.Color.Blue;
			this.statusLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32196);
			// 
			// commandTextBox
			// 
			componentResourceManager.ApplyResources(this.commandTextBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32220));
			this.commandTextBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32220);
			// 
			// testPageButton
			// 
			componentResourceManager.ApplyResources(this.testPageButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32254));
			this.testPageButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32254);
			this.testPageButton.UseVisualStyleBackColor = true;
			this.testPageButton.Click += new System.EventHandler(this.PrintTestPage);
			// 
			// sendButton
			// 
			componentResourceManager.ApplyResources(this.sendButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32282));
			this.sendButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32282);
			this.sendButton.UseVisualStyleBackColor = true;
			this.sendButton.Click += new System.EventHandler(this.SendTextToPrinter);
			// 
			// commandLabel
			// 
			componentResourceManager.ApplyResources(this.commandLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32314));
			this.commandLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32314);
			// 
			// helpButton
			// 
			componentResourceManager.ApplyResources(this.helpButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32332));
			this.helpButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32332);
			this.helpButton.UseVisualStyleBackColor = true;
			this.helpButton.Click += new System.EventHandler(this.HelpButton_Click);
			// 
			// previewGroupBox
			// 
			this.previewGroupBox.Controls.Add(this.imagePanel);
			this.previewGroupBox.Controls.Add(this.dataPanel);
			componentResourceManager.ApplyResources(this.previewGroupBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32390));
			this.previewGroupBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32390);
			this.previewGroupBox.TabStop = false;
			// 
			// imagePanel
			// 
			this.imagePanel.Controls.Add(this.labelLengthButton);
			this.imagePanel.Controls.Add(this.imageLabel1);
			this.imagePanel.Controls.Add(this.sensorGainComboBox);
			this.imagePanel.Controls.Add(this.imageLabel2);
			this.imagePanel.Controls.Add(this.labelLengthTextBox);
			this.imagePanel.Controls.Add(this.imageLabel3);
			this.imagePanel.Controls.Add(this.sensorRangeLabel);
			this.imagePanel.Controls.Add(this.saveTextButton);
			this.imagePanel.Controls.Add(this.imageLabel5);
			this.imagePanel.Controls.Add(this.saveImageButton);
			this.imagePanel.Controls.Add(this.calibrationPictureBox);
			componentResourceManager.ApplyResources(this.imagePanel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32424));
			this.imagePanel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32424);
			// 
			// labelLengthButton
			// 
			componentResourceManager.ApplyResources(this.labelLengthButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32450));
			this.labelLengthButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32450);
			this.labelLengthButton.UseVisualStyleBackColor = true;
			this.labelLengthButton.Click += new System.EventHandler(this.btnPrintAdj_Click);
			// 
			// imageLabel1
			// 
			componentResourceManager.ApplyResources(this.imageLabel1, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32486));
			this.imageLabel1.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32486);
			// 
			// sensorGainComboBox
			// 
			this.sensorGainComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			componentResourceManager.ApplyResources(this.sensorGainComboBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32502));
			this.sensorGainComboBox.FormattingEnabled = true;
			this.sensorGainComboBox.Items.AddRange(new object[] {
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32546)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32602)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32660)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32718)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32776)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32834)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32892)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32950)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33008)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33066)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33124)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33184)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33244)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33304)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33364)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33424)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33484)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33544)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33604)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33664)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33724)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33784)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33844)),
            componentResourceManager.GetString(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33904))});
			this.sensorGainComboBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(32502);
			this.sensorGainComboBox.SelectedIndexChanged += new System.EventHandler(this.sensorGainComboBox_SelectedIndexChanged);
			// 
			// imageLabel2
			// 
			componentResourceManager.ApplyResources(this.imageLabel2, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33964));
			this.imageLabel2.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33964);
			// 
			// labelLengthTextBox
			// 
			componentResourceManager.ApplyResources(this.labelLengthTextBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33980));
			this.labelLengthTextBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(33980);
			this.labelLengthTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNumber_KeyPress);
			// 
			// imageLabel3
			// 
			componentResourceManager.ApplyResources(this.imageLabel3, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34018));
			this.imageLabel3.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34018);
			// 
			// sensorRangeLabel
			// 
			componentResourceManager.ApplyResources(this.sensorRangeLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34034));
			this.sensorRangeLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34034);
			// 
			// saveTextButton
			// 
			componentResourceManager.ApplyResources(this.saveTextButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34072));
			this.saveTextButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34072);
			this.saveTextButton.UseVisualStyleBackColor = true;
			this.saveTextButton.Click += new System.EventHandler(this.SaveTextToFile);
			// 
			// imageLabel5
			// 
			componentResourceManager.ApplyResources(this.imageLabel5, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34116));
			this.imageLabel5.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34116);
			// 
			// saveImageButton
			// 
			componentResourceManager.ApplyResources(this.saveImageButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34132));
			this.saveImageButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34132);
			this.saveImageButton.UseVisualStyleBackColor = true;
			this.saveImageButton.Click += new System.EventHandler(this.SaveCalibrationImage);
			// 
			// calibrationPictureBox
			// 
			this.calibrationPictureBox.BackColor = System.Drawing.Color.LightSteelBlue;
			this.calibrationPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			componentResourceManager.ApplyResources(this.calibrationPictureBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34168));
			this.calibrationPictureBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34168);
			this.calibrationPictureBox.TabStop = false;
			this.calibrationPictureBox.Click += new System.EventHandler(this.ShowCalibrationPreview);
			// 
			// dataPanel
			// 
			this.dataPanel.Controls.Add(this.dataLabel1);
			this.dataPanel.Controls.Add(this.startDotButton);
			this.dataPanel.Controls.Add(this.stopDotButton);
			this.dataPanel.Controls.Add(this.startDotTextBox);
			this.dataPanel.Controls.Add(this.stopDotTextBox);
			this.dataPanel.Controls.Add(this.rfidModuleTypeLabel);
			this.dataPanel.Controls.Add(this.rfidModuleVersionLabel);
			this.dataPanel.Controls.Add(this.rfidRegionLabel);
			this.dataPanel.Controls.Add(this.rfidFrequencyLabel);
			this.dataPanel.Controls.Add(this.dataFlashButton);
			this.dataPanel.Controls.Add(this.dataTextBox);
			this.dataPanel.Controls.Add(this.dataLabel6);
			this.dataPanel.Controls.Add(this.chipNameLabel);
			this.dataPanel.Controls.Add(this.dataLabel8);
			this.dataPanel.Controls.Add(this.previewPictureBox);
			this.dataPanel.Controls.Add(this.measureResultLabel);
			this.dataPanel.Controls.Add(this.passCountLabel);
			this.dataPanel.Controls.Add(this.failCountLabel);
			this.dataPanel.Controls.Add(this.inkErrorLabel);
			componentResourceManager.ApplyResources(this.dataPanel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34224));
			this.dataPanel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34224);
			// 
			// dataLabel1
			// 
			componentResourceManager.ApplyResources(this.dataLabel1, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34248));
			this.dataLabel1.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34248);
			// 
			// startDotButton
			// 
			componentResourceManager.ApplyResources(this.startDotButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34276));
			this.startDotButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34276);
			this.startDotButton.UseVisualStyleBackColor = true;
			this.startDotButton.Click += new System.EventHandler(this.btnPrintStartDot_Click);
			// 
			// stopDotButton
			// 
			componentResourceManager.ApplyResources(this.stopDotButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34304));
			this.stopDotButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34304);
			this.stopDotButton.UseVisualStyleBackColor = true;
			this.stopDotButton.Click += new System.EventHandler(this.btnPrintStopDot_Click);
			// 
			// startDotTextBox
			// 
			componentResourceManager.ApplyResources(this.startDotTextBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34332));
			this.startDotTextBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34332);
			this.startDotTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtStartDot_KeyPress);
			// 
			// stopDotTextBox
			// 
			componentResourceManager.ApplyResources(this.stopDotTextBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34362));
			this.stopDotTextBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34362);
			this.stopDotTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtStopDot_KeyPress);
			// 
			// rfidModuleTypeLabel
			// 
			componentResourceManager.ApplyResources(this.rfidModuleTypeLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34392));
			this.rfidModuleTypeLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34392);
			// 
			// rfidModuleVersionLabel
			// 
			componentResourceManager.ApplyResources(this.rfidModuleVersionLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34420));
			this.rfidModuleVersionLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34420);
			// 
			// rfidRegionLabel
			// 
			componentResourceManager.ApplyResources(this.rfidRegionLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34448));
			this.rfidRegionLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34448);
			// 
			// rfidFrequencyLabel
			// 
			componentResourceManager.ApplyResources(this.rfidFrequencyLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34476));
			this.rfidFrequencyLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34476);
			// 
			// dataFlashButton
			// 
			componentResourceManager.ApplyResources(this.dataFlashButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34504));
			this.dataFlashButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34504);
			this.dataFlashButton.UseVisualStyleBackColor = true;
			this.dataFlashButton.Click += new System.EventHandler(this.Data_Button_Click);
			// 
			// dataTextBox
			// 
			componentResourceManager.ApplyResources(this.dataTextBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34538));
			this.dataTextBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34538);
			this.dataTextBox.ReadOnly = true;
			// 
			// dataLabel6
			// 
			componentResourceManager.ApplyResources(this.dataLabel6, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34574));
			this.dataLabel6.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34574);
			// 
			// chipNameLabel
			// 
			componentResourceManager.ApplyResources(this.chipNameLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34592));
			this.chipNameLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34592);
			// 
			// dataLabel8
			// 
			componentResourceManager.ApplyResources(this.dataLabel8, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34624));
			this.dataLabel8.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34624);
			// 
			// previewPictureBox
			// 
			this.previewPictureBox.BackColor = System.Drawing.Color.White;
			this.previewPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			componentResourceManager.ApplyResources(this.previewPictureBox, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34640));
			this.previewPictureBox.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34640);
			this.previewPictureBox.TabStop = false;
			this.previewPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PreviewLineFromMouse);
			this.previewPictureBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ClearPreviewOnMouse);
			// 
			// measureResultLabel
			// 
			componentResourceManager.ApplyResources(this.measureResultLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34682));
			this.measureResultLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34682);
			// 
			// passCountLabel
			// 
			componentResourceManager.ApplyResources(this.passCountLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34724));
			this.passCountLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34724);
			// 
			// failCountLabel
			// 
			componentResourceManager.ApplyResources(this.failCountLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34762));
			this.failCountLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34762);
			// 
			// inkErrorLabel
			// 
			componentResourceManager.ApplyResources(this.inkErrorLabel, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34798));
			this.inkErrorLabel.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34798);
			// 
			// importSettingButton
			// 
			componentResourceManager.ApplyResources(this.importSettingButton, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34834));
			this.importSettingButton.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34834);
			this.importSettingButton.UseVisualStyleBackColor = true;
			this.importSettingButton.Click += new System.EventHandler(this.ImportSettingButtonOnClick);
			// 
			// openFileDialog
			// 
			this.openFileDialog.FileName = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34884);
			// 
			// RFIDCalibrationForm
			// 
			componentResourceManager.ApplyResources(this, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(8184));
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.importSettingButton);
			this.Controls.Add(this.mainTabControl);
			this.Controls.Add(this.previewGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(34918);
			this.Load += new System.EventHandler(this.RFIDCalibrationForm_Load);
			this.mainTabControl.ResumeLayout(false);
			this.settingsTabPage.ResumeLayout(false);
			this.settingsGroupBox.ResumeLayout(false);
			this.settingsGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.powerModeNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.writePowerNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.readPowerNumeric)).EndInit();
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
