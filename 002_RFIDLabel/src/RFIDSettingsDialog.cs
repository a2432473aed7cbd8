/*
 * Edits one RFIDElement in a modal WinForms dialog, covering its data source, encoder write and
 * read options, and UHF and HF access passwords. The constructor builds the controls, copies the
 * element's values into them through LoadData, and only then wires the change handlers in
 * BindEvents, so the loading assignments do not fire them. The Update*UIState methods form a
 * chain: read state refreshes encoder state, and encoder state refreshes password enabling. OK
 * validates hex data and then calls SaveData, which writes every control back into the same
 * element object and pushes named data segments to the parent document.
 */
using RFIDLabel.Commands;
using RFIDLabel.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;

namespace RFIDLabel;

public class RFIDSettingsDialog : Form
{
    private IContainer components;

    private TabControl tabControl1;
    private TabPage tabDataSource;
    private TabPage tabEncoder;
    private TabPage tabAccessControl;

    private Button btnOK;
    private Button btnCancel;

    /// <summary>
    /// Supplies the edited data source. GetDataSource feeds RFIDElement.Data, and GetPreviewValue
    /// feeds the hex check in btnOK_Click.
    /// </summary>
    private DataSourceSettingsPanel dataSourceSettingsPanel;
    private GroupBox grpEncoderType;
    private Label lblEncoderType;
    /// <summary>
    /// Its displayed text, not its index, drives the UHF, HF and 14443A layout, through substring
    /// tests in UpdateEncoderUIState.
    /// </summary>
    private ComboBox cmbEncoderType;
    private GroupBox grpWriteFormat;
    private Label lblDataType;
    /// <summary>
    /// Index 0 is the mode whose data must pass IsHexString on OK. Index 1 is the mode that shows
    /// the text encoding picker.
    /// </summary>
    private ComboBox cmbDataType;
    private Label lblAlignment;
    private ComboBox cmbAlignment;
    private CheckBox chkIsDoubleWord;
    private GroupBox grpRead;
    /// <summary>
    /// Besides its own group, this box disables the write format and write groups. It is locked
    /// when another element in the document already reads.
    /// </summary>
    private CheckBox chkReadTag;
    private ComboBox cmbReadBank;
    private Label lblReadProcess;
    private NumericUpDown numReadLength;
    private Label lblReadChars;
    private ComboBox cmbReadFormat;
    private CheckBox chkSaveToFile;
    private TextBox txtSavePath;
    private Button btnBrowse;
    private Label lblSaveFormat;
    private TextBox txtSaveFormat;
    private Button btnFormatHelp;
    private Label lblTimeout;
    private NumericUpDown numTimeout;
    private Label lblMs;
    private CheckBox chkPrintMarkOnFail;
    private CheckBox chkErrorOnDuplicate;
    private GroupBox grpCommon;
    private Label lblRetry;
    private NumericUpDown numRetry;
    private Label lblRetryMsg;
    private GroupBox grpUHFWrite;
    private Label lblWriteBank;
    private ComboBox cmbWriteBank;
    private GroupBox grpHFWrite;
    private Label lblWriteStart;
    private NumericUpDown numWriteStart;
    private Label lblPower;
    private ComboBox cmbPower;
    private CheckBox chkUseAccessPwdHF;
    private ComboBox cmbAccessPwdBlockHF;
    private Label lblBlock;
    private ComboBox cmbAccessPwdKeyHF;
    private GroupBox grpUHFAccess;
    private Label lblEpcAccess;
    private ComboBox cmbEpcAccess;
    private Label lblUserAccess;
    private ComboBox cmbUserAccess;
    private Label lblAccessPwdAccess;
    private ComboBox cmbAccessReservedAccess;
    private GroupBox grpAccessPwd;
    private Label lblNewPwd;
    private TextBox txtNewPwd;
    private CheckBox chkNewPwdDb;
    private ComboBox cmbNewPwdField;
    private Label lblOldPwd;
    private TextBox txtOldPwd;
    private CheckBox chkOldPwdDb;
    private ComboBox cmbOldPwdField;
    private GroupBox grpKillPwd;
    private CheckBox chkUseKillPwd;
    private TextBox txtKillPwd;
    /// <summary>
    /// A non-empty selection here is what SaveData stores as KillPwdFromDb.
    /// </summary>
    private ComboBox cmbKillPwdField;
    private GroupBox grpHF14443A;
    private Label lblKeyANew;
    private TextBox txtKeyANew;
    private Label lblKeyBNew;
    private TextBox txtKeyBNew;
    private Label lblKeyAOld;
    private TextBox txtKeyAOld;
    private Label lblKeyBOld;
    private TextBox txtKeyBOld;
    private Label label1;
    private Label label2;
    private Label lblTextEncoding;
    private ComboBox cmbTextEncoding;

    /// <summary>
    /// Holds the caller's element by reference, so SaveData changes that object directly, and so
    /// does UpdateElementContent during LoadData.
    /// </summary>
    public RFIDElement RFIDElement { get; private set; }

    /// <summary>
    /// The order matters. Controls must exist before LoadData touches them, and handlers are bound
    /// last so that setting values during load does not run the UI-state chain before the data is
    /// complete.
    /// </summary>
    public RFIDSettingsDialog(RFIDElement element)
    {
        InitializeComponent();
        RFIDElement = element;
        LoadData();
        BindEvents();
    }

    /// <summary>
    /// btnOK and btnCancel are wired in InitializeComponent, so only the change handlers and the
    /// two helper buttons are attached here.
    /// </summary>
    private void BindEvents()
    {
        chkReadTag.CheckedChanged += (s, e) => UpdateReadUIState();
        cmbEncoderType.SelectedIndexChanged += (s, e) => UpdateEncoderUIState();
        cmbDataType.SelectedIndexChanged += (s, e) => UpdateTextEncodingUIState();
        btnBrowse.Click += btnBrowse_Click;
        btnFormatHelp.Click += btnFormatHelp_Click;
        cmbEpcAccess.SelectedIndexChanged += (s, e) => UpdateAccessControlUIState();
        cmbUserAccess.SelectedIndexChanged += (s, e) => UpdateAccessControlUIState();
        cmbAccessReservedAccess.SelectedIndexChanged += (s, e) => UpdateAccessControlUIState();
        chkUseKillPwd.CheckedChanged += (s, e) => UpdateKillPwdUIState();
    }

    /// <summary>
    /// Only index 1 of cmbDataType shows the encoding picker. Its value is still saved when hidden.
    /// </summary>
    private void UpdateTextEncodingUIState()
    {
        bool isText = cmbDataType.SelectedIndex == 1;
        lblTextEncoding.Visible = isText;
        cmbTextEncoding.Visible = isText;
    }

    private void UpdateKillPwdUIState()
    {
        bool enabled = chkUseKillPwd.Checked;
        txtKillPwd.Enabled = enabled;
        cmbKillPwdField.Enabled = enabled;
    }

