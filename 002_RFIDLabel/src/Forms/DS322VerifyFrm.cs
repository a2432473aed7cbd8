/*
 * Checks RFID tags read from a serial-port reader against a list of expected values and stops at
 * the first tag that is not on the list. The constructor opens the port; on success it starts the
 * poll timer and fills the grid, either from one column of the label document's database table or,
 * with no table, as an empty EPC column that AddPrintData fills later. CacheDatas and the grid
 * rows are kept in step, so the position of a value in CacheDatas is its row index. Each timer
 * tick reads tags, converts them to text when text mode is on, and highlights the matching rows.
 * An unknown tag clears IsRead, sets Appconfig.IsCancelled and shows ErrorFrm. Closing the form
 * closes the port.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RFIDLabel.Commands;
using RFIDLabel.Utils;
using MessageBox = System.Windows.Forms.MessageBox;

namespace RFIDLabel.Forms
{
    public partial class DS322VerifyFrm : Form
    {
        /// <summary>
        /// Set from the context-menu toggle. When true, a match that repeats the previous matched
        /// value raises the status code in the read tick.
        /// </summary>
        private bool _pauseOnDuplicate;
        /// <summary>
        /// Gates AddPrintData; it stays false when the port fails to open, because the constructor
        /// then skips the assignment.
        /// </summary>
        private bool _isAdd;
        /// <summary>
        /// When true, tag data and added keys pass through RFIDConvert.HexToText before they are
        /// stored or compared. InitializeGrid sets it, from a text-type element or from the isascii
        /// argument.
        /// </summary>
        private bool _isascii = false;

        /// <summary>
        /// The value of the last matched tag across ticks, compared with each new match to detect
        /// an immediate repeat.
        /// </summary>
        private string _lastMatchedValue = "";
        /// <summary>
        /// Encoding name passed to HexToText; it is filled only by a qualifying text-type element
        /// in InitializeGrid.
        /// </summary>
        string TextEncoding = "";

        /// <summary>
        /// Match keys in grid-row order: a value's index is its row index, which FindIndex in the
        /// tick relies on.
        /// </summary>
        private List<string> CacheDatas = new List<string>();
        /// <summary>
        /// Polling switch checked at the start of every tick; inside this class it is only ever set
        /// to false.
        /// </summary>
        public bool IsRead = true;

        DLLRFIDWtiteEPCHelper readerHelper = new DLLRFIDWtiteEPCHelper();
        public DS322VerifyFrm(LabelDocumentForm docForm,bool isAdd, bool isascii)
        {            
            InitializeComponent();
            // When the port fails to open, the grid is not built and the timer stays off, but the
            // position is still set below.
            if(OpenReader())
            {
                _isAdd = isAdd;
                if (docForm.DatabaseTable != null)
                {
                    InitializeGrid(docForm, isascii);
                }
                else
                {
                    dgvData.Columns.Add("EPC", "EPC");
                    dgvData.Columns[0].Width = 300;
                }
                dgvData.RowPostPaint += dgvData_RowPostPaint;
            }
            // StartPosition is Manual in InitializeComponent, so this Location is used when the
            // form is shown.
            Location = GetTopRightLocation();
        }
        /// <summary>
        /// A non-zero return from OpenComPort counts as failure.
        /// </summary>
        private bool OpenReader()
        {
            //OpenComPort
            if (readerHelper.OpenComPort() != 0)
            {
                MessageBox.Show(LocalMsgManager.Instance.Get("DS322Verify_01"), "Tip");
                // The form is closed as soon as it loads; closing it inside the constructor would
                // dispose it before the caller shows it.
                this.Load += (s, e) => this.Close();
                return false;
            }
            // Polling starts only after the port is open. The interval is never set here, so the
            // Windows Forms timer default of 100 ms applies.
            readTimer.Enabled = true;
            // 上下文菜单
            menuPauseOnDuplicate.Text = LocalMsgManager.Instance.Get("DS322Verify_02");
            return true;
        }
        /// <summary>
        /// Draws each row's 1-based number in the row header: row index 0 shows "1", centred in a
        /// rectangle RowHeadersWidth (50) wide.
        /// </summary>
        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView view = sender as DataGridView;

            string seq = (e.RowIndex + 1).ToString();
            StringFormat strFormat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            Rectangle rect = new Rectangle(
                e.RowBounds.Left,
                e.RowBounds.Top,
                view.RowHeadersWidth,
                e.RowBounds.Height);
            e.Graphics.DrawString(seq, this.Font, SystemBrushes.ControlText, rect, strFormat);
        }
        /// <summary>
        /// Collects the bound column and text settings from the document's RFID elements, then adds
        /// one grid row per distinct value in that column.
        /// </summary>
        private void InitializeGrid(LabelDocumentForm docForm,bool isascii)
        {
            string col = "";
            foreach (ILabelElement element in docForm.Document.Elements)
            {
                RFIDElement rfidElement = element as RFIDElement;
                if (rfidElement != null &&
                    rfidElement.Visible &&
                    !rfidElement.DoNotPrint
                    && !rfidElement.ReadTag)
                {
                    // The loop keeps overwriting, so the last qualifying element decides the
                    // column (its database segment names it) and the text encoding.
                    col = rfidElement.DataSource.Segments.FirstOrDefault(s => s.Type == DataSourceType.Database)?.Value ?? col;
                    if (rfidElement.WriteDataType == RFIDWriteDataTypeent.Text)
                    {
                        _isascii = true;
                        TextEncoding = rfidElement.TextEncoding;
                    }
                }
            }
            // The grid is filled row by row, not bound, so that AddPrintData can clear it and add
            // rows.
            dgvData.Columns.Add("EPC", "EPC");

            foreach (var row in docForm.DatabaseTable.AsEnumerable())
            {
                // An empty cell, or no bound column, gives no value to match.
                if (!docForm.DatabaseTable.Columns.Contains(col) || row.IsNull(col)) continue;
                string value = row[col].ToString();

                // With isascii the stored hex is converted to text, so the keys match tags that
                // the tick converts the same way.
                if (isascii)
                {
                    value = RFIDConvert.HexToText(value, TextEncoding);
                    _isascii = true;
                }

                // A value already listed is skipped.
                if (!CacheDatas.Contains(value))
                {
                    // Row and key are added together to keep the index alignment; skipping
                    // duplicates leaves one row per key.
                    dgvData.Rows.Add(value);
                    CacheDatas.Add(value);
                }
            }
            dgvData.Columns[0].Width = 320;
        }

        /// <summary>
        /// Places the form flush with the top-right corner of the primary screen's working area,
        /// using the form's current outer width.
        /// </summary>
        private Point GetTopRightLocation()
        {
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            int x = screen.Right - this.Width;
            int y = screen.Top;
            return new Point(x, y);
        }
        /// <summary>
        /// Each tick reads a batch of tags and checks them in order. A match highlights its row,
        /// and the first unknown tag ends the tick, so later tags in that batch are not checked.
        /// </summary>
        private void ReadTimer_Tick(object sender, EventArgs e)
        {
            if (!IsRead)
            {
                this.Text = "DS322VerifyFrm (！！！Reader Stop！！！)";
                return;
            }
            this.Text = "DS322VerifyFrm (Reader Reading...)";
            string errMsg;
            List<string> epcs = readerHelper.ReadEPC(0, out errMsg);
            if (epcs.Count > 0)
            {
                for (int i = 0; i < epcs.Count; i++)
                {
                    var isUnexpected = true;
                    string epc = epcs[i];
                    if (_isascii)
                    {
                        epc = RFIDConvert.HexToText(epcs[i],TextEncoding);
                    }
                    // Because of the alignment with the grid, the index found here is the row to
                    // highlight.
                    int rowIndex = CacheDatas.FindIndex(x => x == epc);
                    if (rowIndex != -1)
                    {
                        // Raises the status code only when the toggle is on and the previous match
                        // had the same value.
                        if (_lastMatchedValue == epc
                            && _pauseOnDuplicate)
                        {
                            Appconfig.PrintStatusCode = Appconfig.CODE_1112010;
                        }
                        _lastMatchedValue = epc;

                        // Rows stay green once matched, since nothing in this class resets their
                        // style. Setting CurrentCell scrolls the grid to the row.
                        dgvData.Rows[rowIndex].Selected = true;
                        dgvData.Rows[rowIndex].DefaultCellStyle.BackColor = Color.Green;
                        dgvData.Rows[rowIndex].DefaultCellStyle.ForeColor = Color.White;
                        dgvData.CurrentCell = dgvData.Rows[rowIndex].Cells[0];

                        isUnexpected = false;
                    }

                    if (isUnexpected)
                    {
                        // IsRead is cleared before the modal dialog because the Windows Forms
                        // timer keeps ticking while ShowDialog runs; later ticks then return early
                        // instead of reading.
                        IsRead = false;
                        Appconfig.IsCancelled = true;

                        ErrorFrm frm = new ErrorFrm(epc);
                        frm.ShowDialog();
                        return;
                    }
                }
            }
            else
            {
                // An empty batch with an empty errMsg is simply an idle tick. An error stops
                // polling before its modal message box for the same reason as above.
                if (errMsg != "")
                {
                    IsRead = false;
                    MessageBox.Show(errMsg);
                }
            }
        }

        /// <summary>
        /// Acts only when the form was built with isAdd. hexData (the tag's hex data) is stored as
        /// the match key, with the same conversion the read tick gives tags, and displayText is what
        /// the row shows; an empty hexData adds nothing.
        /// </summary>
        public void AddPrintData(string hexData,string displayText, bool clear)
        {
            if (_isAdd)
            {
                if (clear)
                {
                    // Rows and keys are cleared together so the index alignment survives.
                    dgvData.Rows.Clear();
                    CacheDatas.Clear();
                }
                if (!string.IsNullOrEmpty(hexData))
                {
                    // The key may differ from displayText. Matching uses only the key, and the row
                    // shows only the text.
                    CacheDatas.Add(_isascii ? RFIDConvert.HexToText(hexData, TextEncoding) : hexData);
                    dgvData.Rows.Add(displayText);
                }
            }
        }

        /// <summary>
        /// Runs on every close, including the automatic close after a failed open.
        /// </summary>
        private void DS322VerifyFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            readerHelper.CloseComPort();
        }

        /// <summary>
        /// Flips the flag and the menu check mark together, so they always agree.
        /// </summary>
        private void MenuPauseOnDuplicate_Click(object sender, EventArgs e)
        {
            if (menuPauseOnDuplicate.Checked)
            {
                _pauseOnDuplicate = false;
                menuPauseOnDuplicate.Checked = false;
            }
            else
            {
                _pauseOnDuplicate = true;
                menuPauseOnDuplicate.Checked = true;
            }
        }

        private IContainer components = null;
        private System.Windows.Forms.Timer readTimer;
        private DataGridView dgvData;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem menuPauseOnDuplicate;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer is created disabled and only OpenReader enables it. TopMost keeps the window
        /// above the label editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DS322VerifyFrm));
            this.readTimer = new System.Windows.Forms.Timer(this.components);
            this.dgvData = new DataGridView();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.menuPauseOnDuplicate = new ToolStripMenuItem();
            ((ISupportInitialize)(this.dgvData)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // readTimer
            // 
            this.readTimer.Tick += new EventHandler(this.ReadTimer_Tick);
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            this.dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.ContextMenuStrip = this.contextMenuStrip1;
            this.dgvData.Dock = DockStyle.Fill;
            this.dgvData.Location = new Point(0, 0);
            this.dgvData.MultiSelect = false;
            this.dgvData.Name = "dgvData";
            this.dgvData.ReadOnly = true;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("宋体", 9F);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgvData.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvData.RowHeadersWidth = 50;
            dataGridViewCellStyle2.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.dgvData.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvData.RowTemplate.Height = 23;
            this.dgvData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvData.Size = new Size(374, 344);
            this.dgvData.TabIndex = 1;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.menuPauseOnDuplicate});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RenderMode = ToolStripRenderMode.System;
            this.contextMenuStrip1.Size = new Size(185, 48);
            // 
            // ToolStripMenuItem01
            // 
            this.menuPauseOnDuplicate.Name = "ToolStripMenuItem01";
            this.menuPauseOnDuplicate.Size = new Size(184, 22);
            this.menuPauseOnDuplicate.Text = "打开非重复编码暂停";
            this.menuPauseOnDuplicate.Click += new EventHandler(this.MenuPauseOnDuplicate_Click);
            // 
            // DS322VerifyFrm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(374, 344);
            this.Controls.Add(this.dgvData);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DS322VerifyFrm";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "DS322 Verify";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.DS322VerifyFrm_FormClosing);
            ((ISupportInitialize)(this.dgvData)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
