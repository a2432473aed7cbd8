/*
 * Edits the ordered segments of a LabelDataSource with a list view of segments, a detail group for
 * the selected one, and a read-only preview box showing the evaluated result. The host supplies
 * the document, the data source, the database column names and the first data row through the
 * public setters. Each row's Tag holds the segment object itself, so edits change the
 * LabelDataSource returned by GetDataSource in place. Selecting a row runs UpdateDetailPanel to
 * load the controls, and control change events run SaveCurrentSegment to write them back and
 * refresh the row, the preview and the character count. The _isUpdating flag stops those
 * write-backs while the code itself is setting controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RFIDLabel.Forms;
using System.Resources;

namespace RFIDLabel.Controls
{
    public partial class DataSourceSettingsPanel : UserControl
    {
        /// <summary>
        /// Segments being edited. SetDataSource never leaves it null, but the add, delete and move
        /// handlers use it directly, so SetDataSource is expected before those buttons are clicked.
        /// </summary>
        private LabelDataSource _dataSource;
        /// <summary>
        /// May be null. LoadSharedNames, the shared-name handlers and the ReadRFID check then find
        /// nothing in it.
        /// </summary>
        private LabelDocument _document;
        /// <summary>
        /// True while code is changing controls, so the change events it raises do not save into
        /// the segment. It is a plain bool, not a counter: a nested section that sets it back to
        /// false also ends the guard for the section around it.
        /// </summary>
        private bool _isUpdating;
        /// <summary>
        /// Column name to value for the first data row. It drives both the preview and the content
        /// column of Database rows.
        /// </summary>
        private Dictionary<string, string> _previewData = new Dictionary<string, string>();

        /// <summary>
        /// InitializeComponent has to run first because InitializeCustomControls fills the
        /// designer-created cmbType.
        /// </summary>
        public DataSourceSettingsPanel()
        {
            InitializeComponent();
            InitializeCustomControls();
        }

        public void SetDocument(LabelDocument document)
        {
            // Shared names come from the document, so the name list is rebuilt whenever the
            // document changes.
            _document = document;
            LoadSharedNames();
        }

        private void LoadSharedNames()
        {
            if (_document == null) return;
            // Clearing the items and setting Text raise cmbSharedName events. Under the guard
            // their handlers neither copy a matching shared segment nor save.
            _isUpdating = true;
            // Clearing the items can clear the typed text, so the text is kept and put back
            // afterwards.
            var currentText = cmbSharedName.Text;
            cmbSharedName.Items.Clear();
            var names = _document.GetAllSharedSegmentNames();
            foreach (var name in names)
            {
                cmbSharedName.Items.Add(name);
            }
            cmbSharedName.Text = currentText;
            _isUpdating = false;
        }

        public void SetPreviewData(Dictionary<string, string> firstRowData)
        {
            // A null row becomes an empty dictionary, so the later Count and ContainsKey checks
            // never see null.
            _previewData = firstRowData ?? new Dictionary<string, string>();
            UpdatePreview();
            RefreshListViewItems();
        }

        /// <summary>
        /// Only the content column (SubItems[1]) is rewritten, because preview data affects only
        /// how Database segments are shown.
        /// </summary>
        private void RefreshListViewItems()
        {
            _isUpdating = true;
            foreach (ListViewItem item in lstSegments.Items)
            {
                var seg = item.Tag as DataSourceSegment;
                if (seg != null)
                {
                    item.SubItems[1].Text = GetSegmentDisplayName(seg);
                }
            }
            _isUpdating = false;
        }

        private void InitializeCustomControls()
        {
            // 初始化下拉选项
            cmbType.Items.Clear();
            // Each item pairs a localized label with its enum value. UpdateDetailPanel finds the
            // item by value, so the item order only affects how the list looks.
            cmbType.Items.Add(new KeyValuePair<string, DataSourceType>(RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_01"), DataSourceType.Constant));
            cmbType.Items.Add(new KeyValuePair<string, DataSourceType>(RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_02"), DataSourceType.InputFirst));
            cmbType.Items.Add(new KeyValuePair<string, DataSourceType>(RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_03"), DataSourceType.InputEvery));
            cmbType.Items.Add(new KeyValuePair<string, DataSourceType>(RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_04"), DataSourceType.SerialNumber));
            cmbType.Items.Add(new KeyValuePair<string, DataSourceType>(RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_05"), DataSourceType.Database));
            cmbType.Items.Add(new KeyValuePair<string, DataSourceType>(RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_06"), DataSourceType.ReadRFID));

            // With DisplayMember "Key" the label is shown, while SelectedItem stays the
            // KeyValuePair that SaveCurrentSegment pattern-matches.
            cmbType.DisplayMember = "Key";
            cmbType.ValueMember = "Value";
            // This raises cmbType_SelectedIndexChanged. No row is selected yet, so the save does
            // nothing and UpdateDetailPanel disables the detail group.
            cmbType.SelectedIndex = 0;
        }

        public void SetDataSource(LabelDataSource dataSource)
        {
            // A null argument is replaced by a new empty LabelDataSource, so GetDataSource may
            // return a different object than the one passed in.
            _dataSource = dataSource ?? new LabelDataSource();
            ReloadSegments();
            UpdatePreview();
        }

        public LabelDataSource GetDataSource()
        {
            // Returns the same instance the panel edits in place, not a copy.
            return _dataSource;
        }

        /// <summary>
        /// Evaluates the whole data source at index 0. The lambda resolves a column name against
        /// _previewData. For example, with {"Code":"A1","Qty":"5"} an empty name resolves to the
        /// first key in enumeration order and gives "A1", and an unknown name gives "0123456789".
        /// </summary>
        public string GetPreviewValue()
        {
            // With no data source at all, the same fixed digits are returned.
            if (_dataSource == null) return "0123456789";
            return _dataSource.Evaluate(0, null, colName =>
            {
                if (string.IsNullOrEmpty(colName) && _previewData != null && _previewData.Count > 0)
                {
                    colName = _previewData.Keys.First();
                }
                if (_previewData != null && _previewData.ContainsKey(colName)) return _previewData[colName];
                return "0123456789";
            }, _document, null);
        }

        /// <summary>
        /// Rebuilds the column list under the guard, so neither the clear nor the reselection
        /// writes into the segment.
        /// </summary>
        public void SetDatabaseColumns(List<string> columns)
        {
            _isUpdating = true;
            cmbDbField.Items.Clear();

            if (columns != null)
            {
                foreach (var col in columns)
                {
                    // A column named "IsSelected" is never offered as a field.
                    if (col != "IsSelected")
                    {
                        cmbDbField.Items.Add(col);
                    }
                }
            }

            // Select current segment's value
            if (lstSegments.SelectedItems.Count > 0)
            {
                // Reselects the current Database segment's column if it is still listed. A segment
                // with no column yet shows the first column, but seg.Value stays empty until a
                // later save. An unlisted column leaves the combo with no selection.
                var seg = lstSegments.SelectedItems[0].Tag as DataSourceSegment;
                if (seg != null && seg.Type == DataSourceType.Database)
                {
                    if (cmbDbField.Items.Contains(seg.Value))
                    {
                        cmbDbField.SelectedItem = seg.Value;
                    }
                    else if (cmbDbField.Items.Count > 0 && string.IsNullOrEmpty(seg.Value))
                    {
                        cmbDbField.SelectedIndex = 0;
                    }
                }
            }
            _isUpdating = false;

            // Row content for Database segments depends on the columns and preview data, so it is
            // recomputed after the guard is lowered.
            RefreshListViewItems();
        }

        /// <summary>
        /// Rows are added in Segments order, so a row's index equals its segment's index in
        /// _dataSource.Segments, which the move and delete handlers rely on.
        /// </summary>
        private void ReloadSegments()
        {
            lstSegments.Items.Clear();
            if (_dataSource?.Segments != null)
            {
                foreach (var seg in _dataSource.Segments)
                {
                    AddSegmentToListView(seg);
                }
            }

            if (lstSegments.Items.Count > 0)
            {
                // Selecting row 0 raises lstSegments_SelectedIndexChanged, which loads the detail
                // panel. With no rows the panel is cleared directly instead.
                lstSegments.Items[0].Selected = true;
            }
            else
            {
                UpdateDetailPanel();
            }
        }

        /// <summary>
        /// The type column shows "[Name] Type" when the segment has a name, e.g. a segment named SN
        /// shows "[SN]" before the localized type label.
        /// </summary>
        private void AddSegmentToListView(DataSourceSegment seg)
        {
            string typeDisplay = GetTypeDisplayName(seg.Type);
            if (!string.IsNullOrEmpty(seg.Name))
            {
                typeDisplay = $"[{seg.Name}] {typeDisplay}";
            }
            var item = new ListViewItem(typeDisplay);
            item.SubItems.Add(GetSegmentDisplayName(seg));
            // The Tag links the row to the live segment object, which every handler reads back
            // through SelectedItems[0].Tag.
            item.Tag = seg;
            lstSegments.Items.Add(item);
        }

        /// <summary>
        /// Database segments show the value of their column in the preview row; an empty column
        /// name falls back to the first key. Example: Value "Qty" with {"Qty":"5"} shows "5", and
        /// an unmatched column shows "0123456789". Every other type shows seg.Value unchanged.
        /// </summary>
        private string GetSegmentDisplayName(DataSourceSegment seg)
        {
            if (seg.Type == DataSourceType.Database)
            {
                string fieldName = seg.Value;
                if (string.IsNullOrEmpty(fieldName) && _previewData != null && _previewData.Count > 0)
                {
                    fieldName = _previewData.Keys.First();
                }
                if (_previewData != null && !string.IsNullOrEmpty(fieldName) && _previewData.ContainsKey(fieldName))
                {
                    return _previewData[fieldName];
                }
                return "0123456789"; // fallback
            }
            return seg.Value;
        }

        /// <summary>
        /// Uses the same message keys as the cmbType items, so list rows and the type combo show
        /// identical labels.
        /// </summary>
        private string GetTypeDisplayName(DataSourceType type)
        {
            switch (type)
            {
                case DataSourceType.Constant: return RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_01");
                case DataSourceType.InputFirst: return RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_02");
                case DataSourceType.InputEvery: return RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_03");
                case DataSourceType.SerialNumber: return RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_04");
                case DataSourceType.Database: return RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_05");
                case DataSourceType.ReadRFID: return RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_06");
                default: return "unknown";
            }
        }

        /// <summary>
        /// Loads the selected segment into the detail controls under the guard. It first hides
        /// every type-specific control, then the switch shows only those the segment's type uses.
        /// </summary>
        private void UpdateDetailPanel()
        {
            _isUpdating = true;
            if (lstSegments.SelectedItems.Count > 0)
            {
                var seg = lstSegments.SelectedItems[0].Tag as DataSourceSegment;
                if (seg != null)
                {
                    grpDetails.Enabled = true;

                    // Set Type
                    foreach (KeyValuePair<string, DataSourceType> item in cmbType.Items)
                    {
                        if (item.Value == seg.Type)
                        {
                            cmbType.SelectedItem = item;
                            break;
                        }
                    }

                    // Mutate Properties based on Type
                    txtValue.Visible = false;
                    txtValue.ReadOnly = false;
                    lblValue.Visible = true;

                    lblDbField.Visible = false;
                    lblCharCount.Visible = false;
                    cmbDbField.Visible = false;
                    lblStep.Visible = false;
                    numStep.Visible = false;
                    lblOrder.Visible = false;
                    cmbOrder.Visible = false;

                    switch (seg.Type)
                    {
                        case DataSourceType.Constant:
                            txtValue.Visible = true;
                            lblCharCount.Visible = true;
                            txtValue.Text = seg.Value;
                            break;
                        case DataSourceType.InputFirst:
                        case DataSourceType.InputEvery:
                            txtValue.Visible = true;
                            lblCharCount.Visible = true;
                            txtValue.Text = seg.Value;
                            break;
                        case DataSourceType.SerialNumber:
                            txtValue.Visible = true;
                            lblCharCount.Visible = true;
                            txtValue.Text = seg.Value;
                            lblStep.Visible = true;
                            numStep.Visible = true;
                            // seg.Step must lie within numStep's range, whose Minimum is 1, or
                            // setting Value throws ArgumentOutOfRangeException.
                            numStep.Value = seg.Step;
                            lblOrder.Visible = true;
                            cmbOrder.Visible = true;
                            // Index 1 of cmbOrder means decrement and index 0 increment;
                            // SaveCurrentSegment maps them back the same way.
                            cmbOrder.SelectedIndex = (seg.IsDecrement == true) ? 1 : 0;
                            break;
                        case DataSourceType.Database:
                            lblValue.Visible = true; // Keep label visible so Col Name has context
                            lblDbField.Visible = true;
                            cmbDbField.Visible = true;
                            txtValue.Visible = true;  // ← Show value field even for database
                            txtValue.ReadOnly = true; // ← Make it read-only (just for display)
                            lblCharCount.Visible = true;
                            // Three cases: a listed column is selected, an unset column with
                            // available columns picks the first, and an unlisted column clears the
                            // selection.
                            if (cmbDbField.Items.Contains(seg.Value))
                                cmbDbField.SelectedItem = seg.Value;
                            else if (cmbDbField.Items.Count > 0 && string.IsNullOrEmpty(seg.Value))
                                cmbDbField.SelectedIndex = 0;
                            else
                                cmbDbField.SelectedIndex = -1;
                            break;
                        case DataSourceType.ReadRFID:
                            txtValue.Visible = true;
                            lblCharCount.Visible = true;
                            txtValue.Text = seg.Value;
                            break;
                    }
                    // Set under the guard, so the shared-name handlers do not try to copy a
                    // matching segment here.
                    cmbSharedName.Text = seg.Name;
                    // For Database segments this also fills the read-only txtValue with the
                    // resolved column value.
                    UpdateCharCount();
                }
                else
                {
                    ClearDetailPanel();
                }
            }
            else
            {
                ClearDetailPanel();
            }
            // The guard is lowered before this call so SaveCurrentSegment actually runs. It writes
            // the shown controls back into the segment; a Database segment whose column is not
            // listed keeps it. It also raises DataSourceChanged, even when the user has only
            // selected a segment.
            _isUpdating = false;
            if (lstSegments.SelectedItems.Count > 0)
            {
                SaveCurrentSegment(true);
            }
        }

        /// <summary>
        /// Disables the whole detail group rather than hiding controls. It touches no guard itself;
        /// its callers hold it.
        /// </summary>
        private void ClearDetailPanel()
        {
            grpDetails.Enabled = false;
            txtValue.Text = "";
            lblCharCount.Visible = false;
            cmbSharedName.Text = "";
            lblStep.Visible = false;
            numStep.Visible = false;
            lblOrder.Visible = false;
            cmbOrder.Visible = false;
        }

        /// <summary>
        /// The count is the length of the displayed text, e.g. a Database column resolving to "A1"
        /// shows 2. For Database segments the resolved text is copied into txtValue under the
        /// guard, so txtValue_TextChanged does not save it as the column name.
        /// </summary>
        private void UpdateCharCount()
        {
            if (lstSegments.SelectedItems.Count > 0)
            {
                var seg = lstSegments.SelectedItems[0].Tag as DataSourceSegment;
                if (seg != null)
                {
                    string displayVal = GetSegmentDisplayName(seg);
                    lblCharCount.Text = string.Format("{0}", displayVal.Length);
                    if (seg.Type == DataSourceType.Database)
                    {
                        _isUpdating = true;
                        txtValue.Text = displayVal;
                        _isUpdating = false;
                    }
                    return;
                }
            }
            lblCharCount.Text = "0";
        }

        /// <summary>
        /// Writes the detail controls into the selected segment in a fixed order: type, then value,
        /// then serial settings, then name, then row text, preview and count. The guard makes it a
        /// no-op while controls are being filled.
        /// </summary>
        private void SaveCurrentSegment(bool refreshList = true)
        {
            if (_isUpdating) return;
            if (lstSegments.SelectedItems.Count > 0)
            {
                var seg = lstSegments.SelectedItems[0].Tag as DataSourceSegment;
                if (seg != null)
                {
                    DataSourceType oldType = seg.Type;
                    if (cmbType.SelectedItem is KeyValuePair<string, DataSourceType> item)
                    {
                        // Switching to ReadRFID needs an RFIDElement with ReadTag in the document.
                        // Otherwise a message is shown and nothing is written, so the segment
                        // keeps its old type and the following UpdateDetailPanel puts cmbType back
                        // on it.
                        if (item.Value == DataSourceType.ReadRFID && oldType != DataSourceType.ReadRFID)
                        {
                            bool hasReadRFID = _document != null &&
                                _document.Elements.OfType<RFIDElement>().Any(r => r.ReadTag);
                            if (!hasReadRFID)
                            {
                                System.Windows.Forms.MessageBox.Show(RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_07"));
                                return;
                            }
                            // On a successful switch the value becomes the document's RFID default
                            // and is echoed into txtValue under the guard, so the echo does not
                            // save again.
                            seg.Value = LabelDataSource.GetRfidDefaultValue(_document);
                            _isUpdating = true;
                            txtValue.Text = seg.Value;
                            _isUpdating = false;
                        }
                        seg.Type = item.Value;
                    }
                    // For database type, txtValue contains resolved display value, store cmbDbField.SelectedItem as-is
                    if (seg.Type == DataSourceType.Database)
                        seg.Value = cmbDbField.SelectedItem as string ?? (oldType == DataSourceType.Database ? seg.Value : "");
                    else
                        seg.Value = txtValue.Text;

                    // Step and order are stored only for SerialNumber; other types keep whatever
                    // Step and IsDecrement they already had.
                    if (seg.Type == DataSourceType.SerialNumber)
                    {
                        seg.Step = (int)numStep.Value;
                        seg.IsDecrement = (cmbOrder.SelectedIndex == 1);
                    }

                    // The combo text is always stored as the name; an empty string leaves the row
                    // without a "[Name]" prefix.
                    seg.Name = cmbSharedName.Text;

                    // Update Listview Item
                    if (refreshList)
                    {
                        // Rewrites both columns of the selected row under the guard.
                        _isUpdating = true;
                        var listItem = lstSegments.SelectedItems[0];
                        string typeDisp = GetTypeDisplayName(seg.Type);
                    if (!string.IsNullOrEmpty(seg.Name))
                    {
                        typeDisp = $"[{seg.Name}] {typeDisp}";
                    }
                    listItem.Text = typeDisp;
                    listItem.SubItems[1].Text = GetSegmentDisplayName(seg);
                        _isUpdating = false;
                    }

                    // Refresh Preview
                    UpdatePreview();
                    UpdateCharCount();
                }
            }
        }

        /// <summary>Fires whenever the encoding data source changes (any segment update).</summary>
        public event EventHandler DataSourceChanged;

        /// <summary>
        /// Refreshes the preview text and raises DataSourceChanged. Every structural change (add,
        /// delete, move, new data) goes through here.
        /// </summary>
        private void UpdatePreview()
        {
            txtPreview.Text = GetPreviewValue();
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        // Event Handlers
        private void lstSegments_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while code is moving the selection, e.g. inside the move handlers' guarded
            // sections.
            if (_isUpdating) return;
            UpdateDetailPanel();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // New segments start as Constant with the value "0123456789".
            var newSeg = new DataSourceSegment { Type = DataSourceType.Constant, Value = "0123456789" };
            _dataSource.Segments.Add(newSeg);
            AddSegmentToListView(newSeg);
            // Appending to both collections keeps row index equal to segment index. Selecting the
            // new row loads it into the detail panel.
            lstSegments.Items[lstSegments.Items.Count - 1].Selected = true;
            UpdatePreview();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lstSegments.SelectedItems.Count > 0)
            {
                int idx = lstSegments.SelectedIndices[0];
                var seg = lstSegments.SelectedItems[0].Tag as DataSourceSegment;

                // The segment is removed by reference and the row by index, keeping both
                // collections aligned.
                _dataSource.Segments.Remove(seg);
                lstSegments.Items.RemoveAt(idx);

                if (lstSegments.Items.Count > 0)
                {
                    // The row now at the same index is selected, or the last row if the deleted
                    // one was last. Example: deleting index 2 of 3 rows selects index 1.
                    int newIdx = Math.Min(idx, lstSegments.Items.Count - 1);
                    lstSegments.Items[newIdx].Selected = true;
                }
                else
                {
                    UpdateDetailPanel();
                }
                UpdatePreview();
            }
        }

        /// <summary>
        /// Moves the selected segment one place earlier in both Segments and the list. Example:
        /// index 2 becomes 1. The same ListViewItem is reinserted, so its Tag still points at the
        /// segment.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            if (lstSegments.SelectedItems.Count > 0)
            {
                int idx = lstSegments.SelectedIndices[0];
                if (idx > 0)
                {
                    var item = lstSegments.SelectedItems[0];
                    var seg = item.Tag as DataSourceSegment;

                    _dataSource.Segments.RemoveAt(idx);
                    _dataSource.Segments.Insert(idx - 1, seg);

                    lstSegments.Items.RemoveAt(idx);
                    lstSegments.Items.Insert(idx - 1, item);
                    item.Selected = true;
                    UpdatePreview();
                }
            }
        }

        /// <summary>
        /// Mirror of btnUp_Click: moves the selected segment one place later. The last row cannot
        /// move down.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            if (lstSegments.SelectedItems.Count > 0)
            {
                int idx = lstSegments.SelectedIndices[0];
                if (idx < lstSegments.Items.Count - 1)
                {
                    var item = lstSegments.SelectedItems[0];
                    var seg = item.Tag as DataSourceSegment;

                    _dataSource.Segments.RemoveAt(idx);
                    _dataSource.Segments.Insert(idx + 1, seg);

                    lstSegments.Items.RemoveAt(idx);
                    lstSegments.Items.Insert(idx + 1, item);
                    item.Selected = true;
                    UpdatePreview();
                }
            }
        }

        /// <summary>
        /// Saves first so seg.Type takes the new value, then reloads the panel so the controls
        /// match the type that was actually stored.
        /// </summary>
        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isUpdating)
            {
                SaveCurrentSegment();
                UpdateDetailPanel();
            }
        }

        /// <summary>
        /// Under the guard the save returns at once, but the character count is still refreshed.
        /// </summary>
        private void txtValue_TextChanged(object sender, EventArgs e)
        {
            SaveCurrentSegment();
            UpdateCharCount();
        }

        private void numStart_ValueChanged(object sender, EventArgs e)
        {
            SaveCurrentSegment();
        }

        /// <summary>
        /// The designer also wires cmbOrder.SelectedIndexChanged here, so changing the order choice
        /// saves through this handler too.
        /// </summary>
        private void numStep_ValueChanged(object sender, EventArgs e)
        {
            SaveCurrentSegment();
        }

        private void numMinLength_ValueChanged(object sender, EventArgs e)
        {
            SaveCurrentSegment();
        }

        private void txtPaddingChar_TextChanged(object sender, EventArgs e)
        {
            SaveCurrentSegment();
        }

        /// <summary>
        /// Stores the selected column name in seg.Value. The save's UpdateCharCount then shows the
        /// column's resolved value in txtValue.
        /// </summary>
        private void cmbDbField_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveCurrentSegment();
        }

        /// <summary>
        /// Searches the document's elements in order for the first segment with the chosen name and
        /// copies its Type and Value, not Step or IsDecrement, into the selected segment.
        /// UpdateDetailPanel then reloads and saves it. With no match, a plain save stores the
        /// name.
        /// </summary>
        private void cmbSharedName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isUpdating)
            {
                string selectedName = cmbSharedName.SelectedItem?.ToString();
                bool found = false;

                if (!string.IsNullOrEmpty(selectedName) && _document != null)
                {
                    foreach (var element in _document.Elements)
                    {
                        if (element is LabelElement le && le.DataSource != null)
                        {
                            var matchingSegment = le.DataSource.Segments.FirstOrDefault(s => s.Name == selectedName);
                            if (matchingSegment != null)
                            {
                                if (lstSegments.SelectedItems.Count > 0)
                                {
                                    var seg = lstSegments.SelectedItems[0].Tag as DataSourceSegment;
                                    if (seg != null)
                                    {
                                        seg.Type = matchingSegment.Type;
                                        seg.Value = matchingSegment.Value;
                                        seg.Name = selectedName;
                                        UpdateDetailPanel(); // Refresh controls
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (!found)
                {
                    SaveCurrentSegment();
                }
            }
        }

        /// <summary>
        /// Does the same lookup as the name is typed. Copying happens only when the name differs
        /// from the selected segment's current name, so typing that segment's own name never
        /// overwrites its type or value.
        /// </summary>
        private void cmbSharedName_TextChanged(object sender, EventArgs e)
        {
            if (!_isUpdating)
            {
                string typedName = cmbSharedName.Text;
                
                if (!string.IsNullOrEmpty(typedName) && _document != null)
                {
                    foreach (var element in _document.Elements)
                    {
                        if (element is LabelElement le && le.DataSource != null)
                        {
                            var matchingSegment = le.DataSource.Segments.FirstOrDefault(s => s.Name == typedName);
                            if (matchingSegment != null && lstSegments.SelectedItems.Count > 0)
                            {
                                var seg = lstSegments.SelectedItems[0].Tag as DataSourceSegment;
                                if (seg != null && seg.Name != typedName)
                                {
                                    seg.Type = matchingSegment.Type;
                                    seg.Value = matchingSegment.Value;
                                    seg.Name = typedName;
                                    UpdateDetailPanel(); // Auto-fill details
                                    // UpdateDetailPanel already saved the segment, so the final
                                    // save is skipped.
                                    return; // skip SaveCurrentSegment to prevent double update
                                }
                            }
                        }
                    }
                }
                // With no match, each keystroke saves, which stores the typed name and refreshes
                // the row.
                SaveCurrentSegment();
            }
        }
    }
}