    /// <summary>
    /// Computes which password boxes apply from the three access combos, each holding seven items
    /// (indices 0 to 6). For non-UHF encoders both boxes are simply enabled, because
    /// UpdateEncoderUIState hides their group anyway.
    /// </summary>
    private void UpdateAccessControlUIState()
    {
        // 仅在 UHF 模式下才启用和禁用访问密码框
        if (cmbEncoderType.Text.Contains("UHF"))
        {
            // Any non-zero selection needs a new password. For example, EPC at index 1 with the
            // others at 0 enables txtNewPwd but not txtOldPwd.
            bool hasNewOps = cmbEpcAccess.SelectedIndex != 0 || 
                             cmbUserAccess.SelectedIndex != 0 || 
                             cmbAccessReservedAccess.SelectedIndex != 0;
            // Only indices 2, 4, 5 and 6 need the old password. EPC at 4 therefore enables both
            // boxes, while EPC at 3 enables only the new one.
            bool hasOldOps = cmbEpcAccess.SelectedIndex == 2 || cmbEpcAccess.SelectedIndex == 4 || cmbEpcAccess.SelectedIndex == 5 || cmbEpcAccess.SelectedIndex == 6 ||
                             cmbUserAccess.SelectedIndex == 2 || cmbUserAccess.SelectedIndex == 4 || cmbUserAccess.SelectedIndex == 5 || cmbUserAccess.SelectedIndex == 6 ||
                             cmbAccessReservedAccess.SelectedIndex == 2 || cmbAccessReservedAccess.SelectedIndex == 4 || cmbAccessReservedAccess.SelectedIndex == 5 || cmbAccessReservedAccess.SelectedIndex == 6;
            
            txtNewPwd.Enabled = hasNewOps;
            txtOldPwd.Enabled = hasOldOps;
        }
        else
        {
            txtNewPwd.Enabled = true;
            txtOldPwd.Enabled = true;
        }
    }

