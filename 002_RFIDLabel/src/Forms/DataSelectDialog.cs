/*
 * Lets the user tick which records of the document's data table to use and pick which record the
 * document shows. The grid is bound straight to the document's DataTable, and the ticks live in
 * its IsSelected column, so every tick, filter, range entry or select-all writes into that shared
 * table, and this dialog does not undo them on Cancel. Each change ends in UpdateSelectionInfo,
 * which recounts the ticks and rewrites the range box as 1-based runs; typing in that box goes the
 * other way through ParseRangeString. The chosen row waits in _pendingRecordIndex and reaches the
 * document only in btnOK_Click.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RFIDLabel.Forms
{
    public partial class DataSelectDialog : Form
    {
        private DataTable _dataTable;
        private LabelDocumentForm _docForm;
        /// <summary>
        /// Flipped by each header click. It starts true only when the table has rows and all of
        /// them are ticked.
        /// </summary>
        private bool _isSelectingAll = false;
        private bool _isUpdatingRangeText = false; // 防止循环触发文本框更新
        /// <summary>
        /// The inserted checkbox column is bound to the table's IsSelected column and holds no data
        /// of its own.
        /// </summary>
        private const string COL_SELECT = "Selection_CheckBox";
        
        // 标记需要在 OK 时应用到主窗口的内部记录索引
        private int _pendingRecordIndex;

        public DataSelectDialog(LabelDocumentForm docForm)
        {
            InitializeComponent();
            
            _docForm = docForm;
            _dataTable = docForm.DatabaseTable;
            _pendingRecordIndex = docForm.CurrentRecordIndex;
            
            // 动态行首序号
            this.dgvData.RowPostPaint += (s, e) =>
            {
                var gridView = s as DataGridView;
                // Row numbers are 1-based, matching the current-record box and the range box.
                string rowIdx = (e.RowIndex + 1).ToString();
                using (var centerFormat = new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                })
                {
                    // The number is centred over the row header area only, so the data cells are
                    // left as they are.
                    var headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, gridView.RowHeadersWidth, e.RowBounds.Height);
                    e.Graphics.DrawString(rowIdx, this.Font, SystemBrushes.ControlText, headerBounds, centerFormat);
                }
            };

            // The grid must be bound first, because InitializeControls sets txtCurrentRecord,
            // whose TextChanged handler selects a grid row.
            InitializeGrid();
            InitializeControls();
            UpdateSelectionInfo();
        }

        private void InitializeControls()
        {
            if (_dataTable == null) return;

            // 初始化筛选下拉列表
            cmbFilterField.Items.Clear();
            foreach (DataColumn col in _dataTable.Columns)
            {
                // IsSelected holds the ticks, so it is not offered as a filter field.
                if (col.ColumnName != "IsSelected")
                {
                    cmbFilterField.Items.Add(col.ColumnName);
                }
            }
            if (cmbFilterField.Items.Count > 0) cmbFilterField.SelectedIndex = 0;
            cmbFilterMode.SelectedIndex = 0;

            // 初始化当前记录框
            txtCurrentRecord.Text = (_docForm.CurrentRecordIndex + 1).ToString();
            lblTotalRecords.Text = "/ " + _dataTable.Rows.Count.ToString();
        }

        private void UpdateSelectionInfo()
        {
            if (_dataTable == null) return;
            int total = _dataTable.Rows.Count;
            int selected = 0;
            List<int> selectedIndices = new List<int>();
            
            for (int i = 0; i < total; i++)
            {
                DataRow row = _dataTable.Rows[i];
                // Indices are stored 1-based to match what the user types in the range box.
                if (IsTicked(row))
                {
                    selected++;
                    selectedIndices.Add(i + 1);
                }
            }
            
            lblSelectedRecords.Text = string.Format("{0}\n({1})", RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSelect_01"), selected);
            
            // The box is rewritten only when its text means a different set of rows. If the user
            // typed '3,1-2' while rows 1 to 3 are ticked, the parse gives 3,1,2, which formats as
            // '1-3', so the text and caret stay. Distinct is needed because a repeated number
            // would be printed twice.
            string rangeStr = GetSelectionRangeString(selectedIndices);
            // 只有实际数据发生变化时才更新文本框，防止光标跳动
            if (txtSelectionRange.Text != rangeStr && GetSelectionRangeString(ParseRangeString(txtSelectionRange.Text, total).Select(i => i + 1).Distinct().ToList()) != rangeStr)
            {
                // The flag keeps txtSelectionRange_TextChanged from treating this write as user
                // input.
                _isUpdatingRangeText = true;
                txtSelectionRange.Text = rangeStr;
                _isUpdatingRangeText = false;
            }
        }

        /// <summary>
        /// Sorts the list in place, then folds it into runs, so 1,2,3,5,7,8 becomes '1-3, 5, 7-8'.
        /// A repeat breaks a run, so 2,2 gives '2, 2'. A null or empty list gives an empty string.
        /// </summary>
        private string GetSelectionRangeString(List<int> indices)
        {
            if (indices == null || indices.Count == 0) return "";
            indices.Sort();
            
            List<string> ranges = new List<string>();
            int start = indices[0], end = indices[0];
            
            for (int i = 1; i < indices.Count; i++)
            {
                if (indices[i] == end + 1)
                {
                    end = indices[i];
                }
                else
                {
                    ranges.Add(start == end ? start.ToString() : string.Format("{0}-{1}", start, end));
                    start = end = indices[i];
                }
            }
            ranges.Add(start == end ? start.ToString() : string.Format("{0}-{1}", start, end));
            return string.Join(", ", ranges);
        }

        /// <summary>
        /// Whether a row is ticked: a missing column or DBNull counts as not ticked.
        /// </summary>
        private static bool IsTicked(DataRow row)
        {
            return row.Table.Columns.Contains("IsSelected") && row["IsSelected"] != DBNull.Value && (bool)row["IsSelected"];
        }

        private void InitializeGrid()
        {
            if (_dataTable == null) return;

            dgvData.AutoGenerateColumns = true;
            dgvData.DataSource = _dataTable;

            // 插入复选框列
            if (!dgvData.Columns.Contains(COL_SELECT))
            {
                DataGridViewCheckBoxColumn chkCol = new DataGridViewCheckBoxColumn();
                chkCol.Name = COL_SELECT;
                chkCol.HeaderText = RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSelect_02");
                chkCol.Width = 50;
                chkCol.ReadOnly = false;
                chkCol.DataPropertyName = "IsSelected";
                chkCol.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvData.Columns.Insert(0, chkCol);
            }

            // 设置所有的列为禁止排序，确保只读
            foreach (DataGridViewColumn col in dgvData.Columns)
            {
                if (col.Name != COL_SELECT)
                {
                    col.ReadOnly = true;
                }
                // With sorting off, grid row order follows table row order, which this dialog
                // relies on when it maps grid rows, range numbers and CurrentRecordIndex to table
                // rows.
                col.SortMode = DataGridViewColumnSortMode.NotSortable; // Disable sorting totally
            }

            // 隐藏系统中真正的IsSelected列
            if (dgvData.Columns.Contains("IsSelected") && dgvData.Columns["IsSelected"].Name != COL_SELECT)
            {
                dgvData.Columns["IsSelected"].Visible = false;
            }

            // 检查当前是否全选
            bool allSelected = true;
            if (_dataTable.Rows.Count > 0)
            {
                foreach (DataRow r in _dataTable.Rows)
                {
                    if (r.Table.Columns.Contains("IsSelected"))
                    {
                        var val = r["IsSelected"];
                        if (val == DBNull.Value || !(bool)val)
                        {
                            allSelected = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                allSelected = false;
            }
            _isSelectingAll = allSelected;

            // 自动选中当前记录行
            if (_docForm.CurrentRecordIndex >= 0 && _docForm.CurrentRecordIndex < dgvData.Rows.Count)
            {
                // Making this the current row means a search starts just after it.
                dgvData.Rows[_docForm.CurrentRecordIndex].Selected = true;
                dgvData.CurrentCell = dgvData.Rows[_docForm.CurrentRecordIndex].Cells[0];
            }
        }

        private void dgvData_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // 点击表头的复选框列，进行全选/反选（以此方式代替排序）
            if (dgvData.Columns[e.ColumnIndex].Name == COL_SELECT || dgvData.Columns[e.ColumnIndex].DataPropertyName == "IsSelected")
            {
                // The flag is not recomputed from the rows. After a select-all and one manual
                // untick, the next header click clears every row.
                _isSelectingAll = !_isSelectingAll;
                foreach (DataRow r in _dataTable.Rows)
                {
                    r["IsSelected"] = _isSelectingAll;
                }
                dgvData.EndEdit();
                dgvData.Refresh();
                UpdateSelectionInfo();
            }
        }

        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            if (dgvData.SelectedRows.Count > 0)
            {
                // MultiSelect is off, so this is the only selected row, and it becomes the record
                // handed to the document on OK.
                _pendingRecordIndex = dgvData.SelectedRows[0].Index;
                // 仅更新文本，无需额外操作
                string idxStr = (_pendingRecordIndex + 1).ToString();
                // When the change came from typing in txtCurrentRecord, the text already matches,
                // so the box is not rewritten under the caret.
                if (txtCurrentRecord.Text != idxStr)
                {
                    txtCurrentRecord.Text = idxStr;
                }
            }
        }

        private void dgvData_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && (dgvData.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn || dgvData.Columns[e.ColumnIndex].Name == COL_SELECT))
            {
                // The checkbox click is still an uncommitted edit here. Committing it pushes the
                // value into the DataRow, so the count includes this click.
                dgvData.CommitEdit(DataGridViewDataErrorContexts.Commit);
                UpdateSelectionInfo();
            }
        }

        private void txtCurrentRecord_TextChanged(object sender, EventArgs e)
        {
            if (int.TryParse(txtCurrentRecord.Text, out int rowIndex))
            {
                rowIndex--; // 从 0 起始
                // Out-of-range or non-numeric input is ignored. A valid number selects that row,
                // which raises SelectionChanged and updates _pendingRecordIndex.
                if (rowIndex >= 0 && rowIndex < dgvData.Rows.Count)
                {
                    if (dgvData.CurrentRow == null || dgvData.CurrentRow.Index != rowIndex)
                    {
                        dgvData.ClearSelection();
                        dgvData.Rows[rowIndex].Selected = true;
                        dgvData.FirstDisplayedScrollingRowIndex = rowIndex;
                    }
                }
            }
        }

        private void txtSelectionRange_TextChanged(object sender, EventArgs e)
        {
            if (_isUpdatingRangeText) return;
            // An empty box leaves the current ticks alone instead of clearing them.
            if (string.IsNullOrWhiteSpace(txtSelectionRange.Text)) return;
            
            // 解析字符串范围并改变选择
            try
            {
                var indices = ParseRangeString(txtSelectionRange.Text, _dataTable.Rows.Count);
                // Text with no usable row number, such as '0' or a half-typed '-', likewise
                // changes nothing.
                if (indices.Count == 0) return;
                
                // A usable entry replaces the whole selection: all rows are unticked, then only
                // the parsed rows are ticked.
                foreach (DataRow r in _dataTable.Rows) r["IsSelected"] = false;
                foreach (int idx in indices)
                {
                    _dataTable.Rows[idx]["IsSelected"] = true;
                }
                dgvData.EndEdit();
                dgvData.Refresh();
                UpdateSelectionInfo();
            }
            catch { }
        }

        /// <summary>
        /// Turns 1-based text into 0-based indexes, so '2-4, 9' with maxCount 5 yields 1,2,3 and
        /// drops 9. It splits on ASCII and full-width commas and treats '5-3' as 3-5. Numbers
        /// outside 1..maxCount are skipped, and repeats are kept.
        /// </summary>
        private List<int> ParseRangeString(string range, int maxCount)
        {
            List<int> indices = new List<int>();
            string[] parts = range.Split(new char[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var p in parts)
            {
                if (p.Contains("-"))
                {
                    // '-3' splits into an empty part and 3, and '1-2-3' into three parts, so both
                    // are ignored.
                    var r = p.Split('-');
                    if (r.Length == 2 && int.TryParse(r[0], out int start) && int.TryParse(r[1], out int end))
                    {
                        // Clamping the upper bound to maxCount keeps an entry like '1-99999' from
                        // looping past the existing rows.
                        for (int i = Math.Min(start, end); i <= Math.Min(Math.Max(start, end), maxCount); i++)
                        {
                            if (i > 0 && i <= maxCount) indices.Add(i - 1);
                        }
                    }
                }
                else if (int.TryParse(p, out int val) && val > 0 && val <= maxCount)
                {
                    indices.Add(val - 1);
                }
            }
            return indices;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            string keyword = txtSearchContent.Text.Trim();
            if (string.IsNullOrEmpty(keyword)) return;

            // 从当前选中行的下一行开始查找
            int startIndex = dgvData.CurrentRow != null ? dgvData.CurrentRow.Index + 1 : 0;
            // The search wraps around. With 5 rows and row 2 current, it checks rows 3, 4, 0, 1
            // and 2 in that order, so the current row is checked last.
            if (startIndex >= dgvData.Rows.Count) startIndex = 0;

            for (int i = 0; i < dgvData.Rows.Count; i++)
            {
                int idx = (startIndex + i) % dgvData.Rows.Count;
                DataGridViewRow row = dgvData.Rows[idx];
                
                foreach (DataGridViewCell cell in row.Cells)
                {
                    // This is a case-sensitive substring test over every cell, including the
                    // checkbox cell.
                    if (cell.Value != null && cell.Value.ToString().Contains(keyword))
                    {
                        dgvData.ClearSelection();
                        row.Selected = true;
                        dgvData.CurrentCell = cell;
                        dgvData.FirstDisplayedScrollingRowIndex = idx;
                        return;
                    }
                }
            }
            MessageBox.Show(RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSelect_03"), "Tip", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnFilter_Click(object sender, EventArgs e)
        {
            if (cmbFilterField.SelectedItem == null || _dataTable == null) return;

            string fieldName = cmbFilterField.SelectedItem.ToString();
            string keyword = txtFilterContent.Text.Trim();
            // Without a chosen mode, the filter falls back to the contains mode. Any mode text
            // other than that localized string is treated as a whole-value match.
            string mode = cmbFilterMode.SelectedItem?.ToString() ?? RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSelect_04");

            // Notifications, index upkeep and constraints are suspended while every row is
            // written. The finally block restores them even if a lookup throws.
            _dataTable.BeginLoadData(); // 批量更新提高性能

            try
            {
                foreach (DataRow row in _dataTable.Rows)
                {
                    bool match = false;
                    if (!string.IsNullOrEmpty(keyword))
                    {
                        string cellVal = row[fieldName]?.ToString() ?? "";
                        if (mode == RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSelect_04"))
                        {
                            match = cellVal.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0;
                        }
                        else // 完整匹配
                        {
                            match = string.Equals(cellVal, keyword, StringComparison.OrdinalIgnoreCase);
                        }
                    }
                    // Filtering replaces the selection: matches are ticked and all other rows are
                    // unticked. An empty keyword therefore unticks everything.
                    row["IsSelected"] = match;
                }
            }
            finally
            {
                _dataTable.EndLoadData();
            }

            dgvData.EndEdit();
            dgvData.Refresh();
            UpdateSelectionInfo();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits a pending checkbox edit so the tick checks below see it.
            dgvData.EndEdit();
            
            bool hasSelected = false;
            foreach (DataRow r in _dataTable.Rows)
            {
                if (IsTicked(r))
                {
                    hasSelected = true;
                    break;
                }
            }

            if (!hasSelected)
            {
                MessageBox.Show(RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSelect_05"), "Tip", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // 确定保障当前浏览的数据行必定是被勾选的
            if (_pendingRecordIndex < 0 || !IsTicked(_dataTable.Rows[_pendingRecordIndex]))
            {
                // 寻找第一个勾选的行跳走去
                int firstSelected = -1;
                // If the viewed row is not ticked, the search runs forward and then wraps to the
                // top. With 6 rows, row 3 viewed and rows 1 and 5 ticked, row 5 is chosen; with
                // only row 1 ticked, the wrap finds it. A negative index starts the forward loop
                // at 0.
                for (int i = _pendingRecordIndex + 1; i < _dataTable.Rows.Count; i++)
                {
                    if (IsTicked(_dataTable.Rows[i]))
                    {
                        firstSelected = i;
                        break;
                    }
                }
                if (firstSelected == -1)
                {
                    for (int i = 0; i < _pendingRecordIndex; i++)
                    {
                        if (IsTicked(_dataTable.Rows[i]))
                        {
                            firstSelected = i;
                            break;
                        }
                    }
                }
                if (firstSelected != -1)
                {
                    _pendingRecordIndex = firstSelected;
                }
            }

            // Only this step changes the document's current record, so closing with Cancel leaves
            // it unchanged.
            _docForm.CurrentRecordIndex = _pendingRecordIndex;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