    private void btnFormatHelp_Click(object sender, EventArgs e)
    {
        MessageBox.Show(LocalMsgManager.Instance.Get("RFIDSettings_01"), "Tip", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Only fills txtSavePath; no file is created here. The default name is a localized string with
    /// ".txt" appended.
    /// </summary>
    private void btnBrowse_Click(object sender, EventArgs e)
    {
        using SaveFileDialog sfd = new SaveFileDialog();
        sfd.Filter = LocalMsgManager.Instance.Get("RFIDSettings_02");
        sfd.FileName = LocalMsgManager.Instance.Get("RFIDSettings_03") + ".txt";
        if (sfd.ShowDialog() == DialogResult.OK)
        {
            txtSavePath.Text = sfd.FileName;
        }
    }

    private void UpdateEncoderUIState()
    {
        string encoderType = cmbEncoderType.Text;
        bool isUhf = encoderType.Contains("UHF");
        // Every "UHF" text also contains "HF", so UHF is excluded explicitly. "UHF …" gives isUhf
        // true and isHf false, while an HF-only name gives the reverse.
        bool isHf = encoderType.Contains("HF") && !isUhf;

        // 读取模式下禁用写入格式整组
        bool isRead = chkReadTag.Checked;
        // While the element reads, write settings do not apply, so the write format and both write
        // groups are disabled together.
        grpWriteFormat.Enabled = !isRead;

        // UHF / HF 写入设置
        grpUHFWrite.Enabled = !isRead && isUhf;
        grpHFWrite.Enabled = !isRead && isHf;

        // The three UHF access groups depend only on the encoder text, not on read mode. The
        // 14443A group is tested separately by its own substring.
        grpUHFAccess.Visible = isUhf;
        grpAccessPwd.Visible = isUhf;
        grpKillPwd.Visible = isUhf;
        
        grpHF14443A.Visible = encoderType.Contains("14443A");    

        // Password enabling depends on the encoder type, so it is refreshed whenever the encoder
        // state is.
        UpdateAccessControlUIState();
    }

    private void UpdateReadUIState()
    {
        bool isRead = chkReadTag.Checked;
        
        // 检查当前单据中是否有其他组件标记为执行读取
        bool hasGlobalRead = false;
        if (RFIDElement.ParentDocument != null)
        {
            // Matches other elements by Id rather than by reference. This element's own saved
            // ReadTag is never counted, so reopening the dialog on the reading element does not
            // lock it.
            hasGlobalRead = RFIDElement.ParentDocument.Elements
                .OfType<RFIDElement>()
                .Any(e => e.Id != RFIDElement.Id && e.ReadTag);
        }

        if (hasGlobalRead)
        {
            // 如果有其他组件已开启读取，则禁用当前组件的所有读取配置操作，且无法开启自己的
            chkReadTag.Enabled = false;
            foreach (Control c in grpRead.Controls)
            {
                if (c != chkReadTag)
                {
                    c.Enabled = false;
                }
            }
        }
        else
        {
            chkReadTag.Enabled = true;
            foreach (Control c in grpRead.Controls)
            {
                if (c != chkReadTag)
                {
                    // Sub-controls follow the checkbox only when no other element reads. In the
                    // locked branch they stay disabled even if this box is checked.
                    c.Enabled = isRead;
                }
            }
        }

        // The write groups depend on chkReadTag, so the encoder state must be recomputed after
        // every read change.
        UpdateEncoderUIState();
    }

    /// <summary>
    /// Recomputes RFIDElement.Data. With a parent document it evaluates the panel's data source
    /// against the document's current record provider. Without one it falls back to the panel's
    /// preview value, with null stored as "".
    /// </summary>
    private void UpdateElementContent()
    {
        LabelDocument doc = RFIDElement.ParentDocument;
        Func<string, string> dbProvider = null;
        if (doc != null)
        {
            dbProvider = doc.GetDatabaseProvider(doc.CurrentRecordIndex);
            RFIDElement.Data = dataSourceSettingsPanel.GetDataSource().Evaluate(0, null, dbProvider, doc, null);
        }
        else
        {
            string val = dataSourceSettingsPanel.GetPreviewValue();
            RFIDElement.Data = string.IsNullOrEmpty(val) ? "" : val;
        }
    }

    private void LoadData()
    {
        if (RFIDElement == null) return;

        // An element with a Data value but no segments is wrapped into a single constant segment,
        // so the panel shows the existing value. This mutates the element even if the dialog is
        // later cancelled.
        if (RFIDElement.DataSource.Segments.Count == 0 && !string.IsNullOrEmpty(RFIDElement.Data))
        {
            RFIDElement.DataSource.Segments.Add(new DataSourceSegment { Type = DataSourceType.Constant, Value = RFIDElement.Data });
        }

        dataSourceSettingsPanel.SetDocument(RFIDElement.ParentDocument);
        dataSourceSettingsPanel.SetDatabaseColumns(RFIDElement.ParentDocument?.DatabaseColumns);
        dataSourceSettingsPanel.SetDataSource(RFIDElement.DataSource);
        
        // 尝试从打开的窗体中获取当前记录数据作为预览，防止Document.Records为空没数据
        var form = Application.OpenForms.OfType<LabelDocumentForm>().FirstOrDefault(f => f.Document == RFIDElement.ParentDocument);
        // Matches the open form by document reference. If none shows this document, no preview
        // data is set.
        if (form != null)
        {
            dataSourceSettingsPanel.SetPreviewData(form.GetCurrentRecordData());
        }

        if (RFIDElement.ParentDocument?.DatabaseColumns != null)
        {
            // The IsSelected column is excluded. All three field lists are cleared and refilled
            // with the same columns, and they stay empty when the document has no columns.
            string[] cols = RFIDElement.ParentDocument.DatabaseColumns.Where(c => c != "IsSelected").ToArray();
            cmbNewPwdField.Items.Clear();
            cmbNewPwdField.Items.AddRange(cols);
            cmbOldPwdField.Items.Clear();
            cmbOldPwdField.Items.AddRange(cols);
            cmbKillPwdField.Items.Clear();
            cmbKillPwdField.Items.AddRange(cols);
        }

        // The string overload selects by text match. The int overloads below use the enum's
        // numeric value as the item index, so each enum's order must follow its combo's item
        // order, and SaveData casts SelectedIndex back the same way.
        SetComboBoxValue(cmbEncoderType, RFIDElement.EncoderType);
        SetComboBoxValue(cmbDataType, (int)RFIDElement.WriteDataType);
        SetComboBoxValue(cmbTextEncoding, RFIDElement.TextEncoding);
        SetComboBoxValue(cmbAlignment, (int)RFIDElement.Alignment);
        chkIsDoubleWord.Checked = RFIDElement.IsDoubleWord;
        chkReadTag.Checked = RFIDElement.ReadTag;
        
        SetComboBoxValue(cmbReadBank, RFIDElement.ReadBank);
        // NumericUpDown.Value throws when a stored value lies outside the control's Minimum and
        // Maximum. numTimeout, for example, tops out at 10000.
        numReadLength.Value = RFIDElement.ReadLength;
        SetComboBoxValue(cmbReadFormat, (int)RFIDElement.ReadFormat);
        chkSaveToFile.Checked = RFIDElement.SaveToFile;
        txtSavePath.Text = RFIDElement.SaveFilePath;
        txtSaveFormat.Text = RFIDElement.SaveFileFormat;
        numTimeout.Value = RFIDElement.Timeout;
        chkPrintMarkOnFail.Checked = RFIDElement.PrintMarkOnFail;
        chkErrorOnDuplicate.Checked = RFIDElement.ErrorOnDuplicate;
        numRetry.Value = RFIDElement.RetryCount;
        
        SetComboBoxValue(cmbWriteBank, RFIDElement.WriteBank);
        numWriteStart.Value = RFIDElement.WriteStartBlock;
        SetComboBoxValue(cmbPower, RFIDElement.Power);
        chkUseAccessPwdHF.Checked = RFIDElement.UseAccessPasswordForHF;
        // The block number is matched as text. SaveData parses it back with int.TryParse.
        SetComboBoxValue(cmbAccessPwdBlockHF, RFIDElement.AccessPasswordBlockHF.ToString());
        SetComboBoxValue(cmbAccessPwdKeyHF, RFIDElement.AccessPasswordKeyHF.ToString());
        
        SetComboBoxValue(cmbEpcAccess, (int)RFIDElement.EpcAccess);
        SetComboBoxValue(cmbUserAccess, (int)RFIDElement.UserAccess);
        SetComboBoxValue(cmbAccessReservedAccess, (int)RFIDElement.AccessReservedAccess);
        
        txtNewPwd.Text = RFIDElement.NewAccessPwd;
        chkNewPwdDb.Checked = RFIDElement.NewAccessPwdFromDb;
        SetComboBoxValue(cmbNewPwdField, RFIDElement.NewAccessPwdField);
        
        txtOldPwd.Text = RFIDElement.OldAccessPwd;
        chkOldPwdDb.Checked = RFIDElement.OldAccessPwdFromDb;
        SetComboBoxValue(cmbOldPwdField, RFIDElement.OldAccessPwdField);
        
        chkUseKillPwd.Checked = RFIDElement.UseKillPwd;
        txtKillPwd.Text = RFIDElement.KillPwd;
        SetComboBoxValue(cmbKillPwdField, RFIDElement.KillPwdField);
        
        txtKeyANew.Text = RFIDElement.KeyANewPwd;
        txtKeyBNew.Text = RFIDElement.KeyBNewPwd;
        txtKeyAOld.Text = RFIDElement.KeyAOldPwd;
        txtKeyBOld.Text = RFIDElement.KeyBOldPwd;

        // Data is refreshed first. UpdateReadUIState already ends in UpdateEncoderUIState, so the
        // next call repeats that refresh.
        UpdateElementContent();
        UpdateReadUIState();
        UpdateEncoderUIState();
        UpdateTextEncodingUIState();
    }

    private void SaveData()
    {
        if (RFIDElement == null) return;

        // The element's data source is replaced before Data is recomputed from it, so the stored
        // Data always reflects the saved segments.
        RFIDElement.DataSource = dataSourceSettingsPanel.GetDataSource();
        UpdateElementContent();

        // 强制同步RFID代码中勾选的共享数据源
        LabelDocument doc = RFIDElement.ParentDocument;
        if (doc != null)
        {
            // Only segments with a name are synced to the document; unnamed segments stay local to
            // this element.
            foreach (var seg in RFIDElement.DataSource.Segments)
            {
                if (!string.IsNullOrEmpty(seg.Name))
                {
                    doc.SyncSharedSegments(seg);
                }
            }
        }

        // Stored as the displayed item text, which is exactly what UpdateEncoderUIState later
        // tests by substring.
        RFIDElement.EncoderType = cmbEncoderType.Text;
        // SelectedIndex is cast straight to the enum. With no selection, the cast value is -1.
        RFIDElement.WriteDataType = (RFIDWriteDataTypeent)cmbDataType.SelectedIndex;
        RFIDElement.TextEncoding = cmbTextEncoding.Text;
        RFIDElement.Alignment = (RFIDAlignmentent)cmbAlignment.SelectedIndex;
        RFIDElement.IsDoubleWord = chkIsDoubleWord.Checked;
        RFIDElement.ReadTag = chkReadTag.Checked;
        
        RFIDElement.ReadBank = cmbReadBank.Text;
        RFIDElement.ReadLength = (int)numReadLength.Value;
        RFIDElement.ReadFormat = (RFIDReadFormatent)cmbReadFormat.SelectedIndex;
        RFIDElement.SaveToFile = chkSaveToFile.Checked;
        RFIDElement.SaveFilePath = txtSavePath.Text;
        RFIDElement.SaveFileFormat = txtSaveFormat.Text;
        RFIDElement.Timeout = (int)numTimeout.Value;
        RFIDElement.PrintMarkOnFail = chkPrintMarkOnFail.Checked;
        RFIDElement.ErrorOnDuplicate = chkErrorOnDuplicate.Checked;
        RFIDElement.RetryCount = (int)numRetry.Value;
        
        RFIDElement.WriteBank = cmbWriteBank.Text;
        RFIDElement.WriteStartBlock = (int)numWriteStart.Value;
        RFIDElement.Power = cmbPower.Text;
        RFIDElement.UseAccessPasswordForHF = chkUseAccessPwdHF.Checked;
        // Non-numeric block text leaves the previous AccessPasswordBlockHF unchanged.
        if (int.TryParse(cmbAccessPwdBlockHF.Text, out int block)) RFIDElement.AccessPasswordBlockHF = block;
        RFIDElement.AccessPasswordKeyHF = cmbAccessPwdKeyHF.Text;

        RFIDElement.EpcAccess = (RFIDAccessent)cmbEpcAccess.SelectedIndex;
        RFIDElement.UserAccess = (RFIDAccessent)cmbUserAccess.SelectedIndex;
        RFIDElement.AccessReservedAccess = (RFIDAccessent)cmbAccessReservedAccess.SelectedIndex;

        RFIDElement.NewAccessPwd = txtNewPwd.Text;
        RFIDElement.NewAccessPwdFromDb = chkNewPwdDb.Checked;
        RFIDElement.NewAccessPwdField = cmbNewPwdField.Text;
        
        RFIDElement.OldAccessPwd = txtOldPwd.Text;
        RFIDElement.OldAccessPwdFromDb = chkOldPwdDb.Checked;
        RFIDElement.OldAccessPwdField = cmbOldPwdField.Text;
        
        RFIDElement.UseKillPwd = chkUseKillPwd.Checked;
        RFIDElement.KillPwd = txtKillPwd.Text;
        RFIDElement.KillPwdField = cmbKillPwdField.Text;
        // KillPwdFromDb is derived rather than taken from a checkbox. Choosing any column gives
        // true, and an empty selection gives false, independent of chkUseKillPwd.
        RFIDElement.KillPwdFromDb = cmbKillPwdField.Text != "";
        
        RFIDElement.KeyANewPwd = txtKeyANew.Text;
        RFIDElement.KeyBNewPwd = txtKeyBNew.Text;
        RFIDElement.KeyAOldPwd = txtKeyAOld.Text;
        RFIDElement.KeyBOldPwd = txtKeyBOld.Text;
    }

    /// <summary>
    /// FindStringExact ignores case. A null value leaves the current selection alone, and text with
    /// no matching item is assigned to Text instead.
    /// </summary>
    private void SetComboBoxValue(ComboBox comboBox, string value)
    {
        if (comboBox == null || value == null) return;
        int index = comboBox.FindStringExact(value);
        if (index >= 0)
            comboBox.SelectedIndex = index;
        else
            comboBox.Text = value;
    }

    /// <summary>
    /// The index is not range-checked. -1 clears the selection, and an index past the item count
    /// makes SelectedIndex throw.
    /// </summary>
    private void SetComboBoxValue(ComboBox comboBox, int selIndex)
    {
        if (comboBox == null) return;

        comboBox.SelectedIndex = selIndex;
    }

    /// <summary>
    /// Null or empty counts as valid, so blank data passes the OK check. "0A1f" passes, while "0G"
    /// fails on the G.
    /// </summary>
    private bool IsHexString(string text)
    {
        if (string.IsNullOrEmpty(text)) return true;
        return text.All(c => "0123456789ABCDEFabcdef".Contains(c));
    }

    private void btnOK_Click(object sender, EventArgs e)
    {

        // Validation only runs when writing in data type 0. It checks the panel's preview value,
        // not the evaluated Data.
        if (!chkReadTag.Checked && cmbDataType.SelectedIndex == 0)
        {
            string val = dataSourceSettingsPanel.GetPreviewValue();
            if (!IsHexString(val))
            {
                MessageBox.Show(LocalMsgManager.Instance.Get("RFIDSettings_04"), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // On failure the dialog stays open and SaveData is not called.
                return;
            }
        }

        SaveData();
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Skips SaveData, but the changes LoadData made on open (the constant segment and the
    /// refreshed Data) remain on the element.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Text, layout and combo item strings all come from the form's resources. The item counts set
    /// here (seven access levels, two data types, four encoder types) are what the index logic
    /// above relies on.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(RFIDSettingsDialog));
        tabControl1 = new TabControl();
        tabDataSource = new TabPage();
        dataSourceSettingsPanel = new DataSourceSettingsPanel();
        tabEncoder = new TabPage();
        grpEncoderType = new GroupBox();
        lblEncoderType = new Label();
        cmbEncoderType = new ComboBox();
        grpWriteFormat = new GroupBox();
        lblDataType = new Label();
        cmbDataType = new ComboBox();
        lblTextEncoding = new Label();
        cmbTextEncoding = new ComboBox();
        lblAlignment = new Label();
        cmbAlignment = new ComboBox();
        chkIsDoubleWord = new CheckBox();
        grpRead = new GroupBox();
        chkReadTag = new CheckBox();
        cmbReadBank = new ComboBox();
        lblReadProcess = new Label();
        numReadLength = new NumericUpDown();
        lblReadChars = new Label();
        cmbReadFormat = new ComboBox();
        chkSaveToFile = new CheckBox();
        txtSavePath = new TextBox();
        btnBrowse = new Button();
        lblSaveFormat = new Label();
        txtSaveFormat = new TextBox();
        btnFormatHelp = new Button();
        lblTimeout = new Label();
        numTimeout = new NumericUpDown();
        lblMs = new Label();
        chkPrintMarkOnFail = new CheckBox();
        chkErrorOnDuplicate = new CheckBox();
        grpCommon = new GroupBox();
        lblRetry = new Label();
        numRetry = new NumericUpDown();
        lblRetryMsg = new Label();
        grpUHFWrite = new GroupBox();
        lblWriteBank = new Label();
        cmbWriteBank = new ComboBox();
        grpHFWrite = new GroupBox();
        lblWriteStart = new Label();
        numWriteStart = new NumericUpDown();
        lblPower = new Label();
        cmbPower = new ComboBox();
        chkUseAccessPwdHF = new CheckBox();
        cmbAccessPwdBlockHF = new ComboBox();
        lblBlock = new Label();
        cmbAccessPwdKeyHF = new ComboBox();
        tabAccessControl = new TabPage();
        grpUHFAccess = new GroupBox();
        lblEpcAccess = new Label();
        cmbEpcAccess = new ComboBox();
        lblUserAccess = new Label();
        cmbUserAccess = new ComboBox();
        lblAccessPwdAccess = new Label();
        cmbAccessReservedAccess = new ComboBox();
        grpAccessPwd = new GroupBox();
        label2 = new Label();
        label1 = new Label();
        lblNewPwd = new Label();
        txtNewPwd = new TextBox();
        chkNewPwdDb = new CheckBox();
        cmbNewPwdField = new ComboBox();
        lblOldPwd = new Label();
        txtOldPwd = new TextBox();
        chkOldPwdDb = new CheckBox();
        cmbOldPwdField = new ComboBox();
        grpKillPwd = new GroupBox();
        chkUseKillPwd = new CheckBox();
        txtKillPwd = new TextBox();
        grpHF14443A = new GroupBox();
        lblKeyANew = new Label();
        txtKeyANew = new TextBox();
        lblKeyBNew = new Label();
        txtKeyBNew = new TextBox();
        lblKeyAOld = new Label();
        txtKeyAOld = new TextBox();
        lblKeyBOld = new Label();
        txtKeyBOld = new TextBox();
        btnOK = new Button();
        btnCancel = new Button();
        cmbKillPwdField = new ComboBox();
        tabControl1.SuspendLayout();
        tabDataSource.SuspendLayout();
        tabEncoder.SuspendLayout();
        grpEncoderType.SuspendLayout();
        grpWriteFormat.SuspendLayout();
        grpRead.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)numReadLength).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numTimeout).BeginInit();
        grpCommon.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)numRetry).BeginInit();
        grpUHFWrite.SuspendLayout();
        grpHFWrite.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)numWriteStart).BeginInit();
        tabAccessControl.SuspendLayout();
        grpUHFAccess.SuspendLayout();
        grpAccessPwd.SuspendLayout();
        grpKillPwd.SuspendLayout();
        grpHF14443A.SuspendLayout();
        SuspendLayout();
        // 
        // tabControl1
        // 
        resources.ApplyResources(tabControl1, "tabControl1");
        tabControl1.Controls.Add(tabDataSource);
        tabControl1.Controls.Add(tabEncoder);
        tabControl1.Controls.Add(tabAccessControl);
        tabControl1.Name = "tabControl1";
        tabControl1.SelectedIndex = 0;
        // 
        // tabDataSource
        // 
        resources.ApplyResources(tabDataSource, "tabDataSource");
        tabDataSource.Controls.Add(dataSourceSettingsPanel);
        tabDataSource.Name = "tabDataSource";
        tabDataSource.UseVisualStyleBackColor = true;
        // 
        // dataSourceSettingsPanel
        // 
        resources.ApplyResources(dataSourceSettingsPanel, "dataSourceSettingsPanel");
        dataSourceSettingsPanel.Name = "dataSourceSettingsPanel";
        // 
        // tabEncoder
        // 
        resources.ApplyResources(tabEncoder, "tabEncoder");
        tabEncoder.Controls.Add(grpEncoderType);
        tabEncoder.Controls.Add(grpWriteFormat);
        tabEncoder.Controls.Add(grpRead);
        tabEncoder.Controls.Add(grpCommon);
        tabEncoder.Controls.Add(grpUHFWrite);
        tabEncoder.Controls.Add(grpHFWrite);
        tabEncoder.Name = "tabEncoder";
        tabEncoder.UseVisualStyleBackColor = true;
        // 
        // grpEncoderType
        // 
        resources.ApplyResources(grpEncoderType, "grpEncoderType");
        grpEncoderType.Controls.Add(lblEncoderType);
        grpEncoderType.Controls.Add(cmbEncoderType);
        grpEncoderType.Name = "grpEncoderType";
        grpEncoderType.TabStop = false;
        // 
        // lblEncoderType
        // 
        resources.ApplyResources(lblEncoderType, "lblEncoderType");
        lblEncoderType.Name = "lblEncoderType";
        // 
        // cmbEncoderType
        // 
        resources.ApplyResources(cmbEncoderType, "cmbEncoderType");
        cmbEncoderType.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbEncoderType.Items.AddRange(new object[] { resources.GetString("cmbEncoderType.Items"), resources.GetString("cmbEncoderType.Items1"), resources.GetString("cmbEncoderType.Items2"), resources.GetString("cmbEncoderType.Items3") });
        cmbEncoderType.Name = "cmbEncoderType";
        // 
        // grpWriteFormat
        // 
        resources.ApplyResources(grpWriteFormat, "grpWriteFormat");
        grpWriteFormat.Controls.Add(lblDataType);
        grpWriteFormat.Controls.Add(cmbDataType);
        grpWriteFormat.Controls.Add(lblTextEncoding);
        grpWriteFormat.Controls.Add(cmbTextEncoding);
        grpWriteFormat.Controls.Add(lblAlignment);
        grpWriteFormat.Controls.Add(cmbAlignment);
        grpWriteFormat.Controls.Add(chkIsDoubleWord);
        grpWriteFormat.Name = "grpWriteFormat";
        grpWriteFormat.TabStop = false;
        // 
        // lblDataType
        // 
        resources.ApplyResources(lblDataType, "lblDataType");
        lblDataType.Name = "lblDataType";
        // 
        // cmbDataType
        // 
        resources.ApplyResources(cmbDataType, "cmbDataType");
        cmbDataType.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbDataType.Items.AddRange(new object[] { resources.GetString("cmbDataType.Items"), resources.GetString("cmbDataType.Items1") });
        cmbDataType.Name = "cmbDataType";
        // 
        // lblTextEncoding
        // 
        resources.ApplyResources(lblTextEncoding, "lblTextEncoding");
        lblTextEncoding.Name = "lblTextEncoding";
        // 
        // cmbTextEncoding
        // 
        resources.ApplyResources(cmbTextEncoding, "cmbTextEncoding");
        cmbTextEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbTextEncoding.Items.AddRange(new object[] { resources.GetString("cmbTextEncoding.Items"), resources.GetString("cmbTextEncoding.Items1"), resources.GetString("cmbTextEncoding.Items2"), resources.GetString("cmbTextEncoding.Items3"), resources.GetString("cmbTextEncoding.Items4"), resources.GetString("cmbTextEncoding.Items5"), resources.GetString("cmbTextEncoding.Items6") });
        cmbTextEncoding.Name = "cmbTextEncoding";
        // 
        // lblAlignment
        // 
        resources.ApplyResources(lblAlignment, "lblAlignment");
        lblAlignment.Name = "lblAlignment";
        // 
        // cmbAlignment
        // 
        resources.ApplyResources(cmbAlignment, "cmbAlignment");
        cmbAlignment.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbAlignment.Items.AddRange(new object[] { resources.GetString("cmbAlignment.Items"), resources.GetString("cmbAlignment.Items1"), resources.GetString("cmbAlignment.Items2"), resources.GetString("cmbAlignment.Items3") });
        cmbAlignment.Name = "cmbAlignment";
        // 
        // chkIsDoubleWord
        // 
        resources.ApplyResources(chkIsDoubleWord, "chkIsDoubleWord");
        chkIsDoubleWord.Name = "chkIsDoubleWord";
        // 
        // grpRead
        // 
        resources.ApplyResources(grpRead, "grpRead");
        grpRead.Controls.Add(chkReadTag);
        grpRead.Controls.Add(cmbReadBank);
        grpRead.Controls.Add(lblReadProcess);
        grpRead.Controls.Add(numReadLength);
        grpRead.Controls.Add(lblReadChars);
        grpRead.Controls.Add(cmbReadFormat);
        grpRead.Controls.Add(chkSaveToFile);
        grpRead.Controls.Add(txtSavePath);
        grpRead.Controls.Add(btnBrowse);
        grpRead.Controls.Add(lblSaveFormat);
        grpRead.Controls.Add(txtSaveFormat);
        grpRead.Controls.Add(btnFormatHelp);
        grpRead.Controls.Add(lblTimeout);
        grpRead.Controls.Add(numTimeout);
        grpRead.Controls.Add(lblMs);
        grpRead.Controls.Add(chkPrintMarkOnFail);
        grpRead.Controls.Add(chkErrorOnDuplicate);
        grpRead.Name = "grpRead";
        grpRead.TabStop = false;
        // 
        // chkReadTag
        // 
        resources.ApplyResources(chkReadTag, "chkReadTag");
        chkReadTag.Name = "chkReadTag";
        // 
        // cmbReadBank
        // 
        resources.ApplyResources(cmbReadBank, "cmbReadBank");
        cmbReadBank.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbReadBank.Items.AddRange(new object[] { resources.GetString("cmbReadBank.Items"), resources.GetString("cmbReadBank.Items1"), resources.GetString("cmbReadBank.Items2") });
        cmbReadBank.Name = "cmbReadBank";
        // 
        // lblReadProcess
        // 
        resources.ApplyResources(lblReadProcess, "lblReadProcess");
        lblReadProcess.Name = "lblReadProcess";
        // 
        // numReadLength
        // 
        resources.ApplyResources(numReadLength, "numReadLength");
        numReadLength.Minimum = new decimal(new int[] { 100, 0, 0, int.MinValue });
        numReadLength.Name = "numReadLength";
        // 
        // lblReadChars
        // 
        resources.ApplyResources(lblReadChars, "lblReadChars");
        lblReadChars.Name = "lblReadChars";
        // 
        // cmbReadFormat
        // 
        resources.ApplyResources(cmbReadFormat, "cmbReadFormat");
        cmbReadFormat.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbReadFormat.Items.AddRange(new object[] { resources.GetString("cmbReadFormat.Items"), resources.GetString("cmbReadFormat.Items1"), resources.GetString("cmbReadFormat.Items2"), resources.GetString("cmbReadFormat.Items3"), resources.GetString("cmbReadFormat.Items4"), resources.GetString("cmbReadFormat.Items5"), resources.GetString("cmbReadFormat.Items6"), resources.GetString("cmbReadFormat.Items7"), resources.GetString("cmbReadFormat.Items8"), resources.GetString("cmbReadFormat.Items9") });
        cmbReadFormat.Name = "cmbReadFormat";
        // 
        // chkSaveToFile
        // 
        resources.ApplyResources(chkSaveToFile, "chkSaveToFile");
        chkSaveToFile.Name = "chkSaveToFile";
        // 
        // txtSavePath
        // 
        resources.ApplyResources(txtSavePath, "txtSavePath");
        txtSavePath.Name = "txtSavePath";
        // 
        // btnBrowse
        // 
        resources.ApplyResources(btnBrowse, "btnBrowse");
        btnBrowse.Name = "btnBrowse";
        // 
        // lblSaveFormat
        // 
        resources.ApplyResources(lblSaveFormat, "lblSaveFormat");
        lblSaveFormat.Name = "lblSaveFormat";
        // 
        // txtSaveFormat
        // 
        resources.ApplyResources(txtSaveFormat, "txtSaveFormat");
        txtSaveFormat.Name = "txtSaveFormat";
        // 
        // btnFormatHelp
        // 
        resources.ApplyResources(btnFormatHelp, "btnFormatHelp");
        btnFormatHelp.Name = "btnFormatHelp";
        // 
        // lblTimeout
        // 
        resources.ApplyResources(lblTimeout, "lblTimeout");
        lblTimeout.Name = "lblTimeout";
        // 
        // numTimeout
        // 
        resources.ApplyResources(numTimeout, "numTimeout");
        numTimeout.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
        numTimeout.Name = "numTimeout";
        // 
        // lblMs
        // 
        resources.ApplyResources(lblMs, "lblMs");
        lblMs.Name = "lblMs";
        // 
        // chkPrintMarkOnFail
        // 
        resources.ApplyResources(chkPrintMarkOnFail, "chkPrintMarkOnFail");
        chkPrintMarkOnFail.Name = "chkPrintMarkOnFail";
        // 
        // chkErrorOnDuplicate
        // 
        resources.ApplyResources(chkErrorOnDuplicate, "chkErrorOnDuplicate");
        chkErrorOnDuplicate.Name = "chkErrorOnDuplicate";
        // 
        // grpCommon
        // 
        resources.ApplyResources(grpCommon, "grpCommon");
        grpCommon.Controls.Add(lblRetry);
        grpCommon.Controls.Add(numRetry);
        grpCommon.Controls.Add(lblRetryMsg);
        grpCommon.Name = "grpCommon";
        grpCommon.TabStop = false;
        // 
        // lblRetry
        // 
        resources.ApplyResources(lblRetry, "lblRetry");
        lblRetry.Name = "lblRetry";
        // 
        // numRetry
        // 
        resources.ApplyResources(numRetry, "numRetry");
        numRetry.Name = "numRetry";
        // 
        // lblRetryMsg
        // 
        resources.ApplyResources(lblRetryMsg, "lblRetryMsg");
        lblRetryMsg.Name = "lblRetryMsg";
        // 
        // grpUHFWrite
        // 
        resources.ApplyResources(grpUHFWrite, "grpUHFWrite");
        grpUHFWrite.Controls.Add(lblWriteBank);
        grpUHFWrite.Controls.Add(cmbWriteBank);
        grpUHFWrite.Name = "grpUHFWrite";
        grpUHFWrite.TabStop = false;
        // 
        // lblWriteBank
        // 
        resources.ApplyResources(lblWriteBank, "lblWriteBank");
        lblWriteBank.Name = "lblWriteBank";
        // 
        // cmbWriteBank
        // 
        resources.ApplyResources(cmbWriteBank, "cmbWriteBank");
        cmbWriteBank.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbWriteBank.Items.AddRange(new object[] { resources.GetString("cmbWriteBank.Items"), resources.GetString("cmbWriteBank.Items1") });
        cmbWriteBank.Name = "cmbWriteBank";
        // 
        // grpHFWrite
        // 
        resources.ApplyResources(grpHFWrite, "grpHFWrite");
        grpHFWrite.Controls.Add(lblWriteStart);
        grpHFWrite.Controls.Add(numWriteStart);
        grpHFWrite.Controls.Add(lblPower);
        grpHFWrite.Controls.Add(cmbPower);
        grpHFWrite.Controls.Add(chkUseAccessPwdHF);
        grpHFWrite.Controls.Add(cmbAccessPwdBlockHF);
        grpHFWrite.Controls.Add(lblBlock);
        grpHFWrite.Controls.Add(cmbAccessPwdKeyHF);
        grpHFWrite.Name = "grpHFWrite";
        grpHFWrite.TabStop = false;
        // 
        // lblWriteStart
        // 
        resources.ApplyResources(lblWriteStart, "lblWriteStart");
        lblWriteStart.Name = "lblWriteStart";
        // 
        // numWriteStart
        // 
        resources.ApplyResources(numWriteStart, "numWriteStart");
        numWriteStart.Name = "numWriteStart";
        // 
        // lblPower
        // 
        resources.ApplyResources(lblPower, "lblPower");
        lblPower.Name = "lblPower";
        // 
        // cmbPower
        // 
        resources.ApplyResources(cmbPower, "cmbPower");
        cmbPower.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbPower.Items.AddRange(new object[] { resources.GetString("cmbPower.Items"), resources.GetString("cmbPower.Items1"), resources.GetString("cmbPower.Items2"), resources.GetString("cmbPower.Items3") });
        cmbPower.Name = "cmbPower";
        // 
        // chkUseAccessPwdHF
        // 
        resources.ApplyResources(chkUseAccessPwdHF, "chkUseAccessPwdHF");
        chkUseAccessPwdHF.Name = "chkUseAccessPwdHF";
        // 
        // cmbAccessPwdBlockHF
        // 
        resources.ApplyResources(cmbAccessPwdBlockHF, "cmbAccessPwdBlockHF");
        cmbAccessPwdBlockHF.Items.AddRange(new object[] { resources.GetString("cmbAccessPwdBlockHF.Items"), resources.GetString("cmbAccessPwdBlockHF.Items1"), resources.GetString("cmbAccessPwdBlockHF.Items2") });
        cmbAccessPwdBlockHF.Name = "cmbAccessPwdBlockHF";
        // 
        // lblBlock
        // 
        resources.ApplyResources(lblBlock, "lblBlock");
        lblBlock.Name = "lblBlock";
        // 
        // cmbAccessPwdKeyHF
        // 
        resources.ApplyResources(cmbAccessPwdKeyHF, "cmbAccessPwdKeyHF");
        cmbAccessPwdKeyHF.Items.AddRange(new object[] { resources.GetString("cmbAccessPwdKeyHF.Items"), resources.GetString("cmbAccessPwdKeyHF.Items1") });
        cmbAccessPwdKeyHF.Name = "cmbAccessPwdKeyHF";
        // 
        // tabAccessControl
        // 
        resources.ApplyResources(tabAccessControl, "tabAccessControl");
        tabAccessControl.Controls.Add(grpUHFAccess);
        tabAccessControl.Controls.Add(grpAccessPwd);
        tabAccessControl.Controls.Add(grpKillPwd);
        tabAccessControl.Controls.Add(grpHF14443A);
        tabAccessControl.Name = "tabAccessControl";
        tabAccessControl.UseVisualStyleBackColor = true;
        // 
        // grpUHFAccess
        // 
        resources.ApplyResources(grpUHFAccess, "grpUHFAccess");
        grpUHFAccess.Controls.Add(lblEpcAccess);
        grpUHFAccess.Controls.Add(cmbEpcAccess);
        grpUHFAccess.Controls.Add(lblUserAccess);
        grpUHFAccess.Controls.Add(cmbUserAccess);
        grpUHFAccess.Controls.Add(lblAccessPwdAccess);
        grpUHFAccess.Controls.Add(cmbAccessReservedAccess);
        grpUHFAccess.Name = "grpUHFAccess";
        grpUHFAccess.TabStop = false;
        // 
        // lblEpcAccess
        // 
        resources.ApplyResources(lblEpcAccess, "lblEpcAccess");
        lblEpcAccess.Name = "lblEpcAccess";
        // 
        // cmbEpcAccess
        // 
        resources.ApplyResources(cmbEpcAccess, "cmbEpcAccess");
        cmbEpcAccess.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbEpcAccess.Items.AddRange(new object[] { resources.GetString("cmbEpcAccess.Items"), resources.GetString("cmbEpcAccess.Items1"), resources.GetString("cmbEpcAccess.Items2"), resources.GetString("cmbEpcAccess.Items3"), resources.GetString("cmbEpcAccess.Items4"), resources.GetString("cmbEpcAccess.Items5"), resources.GetString("cmbEpcAccess.Items6") });
        cmbEpcAccess.Name = "cmbEpcAccess";
        // 
        // lblUserAccess
        // 
        resources.ApplyResources(lblUserAccess, "lblUserAccess");
        lblUserAccess.Name = "lblUserAccess";
        // 
        // cmbUserAccess
        // 
        resources.ApplyResources(cmbUserAccess, "cmbUserAccess");
        cmbUserAccess.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbUserAccess.Items.AddRange(new object[] { resources.GetString("cmbUserAccess.Items"), resources.GetString("cmbUserAccess.Items1"), resources.GetString("cmbUserAccess.Items2"), resources.GetString("cmbUserAccess.Items3"), resources.GetString("cmbUserAccess.Items4"), resources.GetString("cmbUserAccess.Items5"), resources.GetString("cmbUserAccess.Items6") });
        cmbUserAccess.Name = "cmbUserAccess";
        // 
        // lblAccessPwdAccess
        // 
        resources.ApplyResources(lblAccessPwdAccess, "lblAccessPwdAccess");
        lblAccessPwdAccess.Name = "lblAccessPwdAccess";
        // 
        // cmbAccessReservedAccess
        // 
        resources.ApplyResources(cmbAccessReservedAccess, "cmbAccessReservedAccess");
        cmbAccessReservedAccess.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbAccessReservedAccess.Items.AddRange(new object[] { resources.GetString("cmbAccessReservedAccess.Items"), resources.GetString("cmbAccessReservedAccess.Items1"), resources.GetString("cmbAccessReservedAccess.Items2"), resources.GetString("cmbAccessReservedAccess.Items3"), resources.GetString("cmbAccessReservedAccess.Items4"), resources.GetString("cmbAccessReservedAccess.Items5"), resources.GetString("cmbAccessReservedAccess.Items6") });
        cmbAccessReservedAccess.Name = "cmbAccessReservedAccess";
        // 
        // grpAccessPwd
        // 
        resources.ApplyResources(grpAccessPwd, "grpAccessPwd");
        grpAccessPwd.Controls.Add(label2);
        grpAccessPwd.Controls.Add(label1);
        grpAccessPwd.Controls.Add(lblNewPwd);
        grpAccessPwd.Controls.Add(txtNewPwd);
        grpAccessPwd.Controls.Add(chkNewPwdDb);
        grpAccessPwd.Controls.Add(cmbNewPwdField);
        grpAccessPwd.Controls.Add(lblOldPwd);
        grpAccessPwd.Controls.Add(txtOldPwd);
        grpAccessPwd.Controls.Add(chkOldPwdDb);
        grpAccessPwd.Controls.Add(cmbOldPwdField);
        grpAccessPwd.Name = "grpAccessPwd";
        grpAccessPwd.TabStop = false;
        // 
        // label2
        // 
        resources.ApplyResources(label2, "label2");
        label2.Name = "label2";
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // lblNewPwd
        // 
        resources.ApplyResources(lblNewPwd, "lblNewPwd");
        lblNewPwd.Name = "lblNewPwd";
        // 
        // txtNewPwd
        // 
        resources.ApplyResources(txtNewPwd, "txtNewPwd");
        txtNewPwd.Name = "txtNewPwd";
        // 
        // chkNewPwdDb
        // 
        resources.ApplyResources(chkNewPwdDb, "chkNewPwdDb");
        chkNewPwdDb.Name = "chkNewPwdDb";
        // 
        // cmbNewPwdField
        // 
        resources.ApplyResources(cmbNewPwdField, "cmbNewPwdField");
        cmbNewPwdField.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbNewPwdField.Name = "cmbNewPwdField";
        // 
        // lblOldPwd
        // 
        resources.ApplyResources(lblOldPwd, "lblOldPwd");
        lblOldPwd.Name = "lblOldPwd";
        // 
        // txtOldPwd
        // 
        resources.ApplyResources(txtOldPwd, "txtOldPwd");
        txtOldPwd.Name = "txtOldPwd";
        // 
        // chkOldPwdDb
        // 
        resources.ApplyResources(chkOldPwdDb, "chkOldPwdDb");
        chkOldPwdDb.Name = "chkOldPwdDb";
        // 
        // cmbOldPwdField
        // 
        resources.ApplyResources(cmbOldPwdField, "cmbOldPwdField");
        cmbOldPwdField.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbOldPwdField.Name = "cmbOldPwdField";
        // 
        // grpKillPwd
        // 
        resources.ApplyResources(grpKillPwd, "grpKillPwd");
        grpKillPwd.Controls.Add(chkUseKillPwd);
        grpKillPwd.Controls.Add(txtKillPwd);
        grpKillPwd.Controls.Add(cmbKillPwdField);
        grpKillPwd.Name = "grpKillPwd";
        grpKillPwd.TabStop = false;
        // 
        // chkUseKillPwd
        // 
        resources.ApplyResources(chkUseKillPwd, "chkUseKillPwd");
        chkUseKillPwd.Name = "chkUseKillPwd";
        // 
        // txtKillPwd
        // 
        resources.ApplyResources(txtKillPwd, "txtKillPwd");
        txtKillPwd.Name = "txtKillPwd";
        // 
        // grpHF14443A
        // 
        resources.ApplyResources(grpHF14443A, "grpHF14443A");
        grpHF14443A.Controls.Add(lblKeyANew);
        grpHF14443A.Controls.Add(txtKeyANew);
        grpHF14443A.Controls.Add(lblKeyBNew);
        grpHF14443A.Controls.Add(txtKeyBNew);
        grpHF14443A.Controls.Add(lblKeyAOld);
        grpHF14443A.Controls.Add(txtKeyAOld);
        grpHF14443A.Controls.Add(lblKeyBOld);
        grpHF14443A.Controls.Add(txtKeyBOld);
        grpHF14443A.Name = "grpHF14443A";
        grpHF14443A.TabStop = false;
        // 
        // lblKeyANew
        // 
        resources.ApplyResources(lblKeyANew, "lblKeyANew");
        lblKeyANew.Name = "lblKeyANew";
        // 
        // txtKeyANew
        // 
        resources.ApplyResources(txtKeyANew, "txtKeyANew");
        txtKeyANew.Name = "txtKeyANew";
        // 
        // lblKeyBNew
        // 
        resources.ApplyResources(lblKeyBNew, "lblKeyBNew");
        lblKeyBNew.Name = "lblKeyBNew";
        // 
        // txtKeyBNew
        // 
        resources.ApplyResources(txtKeyBNew, "txtKeyBNew");
        txtKeyBNew.Name = "txtKeyBNew";
        // 
        // lblKeyAOld
        // 
        resources.ApplyResources(lblKeyAOld, "lblKeyAOld");
        lblKeyAOld.Name = "lblKeyAOld";
        // 
        // txtKeyAOld
        // 
        resources.ApplyResources(txtKeyAOld, "txtKeyAOld");
        txtKeyAOld.Name = "txtKeyAOld";
        // 
        // lblKeyBOld
        // 
        resources.ApplyResources(lblKeyBOld, "lblKeyBOld");
        lblKeyBOld.Name = "lblKeyBOld";
        // 
        // txtKeyBOld
        // 
        resources.ApplyResources(txtKeyBOld, "txtKeyBOld");
        txtKeyBOld.Name = "txtKeyBOld";
        // 
        // btnOK
        // 
        resources.ApplyResources(btnOK, "btnOK");
        btnOK.Name = "btnOK";
        btnOK.UseVisualStyleBackColor = true;
        btnOK.Click += btnOK_Click;
        // 
        // btnCancel
        // 
        resources.ApplyResources(btnCancel, "btnCancel");
        btnCancel.Name = "btnCancel";
        btnCancel.UseVisualStyleBackColor = true;
        btnCancel.Click += btnCancel_Click;
        // 
        // cmbKillPwdField
        // 
        resources.ApplyResources(cmbKillPwdField, "cmbKillPwdField");
        cmbKillPwdField.Name = "cmbKillPwdField";
        // 
        // RFIDSettingsDialog
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(btnCancel);
        Controls.Add(btnOK);
        Controls.Add(tabControl1);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "RFIDSettingsDialog";
        tabControl1.ResumeLayout(false);
        tabDataSource.ResumeLayout(false);
        tabEncoder.ResumeLayout(false);
        grpEncoderType.ResumeLayout(false);
        grpEncoderType.PerformLayout();
        grpWriteFormat.ResumeLayout(false);
        grpWriteFormat.PerformLayout();
        grpRead.ResumeLayout(false);
        grpRead.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)numReadLength).EndInit();
        ((System.ComponentModel.ISupportInitialize)numTimeout).EndInit();
        grpCommon.ResumeLayout(false);
        grpCommon.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)numRetry).EndInit();
        grpUHFWrite.ResumeLayout(false);
        grpUHFWrite.PerformLayout();
        grpHFWrite.ResumeLayout(false);
        grpHFWrite.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)numWriteStart).EndInit();
        tabAccessControl.ResumeLayout(false);
        grpUHFAccess.ResumeLayout(false);
        grpUHFAccess.PerformLayout();
        grpAccessPwd.ResumeLayout(false);
        grpAccessPwd.PerformLayout();
        grpKillPwd.ResumeLayout(false);
        grpKillPwd.PerformLayout();
        grpHF14443A.ResumeLayout(false);
        grpHF14443A.PerformLayout();
        ResumeLayout(false);
    }
}
