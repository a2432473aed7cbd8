/*
 * Edits one label document in an MDI child window. It lays out two rulers, two scroll bars and a
 * LabelCanvas, binds the document to one sheet of an Excel workbook, and turns edits such as
 * paste, delete, rotate, align and distribute into commands run through its UndoRedoManager.
 * Moving between records changes Document.CurrentRecordIndex, and UpdateDataView then re-evaluates
 * every element whose data source has database or serial-number segments. The canvas exists only
 * after the Load handler has run, and the stored database binding is reloaded right after it is
 * built. The element clipboard is static, so every open document window shares it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RFIDLabel.Commands;
using System.Linq;
using Newtonsoft.Json.Linq;
using ExcelDataReader;
using System.Data;
using System.IO;

namespace RFIDLabel
{
    /// <summary>
    /// Holds little state of its own beyond the file path, current tool and selection range.
    /// Element and binding data live in Document, and most edits reach it as commands through
    /// UndoManager so they can be undone as a unit.
    /// </summary>
    public class LabelDocumentForm : Form
    {
        /// <summary>
        /// Set only by the constructor, which reads the label size from it at once, so a null
        /// document fails there. Every other member assumes it is present.
        /// </summary>
        public LabelDocument Document { get; private set; }
        /// <summary>
        /// Null until the form is opened from a file or saved. SaveDocument treats a null or empty
        /// value as "ask for a path" and falls back to the Save As dialog.
        /// </summary>
        private string filePath;
        private ToolType currentTool = ToolType.Select;
        /// <summary>
        /// Given in millimetres in label space. It is the union of the rotated bounds of the
        /// selected elements, or the whole label when nothing is selected.
        /// LabelCanvas_SelectionChanged rebuilds it, and RotateLabel triggers that rebuild after
        /// turning the label.
        /// </summary>
        public RectangleF SelectionRange { get; private set; }
        public List<ElementView> ElementControls { get; set; }
        internal VScrollBar vScrollBar;
        internal HScrollBar hScrollBar;
        internal Ruler horizontalRuler;
        internal Ruler verticalRuler;
        public Panel elementsLayer;
        /// <summary>
        /// Null until the Load handler builds it. Copy, Delete, the align methods and RotateLabel
        /// use it without a null check, so they can only be called after the form has loaded.
        /// </summary>
        public LabelCanvas labelCanvas;

        /// <summary>
        /// Holds the clones made by Copy. Because the field is static, copying in one document
        /// window and pasting in another works. Its contents are replaced only when Copy runs with
        /// a non-empty selection.
        /// </summary>
        private static List<ILabelElement> clipboardElements = new List<ILabelElement>();

        public string FilePath => filePath;

        public DataTable DatabaseTable => Document.DatabaseTableData;

        /// <summary>
        /// The getter reads straight from the document. The setter ignores the value when no table
        /// is bound, the table has no rows, or the value lies outside 0 to Rows.Count - 1, and in
        /// that case it also skips the refresh. Example: with 5 rows, assigning 5 or -1 changes
        /// nothing, while assigning 3 stores 3 and re-evaluates the bound elements.
        /// </summary>
        public int CurrentRecordIndex
        {
            get => Document.CurrentRecordIndex;
            set
            {
                if (Document.DatabaseTableData != null &&
                    Document.DatabaseTableData.Rows.Count > 0 &&
                    value >= 0 &&
                    value < Document.DatabaseTableData.Rows.Count)
                {
                    Document.CurrentRecordIndex = value;
                    // The refresh runs only for an accepted index, so each successful record
                    // change updates and repaints the bound elements.
                    UpdateDataView();
                }
            }
        }

        /// <summary>
        /// Reads the sheet named tableName from the workbook at path with ExcelDataReader and makes
        /// it the document's data table. An empty path unbinds the document. A missing file or a
        /// missing sheet leaves the current binding as it is, with no message. An exception while
        /// reading shows a message box with a localized prefix and the exception text, and the old
        /// binding stays, because the document fields are assigned only after the sheet has been
        /// read and prepared.
        /// </summary>
        public void LoadDatabase(string path, string tableName, bool hasHeaderRow = true)
        {
            try
            {
                // Unbinding clears every binding field and resets the header-row flag to true. It
                // then refreshes, which with no table re-evaluates only the serial-number
                // segments. Finally the ribbon's edit buttons are updated.
                if (string.IsNullOrEmpty(path))
                {
                    Document.DatabasePath = "";
                    Document.DatabaseTable = "";
                    Document.DatabaseTableData = null;
                    Document.CurrentRecordIndex = 0;
                    Document.HasHeaderRow = true;
                    UpdateDataView();

                    // Update database info in ribbon
                    if (this.MdiParent is MainForm mainForm)
                    {
                        mainForm.UpdateEditButtonsState();
                    }
                    return;
                }

                if (!File.Exists(path))
                    return;

                // Row selection flags from the previous table are saved by position before the new
                // table replaces it, so reloading the same workbook keeps the rows the user
                // excluded. Matching is by row index only: if rows are inserted into the sheet,
                // the saved flags land on different records.
                var oldSelections = new List<bool>();
                if (Document.DatabaseTableData != null && Document.DatabaseTableData.Columns.Contains("IsSelected"))
                {
                    foreach (DataRow r in Document.DatabaseTableData.Rows)
                        oldSelections.Add(r.Field<bool>("IsSelected"));
                }

                // FileShare.ReadWrite lets the workbook be read while another program still has it
                // open for writing.
                using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var reader = ExcelReaderFactory.CreateReader(stream))
                {
                    var conf = new ExcelDataSetConfiguration
                    {
                        ConfigureDataTable = _ => new ExcelDataTableConfiguration
                        {
                            UseHeaderRow = hasHeaderRow
                        }
                    };

                    // Each sheet becomes one DataTable named after the sheet. With UseHeaderRow
                    // set, the first sheet row supplies the column names instead of becoming a
                    // record.
                    var dataSet = reader.AsDataSet(conf);
                    if (dataSet.Tables.Contains(tableName))
                    {
                        var dt = dataSet.Tables[tableName];

                        // Without a header row, the columns are renamed to a localized prefix plus
                        // a 1-based index. The first three columns become prefix+"1", prefix+"2"
                        // and prefix+"3", and these names stay the same each time the sheet is
                        // loaded.
                        if (!hasHeaderRow)
                        {
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                dt.Columns[i].ColumnName = RFIDLabel.Commands.LocalMsgManager.Instance.Get("LabelDocument_01") + $"{i + 1}";
                            }
                        }

                        // Add "IsSelected" column if it doesn't exist
                        if (!dt.Columns.Contains("IsSelected"))
                        {
                            // A sheet that already has an IsSelected column keeps it. The
                            // DefaultValue of true covers rows added to the table later, and the
                            // loop below sets every existing row explicitly either way.
                            var isSelectedColumn = new DataColumn("IsSelected", typeof(bool));
                            isSelectedColumn.DefaultValue = true;
                            dt.Columns.Add(isSelectedColumn);
                        }

                        // Map old selections to new rows by index
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Example: the old table had 3 rows flagged true, false, true and the
                            // new one has 5. Rows 0 to 2 get true, false, true, and rows 3 and 4
                            // get true.
                            if (i < oldSelections.Count)
                                dt.Rows[i]["IsSelected"] = oldSelections[i];
                            else
                                dt.Rows[i]["IsSelected"] = true; // Default to true for new rows
                        }

                        // Update document data directly
                        Document.DatabaseTableData = dt;
                        Document.DatabasePath = path;
                        Document.DatabaseTable = tableName;
                        Document.HasHeaderRow = hasHeaderRow;
                        // The table must already be on the document here, because
                        // GetDatabaseColumns reads Document.DatabaseTableData. The resulting list
                        // includes the added IsSelected column.
                        Document.DatabaseColumns = GetDatabaseColumns();

                        // Preserve the current record index if it's valid
                        if (Document.CurrentRecordIndex >= 0 && Document.CurrentRecordIndex < dt.Rows.Count)
                        {
                            // Assigning the property to itself runs the range check against the
                            // new table and triggers UpdateDataView, so the remembered record is
                            // shown from the new data. Example: index 2 is kept when the new table
                            // has 10 rows. With only 2 rows the else branch runs FirstRecord
                            // instead.
                            CurrentRecordIndex = Document.CurrentRecordIndex;
                        }
                        else
                        {
                            // Picks the first row still flagged IsSelected, or row 0 when none is.
                            FirstRecord();
                        }

                        UpdateDataView();

                        // Update database info in ribbon
                        if (this.MdiParent is MainForm mainForm)
                        {
                            // The ribbon is updated only when this window's MDI parent is a
                            // MainForm; otherwise the step is skipped.
                            mainForm.UpdateEditButtonsState();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(RFIDLabel.Commands.LocalMsgManager.Instance.Get("LabelDocument_02") + $"{ex.Message}");
            }
        }

        /// <summary>
        /// Returns the column names in table order, including IsSelected, or an empty list when no
        /// table is bound.
        /// </summary>
        public List<string> GetDatabaseColumns()
        {
            var columns = new List<string>();
            if (Document.DatabaseTableData != null)
            {
                foreach (DataColumn col in Document.DatabaseTableData.Columns)
                    columns.Add(col.ColumnName);
            }
            return columns;
        }

        /// <summary>
        /// Maps each column name to the text of the current row's cell. The index is clamped into
        /// range: index 7 with 5 rows reads row 4, and a negative index reads row 0. DBNull cells
        /// become empty strings, and IsSelected appears as "True" or "False". With no table or no
        /// rows the dictionary is empty.
        /// </summary>
        public Dictionary<string, string> GetCurrentRecordData()
        {
            var data = new Dictionary<string, string>();
            if (Document.DatabaseTableData != null && Document.DatabaseTableData.Rows.Count > 0)
            {
                var safeIndex = Math.Max(0, Math.Min(CurrentRecordIndex, Document.DatabaseTableData.Rows.Count - 1));
                var row = Document.DatabaseTableData.Rows[safeIndex];
                foreach (DataColumn col in Document.DatabaseTableData.Columns)
                    data[col.ColumnName] = row[col.ColumnName].ToString();
            }
            return data;
        }

        /// <summary>
        /// Scans forward from the row after the current one and stops at the first row whose
        /// IsSelected is true, skipping rows the user excluded. If no later row is selected, the
        /// index stays where it is. Example: with rows 0 to 4 and row 2 excluded, moving from row 1
        /// lands on row 3. The scan relies on the IsSelected column that LoadDatabase adds.
        /// </summary>
        public void NextRecord()
        {
            if (Document.DatabaseTableData == null) return;

            for (int i = CurrentRecordIndex + 1; i < Document.DatabaseTableData.Rows.Count; i++)
            {
                if (Document.DatabaseTableData.Rows[i].Field<bool>("IsSelected"))
                {
                    CurrentRecordIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Mirrors NextRecord backwards. With row 2 excluded, moving from row 3 lands on row 1. At
        /// the first selected row nothing changes.
        /// </summary>
        public void PrevRecord()
        {
            if (Document.DatabaseTableData == null) return;

            for (int i = CurrentRecordIndex - 1; i >= 0; i--)
            {
                if (Document.DatabaseTableData.Rows[i].Field<bool>("IsSelected"))
                {
                    CurrentRecordIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Chooses the first selected row. When every row is excluded it still falls back to index
        /// 0, so a record is shown. With an empty table the setter rejects 0 and nothing changes.
        /// </summary>
        public void FirstRecord()
        {
            if (Document.DatabaseTableData == null) return;

            for (int i = 0; i < Document.DatabaseTableData.Rows.Count; i++)
            {
                if (Document.DatabaseTableData.Rows[i].Field<bool>("IsSelected"))
                {
                    CurrentRecordIndex = i;
                    return;
                }
            }

            // If no selected rows found, try index 0 anyway
            CurrentRecordIndex = 0;
        }

        /// <summary>
        /// Chooses the last selected row and otherwise falls back to the last index. With zero rows
        /// that index is -1, which the setter rejects.
        /// </summary>
        public void LastRecord()
        {
            if (Document.DatabaseTableData == null) return;

            for (int i = Document.DatabaseTableData.Rows.Count - 1; i >= 0; i--)
            {
                if (Document.DatabaseTableData.Rows[i].Field<bool>("IsSelected"))
                {
                    CurrentRecordIndex = i;
                    return;
                }
            }

            // If no selected rows found, try last index anyway
            CurrentRecordIndex = Document.DatabaseTableData.Rows.Count - 1;
        }

        /// <summary>
        /// Builds the provider once for the current record and passes it to every element. An
        /// element is evaluated only if its data source has at least one Database or SerialNumber
        /// segment. The result is written only when it differs from the current value. The canvas
        /// is invalidated only when something was written or a database-linked image exists.
        /// </summary>
        private void UpdateDataView()
        {
            // With no rows there is no record to read, so only serial-number segments can be
            // refreshed.
            if (Document.DatabaseTableData == null || Document.DatabaseTableData.Rows.Count == 0)
            {
                // Update with current index even if table is empty
                UpdateElementsWithIndexOnly();
                return;
            }

            Func<string, string> provider = Document.GetDatabaseProvider(CurrentRecordIndex);
            bool anyUpdated = false;

            foreach (var element in Document.Elements)
            {
                bool updated = false;
                if (element.DataSource.Segments.Any(s => s.Type == DataSourceType.Database || s.Type == DataSourceType.SerialNumber))
                {
                    string newVal = element.DataSource.Evaluate(0, null, provider, Document);
                    // An empty evaluation, such as from a blank cell, is replaced by the fixed
                    // digit string, so a bound text, barcode or RFID element never ends up with
                    // empty content.
                    if (string.IsNullOrEmpty(newVal))
                    {
                        newVal = "0123456789";
                    }

                    // Only these three element types receive the value. Any other element type
                    // with such segments is evaluated but left unchanged.
                    if (element is TextElement te && te.Text != newVal)
                    {
                        te.Text = newVal;
                        updated = true;
                    }
                    else if (element is BarcodeElement be && be.Content != newVal)
                    {
                        be.Content = newVal;
                        updated = true;
                    }
                    else if (element is RFIDElement re && re.Data != newVal)
                    {
                        re.Data = newVal;
                        updated = true;
                    }
                }

                // Handle ImageElement dynamic DPI updates: raise ElementChanged to force redraw with new DPI
                if (element is ImageElement imgElement && imgElement.IsDatabaseLinked)
                {
                    // This is raised on every refresh for each database-linked image, whether or
                    // not the record changed, and it marks the pass as updated. So while such an
                    // image exists, the canvas is repainted on every refresh.
                    Document.RaiseElementChanged(imgElement);
                    anyUpdated = true;  // force canvas invalidate
                }

                if (updated)
                {
                    anyUpdated = true;
                }
            }

            if (anyUpdated && labelCanvas != null)
            {
                labelCanvas.Invalidate();
            }
        }

        /// <summary>
        /// Used when no record is available. It passes a null provider and looks only at
        /// SerialNumber segments, so database segments are left as they are. Unlike UpdateDataView,
        /// an empty result is written as is, without the digit placeholder.
        /// </summary>
        private void UpdateElementsWithIndexOnly()
        {
            bool anyUpdated = false;
            foreach (var element in Document.Elements)
            {
                if (element.DataSource.Segments.Any(s => s.Type == DataSourceType.SerialNumber))
                {
                    string newVal = element.DataSource.Evaluate(0, null, null, Document);
                    if (element is TextElement te && te.Text != newVal)
                    {
                        te.Text = newVal;
                        anyUpdated = true;
                    }
                    else if (element is BarcodeElement be && be.Content != newVal)
                    {
                        be.Content = newVal;
                        anyUpdated = true;
                    }
                    else if (element is RFIDElement re && re.Data != newVal)
                    {
                        re.Data = newVal;
                        anyUpdated = true;
                    }
                }
            }

            if (anyUpdated && labelCanvas != null)
            {
                labelCanvas.Invalidate();
            }
        }

        /// <summary>
        /// InitializeComponent runs first, so its 800×600 client size is applied before the Resize
        /// handler is attached and does not call LabelDocument_Resize. No child controls are
        /// created here; the rulers, scroll bars and canvas are built in the Load handler.
        /// </summary>
        public LabelDocumentForm(LabelDocument document)
        {
            InitializeComponent();
            Document = document;
            SelectionRange = new RectangleF(0, 0, Document.WidthInMm, Document.HeightInMm);

            ElementControls = new List<ElementView>();

            Load += LabelDocument_LoadHandler;
            Resize += LabelDocument_Resize;
            Scroll += LabelDocument_Scroll;

            Text = Document.Title;
            BackColor = Color.SteelBlue;

            // Every element added to the document triggers a full refresh, so a new element with
            // database or serial-number segments shows the current record's value at once.
            Document.ElementAdded += delegate (object s, ElementEventArgs ev)
            {
                UpdateDataView();
            };
        }
        
        /// <summary>
        /// The order matters. InitializeScrollBars reads the ruler sizes, and InitializeLabelCanvas
        /// reads both the ruler and the scroll bar sizes. LabelDocument_Resize is then called by
        /// hand, because any Resize event that came before this point returned without doing
        /// anything.
        /// </summary>
        private void LabelDocument_LoadHandler(object sender, EventArgs e)
        {
            // When no parent was set, the active form is used. The cast gives null if that form is
            // not a MainForm, and calls that need MainForm, such as status bar and button updates,
            // are then skipped.
            if (MdiParent == null) MdiParent = ActiveForm as MainForm;
            AutoScroll = false;
            InitializeRulers();
            InitializeScrollBars();
            InitializeLabelCanvas();
            LabelDocument_Resize(this, EventArgs.Empty);
            labelCanvas.Focus();
        }

        public readonly UndoRedoManager UndoManager = new UndoRedoManager();

        #region Drawing



        /// <summary>
        /// Keeps both rulers pinned at the top-left corner and stretched to the client size, then
        /// repaints them.
        /// </summary>
        private void LabelDocument_Scroll(object sender, ScrollEventArgs e)
        {
            if (horizontalRuler != null)
            {
                horizontalRuler.Location = new Point(0, 0);
                horizontalRuler.Width = ClientSize.Width;
            }

            if (verticalRuler != null)
            {
                verticalRuler.Location = new Point(0, 0);
                verticalRuler.Height = ClientSize.Height;
            }

            if (horizontalRuler != null)
                horizontalRuler.Invalidate();

            if (verticalRuler != null)
                verticalRuler.Invalidate();
        }

        /// <summary>
        /// Resize events that arrive before Load has built all five controls do nothing. Example:
        /// with an 800×600 client area and 20-pixel scroll bars, the horizontal ruler becomes 780
        /// wide and the vertical ruler 580 high. The canvas becomes (800 - vertical ruler width -
        /// 20) by (600 - horizontal ruler height - 20).
        /// </summary>
        private void LabelDocument_Resize(object sender, EventArgs e)
        {
            if (labelCanvas == null || horizontalRuler == null || verticalRuler == null || vScrollBar == null || hScrollBar == null)
                return;

            // Reposition rulers
            if (horizontalRuler != null)
            {
                horizontalRuler.Width = ClientSize.Width - vScrollBar.Width;
                horizontalRuler.Location = new Point(0, 0);
            }

            if (verticalRuler != null)
            {
                verticalRuler.Height = ClientSize.Height - hScrollBar.Height;
                verticalRuler.Location = new Point(0, 0);
            }

            // Reposition scrollbars
            if (vScrollBar != null)
            {
                vScrollBar.Location = new Point(ClientSize.Width - vScrollBar.Width, 0);
                vScrollBar.Height = ClientSize.Height - hScrollBar.Height;
            }

            if (hScrollBar != null)
            {
                hScrollBar.Location = new Point(0, ClientSize.Height - hScrollBar.Height);
                hScrollBar.Width = ClientSize.Width - vScrollBar.Width;
            }

            // Resize canvas - account for vertical ruler width and vertical scrollbar width
            labelCanvas.Width = ClientSize.Width - verticalRuler.Width - vScrollBar.Width;
            labelCanvas.Height = ClientSize.Height - horizontalRuler.Height - hScrollBar.Height;

            Invalidate();
        }

        /// <summary>
        /// Places the canvas in the area to the right of and below the rulers, reduced by the
        /// scroll bar thickness. It wires selection, mouse-position and zoom events to this form
        /// and its MainForm. It must run after the rulers and scroll bars exist, since it reads
        /// their sizes.
        /// </summary>
        private void InitializeLabelCanvas()
        {
            labelCanvas = new LabelCanvas();
            labelCanvas.LoadDocument(Document);

            // Position canvas below horizontal ruler and to the right of vertical ruler
            labelCanvas.Left = verticalRuler.Width;
            labelCanvas.Top = horizontalRuler.Height;

            // Adjust size to account for scrollbars
            labelCanvas.Width = ClientSize.Width - verticalRuler.Width - vScrollBar.Width;
            labelCanvas.Height = ClientSize.Height - horizontalRuler.Height - hScrollBar.Height;

            labelCanvas.SelectionChanged += LabelCanvas_SelectionChanged;
            labelCanvas.MousePositionChanged += (s, ev) =>
            {
                // The position is in millimetres with two decimals; a cursor at (12.5, 6.25) shows
                // "12.50mm.,6.25mm".
                if (MdiParent is MainForm mainForm)
                    mainForm.UpdateStatusBar($"{ev.X:F2}mm.,{ev.Y:F2}mm");
            };

            labelCanvas.ZoomChanged += (s, ev) =>
            {
                if (MdiParent is MainForm mainForm)
                    mainForm.UpdateStatusBar();
            };

            Controls.Add(labelCanvas);
            labelCanvas.Focus();

            // The stored data binding is reloaded only after the canvas exists, so UpdateDataView
            // can repaint it, with the header-row choice it was bound with.
            if (!string.IsNullOrEmpty(Document.DatabasePath) && !string.IsNullOrEmpty(Document.DatabaseTable))
            {
                LoadDatabase(Document.DatabasePath, Document.DatabaseTable, Document.HasHeaderRow);
            }
        }

        /// <summary>
        /// Each element's rotated bounds are relative to its LocationInMm, so adding the location
        /// gives a rectangle in label space. Example: A at (10,10) with bounds (0,0,20,5) gives
        /// (10,10,20,5). B at (40,30) with bounds (-2,-2,14,14) gives (38,28,14,14). Their union is
        /// (10,10,42,32). Afterwards the rulers are repainted and MainForm's edit buttons are
        /// updated through Invoke.
        /// </summary>
        private void LabelCanvas_SelectionChanged(object sender, EventArgs e)
        {
            var selectedElements = labelCanvas.GetSelectedElements();

            // Calculate total bounds of all selected elements
            if (selectedElements.Count == 0)
            {
                SelectionRange = new RectangleF(0, 0, Document.WidthInMm, Document.HeightInMm);
            }
            else
            {
                RectangleF totalBounds = RectangleF.Empty;
                foreach (var view in selectedElements)
                {
                    var element = view.Element;
                    var localBounds = element.GetRotatedBounds();

                    // Create absolute bounds in mm coordinates
                    var absoluteBounds = new RectangleF(
                        element.LocationInMm.X + localBounds.X,
                        element.LocationInMm.Y + localBounds.Y,
                        localBounds.Width,
                        localBounds.Height);

                    // The first rectangle is taken as is rather than united with Empty, because a
                    // union with the empty rectangle at the origin would stretch the range out to
                    // (0,0).
                    if (totalBounds == RectangleF.Empty)
                    {
                        totalBounds = absoluteBounds;
                    }
                    else
                    {
                        totalBounds = RectangleF.Union(totalBounds, absoluteBounds);
                    }
                }

                SelectionRange = totalBounds;
            }

            if (horizontalRuler != null)
            {
                horizontalRuler.Invalidate();
            }

            if (verticalRuler != null)
            {
                verticalRuler.Invalidate();
            }

            (MdiParent as MainForm)?.Invoke(new Action(() => (MdiParent as MainForm).UpdateEditButtonsState()));
        }


        /// <summary>
        /// Creates a hidden, transparent panel the size of the form and adds it to the form's
        /// controls.
        /// </summary>
        private void InitializeElementsLayer()
        {
            elementsLayer = new Panel();

            elementsLayer.Width = Width;
            elementsLayer.Height = Height;
            elementsLayer.BackColor = Color.Transparent;
            elementsLayer.Visible = false;
            Controls.Add(elementsLayer);
        }

        /// <summary>
        /// Both rulers start at the origin with a fixed thickness of Ruler.RulerSize and overlap in
        /// the corner. Their lengths are corrected later by LabelDocument_Resize.
        /// </summary>
        private void InitializeRulers()
        {
            // Horizontal Ruler
            horizontalRuler = new Ruler(RulerOrientation.Horizontal);
            horizontalRuler.Dock = DockStyle.None;
            horizontalRuler.Height = Ruler.RulerSize;
            horizontalRuler.Width = ClientSize.Width;
            horizontalRuler.Location = new Point(0, 0);
            horizontalRuler.BackColor = Color.FromArgb(240, 248, 255);
            Controls.Add(horizontalRuler);

            // Vertical Ruler
            verticalRuler = new Ruler(RulerOrientation.Vertical);
            verticalRuler.Dock = DockStyle.None;
            verticalRuler.Width = Ruler.RulerSize;
            verticalRuler.Height = ClientSize.Height;
            verticalRuler.Location = new Point(0, 0);
            verticalRuler.BackColor = Color.FromArgb(240, 248, 255);
            Controls.Add(verticalRuler);
        }

        public void Draw(Graphics g, float scale)
        {
        }

        /// <summary>
        /// Unlike SaveDocumentAs, the given path becomes the form's path before the write, so it is
        /// kept even if the write fails. The undo state is marked clean only on success.
        /// </summary>
        public bool Save(string filePath)
        {
            this.filePath = filePath;  // 设置当前文件路径
            return SaveDocumentToFile(filePath);
        }

        /// <summary>
        /// Without a stored path this falls through to the Save As dialog. It returns false when
        /// that dialog is cancelled or the write fails, and OnFormClosing uses that result to keep
        /// the window open.
        /// </summary>
        public bool SaveDocument()
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return SaveDocumentAs();
            }
            return SaveDocumentToFile(filePath);
        }

        /// <summary>
        /// The dialog's filter and title are localized texts. On OK the window title becomes the
        /// file name without its extension, so "box.lbl" shows as "box", even before the write
        /// succeeds. Cancelling returns false and changes nothing.
        /// </summary>
        public bool SaveDocumentAs()
        {
            var dialog = new SaveFileDialog
            {
                Filter = RFIDLabel.Commands.LocalMsgManager.Instance.Get("LabelDocument_03"),
                Title = RFIDLabel.Commands.LocalMsgManager.Instance.Get("LabelDocument_04")
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                filePath = dialog.FileName;
                Text = Path.GetFileNameWithoutExtension(filePath);
                return SaveDocumentToFile(filePath);
            }
            return false;
        }

        /// <summary>
        /// The undo manager is marked clean only when Document.SaveToFile reports success. After a
        /// failed write IsDirty stays set, so closing the window still asks about saving.
        /// </summary>
        private bool SaveDocumentToFile(string path)
        {
            bool success = Document.SaveToFile(path);
            if (success)
            {
                this.filePath = path;
                this.Text = Path.GetFileNameWithoutExtension(filePath);
                UndoManager.MarkClean();
            }
            return success;
        }

        // Opens document from file.
        public static LabelDocumentForm OpenDocument(string path)
        {
            // When LoadFromFile returns null, this returns null without creating a form, so
            // callers must check. The new form's controls and database binding are built later,
            // when it is shown and Load fires.
            var document = LabelDocument.LoadFromFile(path);
            if (document != null)
            {
                var form = new LabelDocumentForm(document)
                {
                    filePath = path,
                    Text = Path.GetFileNameWithoutExtension(path)
                };

                // Mark the document as clean after loading
                form.UndoManager.MarkClean();

                return form;
            }
            return null;
        }

        /// <summary>
        /// The user is prompted only when the undo manager reports unsaved changes. Yes saves and
        /// cancels the close if SaveDocument returns false. No closes without saving. Cancel keeps
        /// the window open. The base call comes last, so Closing handlers see the final e.Cancel.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (UndoManager.IsDirty)
            {
                DialogResult result = MessageBox.Show(
                    this,
                    RFIDLabel.Commands.LocalMsgManager.Instance.Get("LabelDocument_05"),
                    "Tip",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    if (!SaveDocument())
                    {
                        e.Cancel = true; // Save was cancelled
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Applies the settings of another LabelDocument to this form's Document as one undoable
        /// step. newDocument is only serialized here and never becomes the form's document.
        /// </summary>
        public void UpdateDocument(LabelDocument newDocument)
        {
            // Compare the JSON representations of the documents
            var oldJson = Document.Serialize();
            var newJson = newDocument.Serialize();
            // The edited copy is a Clone with new Ids; only the settings are compared and applied.
            newJson["Id"] = oldJson["Id"];
            // DeepClone gives the new snapshot its own copy of the old elements, so the two
            // snapshots the command holds share no tokens, and any difference that remains comes
            // from the settings.
            newJson["Elements"] = oldJson["Elements"]?.DeepClone();

            // If only the Ids and elements differed, no command is recorded and the canvas is left
            // untouched.
            if (!JToken.DeepEquals(oldJson, newJson))
            {
                UndoManager.ExecuteCommand(new UpdateDocumentSettingsCommand(Document, oldJson, newJson));

                // Reload document in canvas
                labelCanvas.LoadDocument(Document);

                // Set the autoscale margin if there are any RFID elements
                if (Document.Elements.OfType<RFIDElement>().Any())
                {
                    // The margin is set before AutoScale so the scale accounts for it. Without
                    // RFID elements the canvas keeps whatever margin it already had.
                    labelCanvas.AutoScaleMargin = 10;
                }
                // Auto-scale to fit the new size
                labelCanvas.AutoScale();
                // Center the label
                labelCanvas.CenterLabel();

                Invalidate();
            }
        }

        /// <summary>
        /// The canvas gets the first chance at every command key while this window is active. A
        /// true result from HandleKey consumes the key. Before Load the canvas is null and keys go
        /// straight to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (labelCanvas != null && labelCanvas.HandleKey(keyData))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
        #region Drawing

        /// <summary>
        /// Removes any scroll bars left from an earlier call and creates new ones. It must run
        /// after InitializeRulers, because the ranges are computed from the ruler sizes.
        /// </summary>
        public void InitializeScrollBars()
        {
            // Remove existing scrollbars if they exist
            Controls.Remove(vScrollBar);
            Controls.Remove(hScrollBar);

            // Create vertical scrollbar
            vScrollBar = new VScrollBar
            {
                Dock = DockStyle.Right,
                Width = 20
            };
            // The range is symmetric around zero, so the starting Value of 0 is the middle
            // position, and Value is later handed to the canvas as the paper offset. Integer
            // division truncates: an inner value of 500 or 501 both give -250 to 250.
            // vScrollBar.Height here is still the control's default height, since only Width has
            // been set.
            vScrollBar.Minimum = -(ClientSize.Height - horizontalRuler.Height - vScrollBar.Height) / 2;
            vScrollBar.Maximum = (ClientSize.Height - horizontalRuler.Height - vScrollBar.Height) / 2;
            vScrollBar.Value = 0;
            // A WinForms scroll bar can be dragged only up to Maximum - LargeChange + 1, so with
            // Maximum 250 and LargeChange 20 the user reaches 231.
            vScrollBar.LargeChange = 20;
            vScrollBar.SmallChange = 1;
            vScrollBar.Scroll += VScrollBarScroll;
            Controls.Add(vScrollBar);
            vScrollBar.BringToFront();

            // Create horizontal scrollbar
            hScrollBar = new HScrollBar
            {
                Dock = DockStyle.Bottom,
                Height = 20
            };
            // Built the same way as the vertical range, using the vertical ruler's width and the
            // horizontal bar's default width.
            hScrollBar.Minimum = -(ClientSize.Width - verticalRuler.Width - hScrollBar.Width) / 2;
            hScrollBar.Maximum = (ClientSize.Width - verticalRuler.Width - hScrollBar.Width) / 2;
            hScrollBar.Value = 0;
            hScrollBar.LargeChange = 20;
            hScrollBar.SmallChange = 1;
            hScrollBar.Scroll += HScrollBarScroll;
            Controls.Add(hScrollBar);
            hScrollBar.BringToFront();
        }

        /// <summary>
        /// Sets each range to start at 0 and span how far the canvas overflows the visible area.
        /// LargeChange is added to Maximum so the overflow itself can be reached. Example: a canvas
        /// 900 wide in a visible width of 700 gives maxScrollX 200, Maximum 220, and Value clamped
        /// to at most 200. A canvas smaller than the view gives 0.
        /// </summary>
        private void UpdateScrollBarRanges()
        {
            if (labelCanvas == null || vScrollBar == null || hScrollBar == null)
                return;

            // Calculate visible area (accounting for ruler space)
            int visibleWidth = ClientSize.Width - verticalRuler.Width - vScrollBar.Width;
            int visibleHeight = ClientSize.Height - horizontalRuler.Height - hScrollBar.Height;

            // Calculate scrollable range
            int maxScrollX = Math.Max(0, labelCanvas.Width - visibleWidth);
            int maxScrollY = Math.Max(0, labelCanvas.Height - visibleHeight);

            vScrollBar.Minimum = 0;
            vScrollBar.Maximum = maxScrollY + vScrollBar.LargeChange;
            vScrollBar.Value = Math.Min(vScrollBar.Value, vScrollBar.Maximum - vScrollBar.LargeChange);

            hScrollBar.Minimum = 0;
            hScrollBar.Maximum = maxScrollX + hScrollBar.LargeChange;
            hScrollBar.Value = Math.Min(hScrollBar.Value, hScrollBar.Maximum - hScrollBar.LargeChange);
        }

        /// <summary>
        /// Both bars' values are passed together, so scrolling one axis keeps the other axis's
        /// offset. Only the vertical ruler is repainted here.
        /// </summary>
        private void VScrollBarScroll(object sender, ScrollEventArgs e)
        {
            if (labelCanvas != null)
            {
                labelCanvas.SetPaperPositionInCanvas(new SizeF(hScrollBar.Value, vScrollBar.Value));
                // Invalidate the vertical ruler
                if (verticalRuler != null)
                {
                    verticalRuler.Invalidate();
                }
            }
        }

        /// <summary>
        /// Same as the vertical handler; only the horizontal ruler is repainted.
        /// </summary>
        private void HScrollBarScroll(object sender, ScrollEventArgs e)
        {
            if (labelCanvas != null)
            {
                labelCanvas.SetPaperPositionInCanvas(new SizeF(hScrollBar.Value, vScrollBar.Value));
                // Invalidate the horizontal ruler
                if (horizontalRuler != null)
                {
                    horizontalRuler.Invalidate();
                }
            }
        }
        #endregion
        #region Menu
        /// <summary>
        /// Turns the whole label by a quarter turn. Any delta other than 90 takes the -90 path.
        /// Each element is changed in place first and recorded with its before and after JSON, and
        /// a document snapshot pair is added last. All of them go into one MacroCommand, so a
        /// single undo reverses the rotation.
        /// </summary>
        public void RotateLabel(int delta)
        {
            var oldJson = Document.Serialize();
            float oldWidth = Document.WidthInMm;
            float oldHeight = Document.HeightInMm;

            var rotationCommands = new List<ICommand>();

            // Rotate all elements
            foreach (var element in Document.Elements.OfType<LabelElement>())
            {
                var elementOldJson = element.Serialize();

                if (element is GraphicElement line && line.Shape == GraphicShape.Line)
                {
                    // Lines are drawn from their absolute end points, which turn with the label.
                    Func<PointF, PointF> turn = p => delta == 90 ? new PointF(oldHeight - p.Y, p.X) : new PointF(p.Y, oldWidth - p.X);
                    PointF start = turn(line.LineStart), end = turn(line.LineEnd);
                    line.LineStart = start;
                    line.LineEnd = end;
                    rotationCommands.Add(new UpdateElementCommand(element, elementOldJson, element.Serialize()));
                    continue;
                }

                // LocationInMm is the element's unrotated top-left corner and rotation turns about
                // it, so the center is the location plus the half-size vector rotated by the
                // current angle. Example: at (10,5), 20×10 and rotation 0, the center is (20,10).
                double angleRad = element.Rotation * Math.PI / 180.0;
                float cos = (float)Math.Cos(angleRad);
                float sin = (float)Math.Sin(angleRad);
                float halfW = element.SizeInMm.Width / 2f;
                float halfH = element.SizeInMm.Height / 2f;

                // Original center
                float originalCenterX = element.LocationInMm.X + (halfW * cos - halfH * sin);
                float originalCenterY = element.LocationInMm.Y + (halfW * sin + halfH * cos);

                // Transform center coordinates for new label
                float newCenterX, newCenterY;

                // The center is mapped like a line end point, and the element's own rotation
                // changes by the same quarter turn. Continuing the example on a 100×50 label, the
                // center (20,10) goes to (40,20) and the rotation becomes 90.
                if (delta == 90)
                {
                    newCenterX = oldHeight - originalCenterY;
                    newCenterY = originalCenterX;
                    element.Rotation = (element.Rotation + 90) % 360;
                }
                else // -90
                {
                    newCenterX = originalCenterY;
                    newCenterY = oldWidth - originalCenterX;
                    // Adding 360 before the modulo keeps the angle non-negative, so rotation 0
                    // becomes 270 rather than -90.
                    element.Rotation = (element.Rotation - 90 + 360) % 360;
                }

                // Calculate new position by subtracting half dimensions after rotation
                double newAngleRad = element.Rotation * Math.PI / 180.0;
                float newCos = (float)Math.Cos(newAngleRad);
                float newSin = (float)Math.Sin(newAngleRad);
                element.LocationInMm = new PointF(
                    newCenterX - (halfW * newCos - halfH * newSin),
                    newCenterY - (halfW * newSin + halfH * newCos)
                );

                var elementNewJson = element.Serialize();
                rotationCommands.Add(new UpdateElementCommand(element, elementOldJson, elementNewJson));
            }

            // Swap document dimensions
            Document.WidthInMm = oldHeight;
            Document.HeightInMm = oldWidth;

            // Create document update command
            var documentNewJson = Document.Serialize();
            // oldJson was taken before any element moved. Both document snapshots carry the
            // Elements entry, so this command records the element state as well as the swapped
            // size.
            rotationCommands.Add(new UpdateDocumentSettingsCommand(Document, oldJson, documentNewJson));

            // Execute as macro if there are changes
            if (rotationCommands.Count > 0)
            {
                UndoManager.ExecuteCommand(new MacroCommand(rotationCommands));
            }

            // Reload and redraw the label
            labelCanvas.LoadDocument(Document);
            labelCanvas.AutoScale();
            labelCanvas.CenterLabel();

            LabelCanvas_SelectionChanged(labelCanvas, EventArgs.Empty);
            labelCanvas.Invalidate();

            // update the zoom percentage after auto scaling
            if (MdiParent is MainForm mainForm)
                mainForm.UpdateStatusBar();
        }

        /// <summary>
        /// Copies and then deletes the same selection. With nothing selected, neither step does
        /// anything and the clipboard keeps its old contents.
        /// </summary>
        public void Cut()
        {
            Copy();
            Delete();
        }

        /// <summary>
        /// Clones are stored, so later edits to the selected elements do not change what will be
        /// pasted. An empty selection leaves the previous clipboard in place.
        /// </summary>
        public void Copy()
        {
            var selectedElements = labelCanvas.GetSelectedElements();
            if (selectedElements.Count > 0)
            {
                clipboardElements.Clear();
                foreach (var view in selectedElements)
                {
                    clipboardElements.Add(view.Element.Clone());
                }
            }
        }

        /// <summary>
        /// Because the clipboard is static, this reports content copied in any document window.
        /// </summary>
        public static bool HasClipboardContent()
        {
            return clipboardElements != null && clipboardElements.Count > 0;
        }

        /// <summary>
        /// Where a new RFID element goes: left of the label (negative X) at its width times
        /// (1 + DefaultRfidMargin), stacked below the lowest existing RFID, using the height of the
        /// last RFID in document order. Elements placed but not yet added (the earlier ones of a
        /// paste) count as following the document's.
        /// </summary>
        public PointF NextRfidLocation(ILabelElement element, IEnumerable<ILabelElement> placed = null)
        {
            // Find highest *other* RFID element's Y plus its height + margin
            float maxY = 0f;
            // Example: document RFIDs at Y 0 and 15, with the last one in order 10 high, give maxY
            // = 15 + 10 × (1 + DefaultRfidMargin). A new element 30 wide is placed at X = -30 × (1
            // + DefaultRfidMargin). With no RFID elements at all, Y stays 0.
            var existingRfid = Document.Elements.Concat(placed ?? Enumerable.Empty<ILabelElement>()).OfType<RFIDElement>().ToList();
            if (existingRfid.Any())
            {
                maxY = existingRfid.Max(el => el.LocationInMm.Y) + existingRfid.Last().SizeInMm.Height * (1f + RFIDElement.DefaultRfidMargin);
            }
            return new PointF(-element.SizeInMm.Width * (1f + RFIDElement.DefaultRfidMargin), maxY);
        }

        /// <summary>
        /// Each paste clones the clipboard again, so every paste adds independent elements. Other
        /// elements land 5 mm right and down from the clipboard copy's position. Since the
        /// clipboard itself is not moved, repeated pastes land on the same spot. All additions run
        /// as one macro, so one undo removes the whole paste.
        /// </summary>
        public void Paste()
        {
            if (clipboardElements != null && clipboardElements.Count > 0)
            {
                if (labelCanvas != null)
                {
                    // The old selection is cleared first, so after the paste only the pasted
                    // element chosen below is selected.
                    labelCanvas.ClearSelection();
                }
                var commands = new List<ICommand>();
                var newElements = new List<ILabelElement>();

                foreach (var original in clipboardElements)
                {
                    var clonedElement = original.Clone();
                    // RFID elements are not offset like other elements (see NextRfidLocation).
                    if (clonedElement is RFIDElement)
                    {
                        // The elements already placed in this paste are passed in, so several
                        // pasted RFIDs stack below one another instead of landing on the same
                        // position.
                        clonedElement.LocationInMm = NextRfidLocation(clonedElement, newElements);
                    }
                    else
                    {
                        clonedElement.LocationInMm = new PointF(
                            clonedElement.LocationInMm.X + 5,
                            clonedElement.LocationInMm.Y + 5
                        );
                    }
                    newElements.Add(clonedElement);
                    commands.Add(new AddElementCommand(Document, clonedElement));
                }

                if (commands.Count > 0)
                {
                    UndoManager.ExecuteCommand(new MacroCommand(commands));

                    if (labelCanvas != null)
                    {
                        ElementView lastCreatedView = null;
                        foreach (var newElement in newElements)
                        {
                            // A view is used only if the canvas already holds one for the element.
                            // Of the pasted elements that have a view, only the last one ends up
                            // selected.
                            var view = labelCanvas.ElementViews.FirstOrDefault(v => v.Element == newElement);
                            if (view != null)
                            {
                                lastCreatedView = view;
                            }
                        }
                        if (lastCreatedView != null)
                        {
                            labelCanvas.SetElementSelection(lastCreatedView, true);
                        }
                        labelCanvas.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Builds one DeleteElementCommand per selected element, plus moves that close gaps in the
        /// RFID stack, and runs them all as one macro so undo restores both. The commands are built
        /// before any runs, so Document.Elements still contains the deleted elements when the RFIDs
        /// are listed below.
        /// </summary>
        public void Delete()
        {
            var selectedElements = labelCanvas.GetSelectedElements();
            if (selectedElements.Count > 0)
            {
                // Get elements being deleted
                var deletedElements = selectedElements.Select(v => v.Element).ToList();

                // Create delete commands
                var commands = new List<ICommand>();

                // Add delete commands for selected elements
                commands.AddRange(
                    deletedElements.Select(el => new DeleteElementCommand(Document, el))
                );

                // Check if any of the deleted elements are RFID elements
                bool hasDeletedRfidElements = deletedElements.OfType<RFIDElement>().ToList().Count > 0;

                // If we're deleting RFID elements, we need to reposition the remaining ones
                if (hasDeletedRfidElements)
                {
                    // Get all RFID elements that will remain after deletion
                    var remainingRfidElements = Document.Elements.OfType<RFIDElement>()
                                                       .OrderBy(e => e.LocationInMm.Y)
                                                       .ToList();

                    // currentY starts at the topmost RFID's Y even if that element is being
                    // deleted. A deleted element is skipped before currentY advances, so the
                    // survivors close up. Example, with each step of height × (1 +
                    // DefaultRfidMargin) equal to 12 and RFIDs at 0, 12 and 24: deleting the one
                    // at 12 moves 24 up to 12. Deleting the one at 0 moves 12 to 0 and 24 to 12.
                    if (remainingRfidElements.Count > 0)
                    {
                        // Start with the Y position of the first RFID
                        float currentY = remainingRfidElements[0].LocationInMm.Y;

                        // Reposition remaining RFID elements to close any gaps
                        foreach (var element in remainingRfidElements)
                        {
                            // Skip if this element is being deleted
                            if (deletedElements.Contains(element))
                                continue;

                            // Only create move command if position actually changed
                            if (Math.Abs(element.LocationInMm.Y - currentY) > 0.01f)
                            {
                                // Only Y changes; X and size are kept. The 0.01 mm tolerance above
                                // avoids commands for rounding differences.
                                var newLocation = new PointF(element.LocationInMm.X, currentY);

                                // Create command to update RFID element position
                                commands.Add(new TransformElementCommand(
                                    element,
                                    element.LocationInMm,
                                    element.SizeInMm,
                                    newLocation,
                                    element.SizeInMm
                                ));
                            }

                            // Calculate Y position for next element
                            currentY += element.SizeInMm.Height * (1f + RFIDElement.DefaultRfidMargin);
                        }
                    }
                }

                // Use macro command to ensure efficient undo/redo
                if (commands.Count > 0)
                {
                    UndoManager.ExecuteCommand(new MacroCommand(commands));
                }
            }
        }

        /// <summary>
        /// Needs at least two selected elements. The visual left is location X plus the rotated
        /// bounds X, so rotated elements line up by their drawn edge and not by their anchor.
        /// Example: A's visual left is 10, and B has location X 27 with bounds X -2, so its visual
        /// left is 25. The target is 10, and B moves to 10 - (-2) = 12. Elements already within
        /// 0.001 mm get no command, and only X changes.
        /// </summary>
        public void AlignLeft()
        {
            var selectedElementViews = labelCanvas.GetSelectedElements();
            if (selectedElementViews.Count < 2) return;

            // Find the leftmost point of all elements using their individual rotated bounds
            var elementBounds = selectedElementViews.Select(v => new
            {
                View = v,
                Bounds = v.Element.GetRotatedBounds()
            }).ToList();

            float targetX = elementBounds.Min(eb => eb.View.Element.LocationInMm.X + eb.Bounds.X);

            // Create commands for element position changes
            var commands = new List<ICommand>();

            foreach (var eb in elementBounds)
            {
                if (Math.Abs(eb.View.Element.LocationInMm.X + eb.Bounds.X - targetX) > 0.001f)
                {
                    var oldLocation = eb.View.Element.LocationInMm;
                    var newLocation = new PointF(
                        targetX - eb.Bounds.X,
                        oldLocation.Y
                    );

                    commands.Add(new TransformElementCommand(
                        eb.View.Element,
                        oldLocation,
                        eb.View.Element.SizeInMm,
                        newLocation,
                        eb.View.Element.SizeInMm
                    ));
                }
            }

            // Execute as a macro command
            if (commands.Count > 0)
            {
                UndoManager.ExecuteCommand(new MacroCommand(commands));
                labelCanvas.Invalidate();
            }
        }

        /// <summary>
        /// Centers each element on the middle of the combined horizontal span. Example: the span
        /// runs from 10 to 50, so centerX is 30. An element with bounds X 0 and width 10 moves to
        /// location X 30 - 5 - 0 = 25. Only X changes.
        /// </summary>
        public void AlignCenterHorizontal()
        {
            var selectedElementViews = labelCanvas.GetSelectedElements();
            if (selectedElementViews.Count < 2) return;

            // Find overall bounds using individual element rotated bounds
            var elementBounds = selectedElementViews.Select(v => new
            {
                View = v,
                Bounds = v.Element.GetRotatedBounds()
            }).ToList();

            float minX = elementBounds.Min(eb => eb.View.Element.LocationInMm.X + eb.Bounds.X);
            float maxX = elementBounds.Max(eb => eb.View.Element.LocationInMm.X + eb.Bounds.X + eb.Bounds.Width);
            float centerX = (minX + maxX) / 2;

            // Create commands for element position changes
            var commands = new List<ICommand>();

            foreach (var eb in elementBounds)
            {
                if (Math.Abs((eb.View.Element.LocationInMm.X + eb.Bounds.X + eb.Bounds.Width / 2) - centerX) > 0.001f)
                {
                    var oldLocation = eb.View.Element.LocationInMm;
                    var newLocation = new PointF(
                        centerX - eb.Bounds.Width / 2 - eb.Bounds.X,
                        oldLocation.Y
                    );

                    commands.Add(new TransformElementCommand(
                        eb.View.Element,
                        oldLocation,
                        eb.View.Element.SizeInMm,
                        newLocation,
                        eb.View.Element.SizeInMm
                    ));
                }
            }

            // Execute as a macro command
            if (commands.Count > 0)
            {
                UndoManager.ExecuteCommand(new MacroCommand(commands));
                labelCanvas.Invalidate();
            }
        }

        /// <summary>
        /// Lines up the drawn right edges on the rightmost one. Example: the target right is 80, so
        /// an element with bounds X -2 and width 14 moves to location X 80 - 14 + 2 = 68.
        /// </summary>
        public void AlignRight()
        {
            var selectedElementViews = labelCanvas.GetSelectedElements();
            if (selectedElementViews.Count < 2) return;

            // Find the rightmost point of all elements using their individual rotated bounds
            var elementBounds = selectedElementViews.Select(v => new
            {
                View = v,
                Bounds = v.Element.GetRotatedBounds()
            }).ToList();

            float targetRight = elementBounds.Max(eb => eb.View.Element.LocationInMm.X + eb.Bounds.X + eb.Bounds.Width);

            // Create commands for element position changes
            var commands = new List<ICommand>();

            foreach (var eb in elementBounds)
            {
                if (Math.Abs((eb.View.Element.LocationInMm.X + eb.Bounds.X + eb.Bounds.Width) - targetRight) > 0.001f)
                {
                    var oldLocation = eb.View.Element.LocationInMm;
                    var newLocation = new PointF(
                        targetRight - eb.Bounds.Width - eb.Bounds.X,
                        oldLocation.Y
                    );

                    commands.Add(new TransformElementCommand(
                        eb.View.Element,
                        oldLocation,
                        eb.View.Element.SizeInMm,
                        newLocation,
                        eb.View.Element.SizeInMm
                    ));
                }
            }

            // Execute as a macro command
            if (commands.Count > 0)
            {
                UndoManager.ExecuteCommand(new MacroCommand(commands));
                labelCanvas.Invalidate();
            }
        }

        /// <summary>
        /// The vertical counterpart of AlignLeft: it lines up the drawn top edges on the topmost
        /// one and changes only Y.
        /// </summary>
        public void AlignTop()
        {
            var selectedElementViews = labelCanvas.GetSelectedElements();
            if (selectedElementViews.Count < 2) return;

            // Find the topmost point of all elements using their individual rotated bounds
            var elementBounds = selectedElementViews.Select(v => new
            {
                View = v,
                Bounds = v.Element.GetRotatedBounds()
            }).ToList();

            float targetY = elementBounds.Min(eb => eb.View.Element.LocationInMm.Y + eb.Bounds.Y);

            // Create commands for element position changes
            var commands = new List<ICommand>();

            foreach (var eb in elementBounds)
            {
                if (Math.Abs(eb.View.Element.LocationInMm.Y + eb.Bounds.Y - targetY) > 0.001f)
                {
                    var oldLocation = eb.View.Element.LocationInMm;
                    var newLocation = new PointF(
                        oldLocation.X,
                        targetY - eb.Bounds.Y
                    );

                    commands.Add(new TransformElementCommand(
                        eb.View.Element,
                        oldLocation,
                        eb.View.Element.SizeInMm,
                        newLocation,
                        eb.View.Element.SizeInMm
                    ));
                }
            }

            // Execute as a macro command
            if (commands.Count > 0)
            {
                UndoManager.ExecuteCommand(new MacroCommand(commands));
                labelCanvas.Invalidate();
            }
        }

        /// <summary>
        /// Centers each element on the middle of the combined vertical span, as
        /// AlignCenterHorizontal does for X, and changes only Y.
        /// </summary>
        public void AlignMiddle()
        {
            var selectedElementViews = labelCanvas.GetSelectedElements();
            if (selectedElementViews.Count < 2) return;

            // Find overall bounds using individual element rotated bounds
            var elementBounds = selectedElementViews.Select(v => new
            {
                View = v,
                Bounds = v.Element.GetRotatedBounds()
            }).ToList();

            float minY = elementBounds.Min(eb => eb.View.Element.LocationInMm.Y + eb.Bounds.Y);
            float maxY = elementBounds.Max(eb => eb.View.Element.LocationInMm.Y + eb.Bounds.Y + eb.Bounds.Height);
            float centerY = (minY + maxY) / 2;

            // Create commands for element position changes
            var commands = new List<ICommand>();

            foreach (var eb in elementBounds)
            {
                if (Math.Abs((eb.View.Element.LocationInMm.Y + eb.Bounds.Y + eb.Bounds.Height / 2) - centerY) > 0.001f)
                {
                    var oldLocation = eb.View.Element.LocationInMm;
                    var newLocation = new PointF(
                        oldLocation.X,
                        centerY - eb.Bounds.Height / 2 - eb.Bounds.Y
                    );

                    commands.Add(new TransformElementCommand(
                        eb.View.Element,
                        oldLocation,
                        eb.View.Element.SizeInMm,
                        newLocation,
                        eb.View.Element.SizeInMm
                    ));
                }
            }

            // Execute as a macro command
            if (commands.Count > 0)
            {
                UndoManager.ExecuteCommand(new MacroCommand(commands));
                labelCanvas.Invalidate();
            }
        }

        /// <summary>
        /// Lines up the drawn bottom edges on the lowest one, computed the same way as AlignRight,
        /// and changes only Y.
        /// </summary>
        public void AlignBottom()
        {
            var selectedElementViews = labelCanvas.GetSelectedElements();
            if (selectedElementViews.Count < 2) return;

            // Find the bottommost point of all elements using their individual rotated bounds
            var elementBounds = selectedElementViews.Select(v => new
            {
                View = v,
                Bounds = v.Element.GetRotatedBounds()
            }).ToList();

            float targetBottom = elementBounds.Max(eb => eb.View.Element.LocationInMm.Y + eb.Bounds.Y + eb.Bounds.Height);

            // Create commands for element position changes
            var commands = new List<ICommand>();

            foreach (var eb in elementBounds)
            {
                if (Math.Abs((eb.View.Element.LocationInMm.Y + eb.Bounds.Y + eb.Bounds.Height) - targetBottom) > 0.001f)
                {
                    var oldLocation = eb.View.Element.LocationInMm;
                    var newLocation = new PointF(
                        oldLocation.X,
                        targetBottom - eb.Bounds.Height - eb.Bounds.Y
                    );

                    commands.Add(new TransformElementCommand(
                        eb.View.Element,
                        oldLocation,
                        eb.View.Element.SizeInMm,
                        newLocation,
                        eb.View.Element.SizeInMm
                    ));
                }
            }

            // Execute as a macro command
            if (commands.Count > 0)
            {
                UndoManager.ExecuteCommand(new MacroCommand(commands));
                labelCanvas.Invalidate();
            }
        }

        /// <summary>
        /// Needs at least three elements. They are sorted by visual left edge; the first and last
        /// in that order stay put, and the ones between are moved so that all gaps are equal. The
        /// right end is taken from the element with the greatest left edge. If the elements
        /// overlap, the spacing comes out negative and they are packed with equal overlaps.
        /// </summary>
        public void DistributeHorizontal()
        {
            var selectedElementViews = labelCanvas.GetSelectedElements();
            if (selectedElementViews.Count < 3) return;

            // Get elements with their bounds and calculate visual boundaries
            var elementData = selectedElementViews
                .Select(v => {
                    var bounds = v.Element.GetRotatedBounds();
                    return new {
                        View = v,
                        Bounds = bounds,
                        VisualLeft = v.Element.LocationInMm.X + bounds.X,
                        VisualWidth = bounds.Width
                    };
                })
                .OrderBy(ed => ed.VisualLeft)
                .ToList();

            float firstElementVisualLeft = elementData.First().VisualLeft;
            float lastElementVisualRight = elementData.Last().VisualLeft + elementData.Last().VisualWidth;

            // Calculate total width of all elements
            float totalElementWidth = elementData.Sum(ed => ed.VisualWidth);

            // Calculate spacing between elements
            float totalSpace = lastElementVisualRight - firstElementVisualLeft - totalElementWidth;
            // Example: visual lefts 0, 15 and 50, each 10 wide. The span is 0 to 60, the widths
            // total 30, so totalSpace is 30 and spacing is 15.
            float spacing = totalSpace / (elementData.Count - 1);

            // Create commands for element position changes
            var commands = new List<ICommand>();

            // In the example the middle element's new visual left is 0 + 10 + 15 = 25, and its
            // location is that value minus its bounds X.
            float currentVisualLeft = firstElementVisualLeft + elementData[0].VisualWidth + spacing;

            for (int i = 1; i < elementData.Count - 1; i++)
            {
                var ed = elementData[i];
                var view = ed.View;

                float newLocationX = currentVisualLeft - ed.Bounds.X;

                // Comparing locations is the same as comparing visual lefts, since both differ by
                // the same bounds X.
                if (Math.Abs(view.Element.LocationInMm.X - newLocationX) > 0.001f)
                {
                    var oldLocation = view.Element.LocationInMm;
                    var newLocation = new PointF(newLocationX, oldLocation.Y);

                    commands.Add(new TransformElementCommand(
                        view.Element,
                        oldLocation,
                        view.Element.SizeInMm,
                        newLocation,
                        view.Element.SizeInMm
                    ));
                }

                // The next element starts after this one's width plus one gap, whether or not this
                // one moved.
                currentVisualLeft += ed.VisualWidth + spacing;
            }

            // Execute as a macro command
            if (commands.Count > 0)
            {
                UndoManager.ExecuteCommand(new MacroCommand(commands));
                labelCanvas.Invalidate();
            }
        }

        /// <summary>
        /// The vertical counterpart of DistributeHorizontal: sorted by visual top, with the first
        /// and last kept. Example: tops 0, 30 and 50 with height 10 give a span of 60, a totalSpace
        /// of 30 and a spacing of 15, so the middle top becomes 25.
        /// </summary>
        public void DistributeVertical()
        {
            var selectedElementViews = labelCanvas.GetSelectedElements();
            if (selectedElementViews.Count < 3) return;

            // Get elements with their bounds and calculate visual boundaries
            var elementData = selectedElementViews
                .Select(v => {
                    var bounds = v.Element.GetRotatedBounds();
                    return new {
                        View = v,
                        Bounds = bounds,
                        VisualTop = v.Element.LocationInMm.Y + bounds.Y,
                        VisualHeight = bounds.Height
                    };
                })
                .OrderBy(ed => ed.VisualTop)
                .ToList();

            float firstElementVisualTop = elementData.First().VisualTop;
            float lastElementVisualBottom = elementData.Last().VisualTop + elementData.Last().VisualHeight;

            // Calculate total height of all elements
            float totalElementHeight = elementData.Sum(ed => ed.VisualHeight);

            // Calculate spacing between elements
            float totalSpace = lastElementVisualBottom - firstElementVisualTop - totalElementHeight;
            float spacing = totalSpace / (elementData.Count - 1);

            // Create commands for element position changes
            var commands = new List<ICommand>();

            float currentVisualTop = firstElementVisualTop + elementData[0].VisualHeight + spacing;

            for (int i = 1; i < elementData.Count - 1; i++)
            {
                var ed = elementData[i];
                var view = ed.View;

                float newLocationY = currentVisualTop - ed.Bounds.Y;

                if (Math.Abs(view.Element.LocationInMm.Y - newLocationY) > 0.001f)
                {
                    var oldLocation = view.Element.LocationInMm;
                    var newLocation = new PointF(oldLocation.X, newLocationY);

                    commands.Add(new TransformElementCommand(
                        view.Element,
                        oldLocation,
                        view.Element.SizeInMm,
                        newLocation,
                        view.Element.SizeInMm
                    ));
                }

                currentVisualTop += ed.VisualHeight + spacing;
            }

            // Execute as a macro command
            if (commands.Count > 0)
            {
                UndoManager.ExecuteCommand(new MacroCommand(commands));
                labelCanvas.Invalidate();
            }
        }

        /// <summary>
        /// Works with a single element too. It moves the whole selection by one deltaX, so the
        /// relative positions inside the group are kept. Example: on a 100 mm label a selection
        /// spanning 10 to 40 is 30 wide, leaves 70 mm free, and wants a left edge at 35. deltaX is
        /// 25, and the group ends up spanning 35 to 65.
        /// </summary>
        public void CenterHorizontallyOnLabel()
        {
            var selectedElements = labelCanvas.GetSelectedElements();
            if (selectedElements.Count == 0) return;

            // Find combined left and right bounds of all selected elements
            var elemBounds = selectedElements.Select(v => {
                var bounds = v.Element.GetRotatedBounds();
                return new {
                    Element = v.Element,
                    VisualLeft = v.Element.LocationInMm.X + bounds.X,
                    VisualWidth = bounds.Width
                };
            }).ToList();

            float left = elemBounds.Min(eb => eb.VisualLeft);
            float right = elemBounds.Max(eb => eb.VisualLeft + eb.VisualWidth);
            float combinedWidth = right - left;

            // Current amount of blank space on the label
            float availableWidth = Document.WidthInMm - combinedWidth;
            float desiredXOffset = availableWidth / 2f; // Center by making equal blank space on left and right
            float deltaX = desiredXOffset - left;

            // When the group is already within 0.001 mm of center, no command is recorded.
            if (Math.Abs(deltaX) < 0.001f) return;

            // Create commands to move each selected element
            var commands = new List<ICommand>();
            foreach (var view in selectedElements)
            {
                var oldLocation = view.Element.LocationInMm;
                var newLocation = new PointF(oldLocation.X + deltaX, oldLocation.Y);

                commands.Add(new TransformElementCommand(
                    view.Element,
                    oldLocation,
                    view.Element.SizeInMm,
                    newLocation,
                    view.Element.SizeInMm
                ));
            }

            if (commands.Count > 0)
            {
                UndoManager.ExecuteCommand(new MacroCommand(commands));
                labelCanvas.Invalidate();
            }
        }

        /// <summary>
        /// The vertical counterpart of CenterHorizontallyOnLabel. Example: on a 50 mm label, a
        /// selection spanning 5 to 15 gives an available height of 40 and a target top of 20, so
        /// everything moves down by 15.
        /// </summary>
        public void CenterVerticallyOnLabel()
        {
            var selectedElements = labelCanvas.GetSelectedElements();
            if (selectedElements.Count == 0) return;

            // Find combined top and bottom bounds of all selected elements
            var elemBounds = selectedElements.Select(v => {
                var bounds = v.Element.GetRotatedBounds();
                return new {
                    Element = v.Element,
                    VisualTop = v.Element.LocationInMm.Y + bounds.Y,
                    VisualHeight = bounds.Height
                };
            }).ToList();

            float top = elemBounds.Min(eb => eb.VisualTop);
            float bottom = elemBounds.Max(eb => eb.VisualTop + eb.VisualHeight);
            float combinedHeight = bottom - top;

            // Current amount of blank space on the label
            float availableHeight = Document.HeightInMm - combinedHeight;
            float desiredYOffset = availableHeight / 2f; // Center by making equal blank space on top and bottom
            float deltaY = desiredYOffset - top;

            if (Math.Abs(deltaY) < 0.001f) return;

            // Create commands to move each selected element
            var commands = new List<ICommand>();
            foreach (var view in selectedElements)
            {
                var oldLocation = view.Element.LocationInMm;
                var newLocation = new PointF(oldLocation.X, oldLocation.Y + deltaY);

                commands.Add(new TransformElementCommand(
                    view.Element,
                    oldLocation,
                    view.Element.SizeInMm,
                    newLocation,
                    view.Element.SizeInMm
                ));
            }

            if (commands.Count > 0)
            {
                UndoManager.ExecuteCommand(new MacroCommand(commands));
                labelCanvas.Invalidate();
            }
        }

        #endregion

        #region Designer Code

        /// <summary>
        /// Designer container. InitializeComponent adds nothing to it, so it stays null and Dispose
        /// skips it.
        /// </summary>
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs from the constructor before any handler is attached. It sets the starting 800×600
        /// client area and loads an icon from resources, though ShowIcon is false. The constructor
        /// then overwrites Text with Document.Title.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LabelDocumentForm));
            SuspendLayout();
            // 
            // LabelDocumentForm
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 600);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "LabelDocumentForm";
            ShowIcon = false;
            Text = "Label Design";
            ResumeLayout(false);
        }

        /// <summary>
        /// The drawing tools a user can pick. Select is the starting value of currentTool, and the
        /// chosen value is passed on to the canvas.
        /// </summary>
        public enum ToolType
        {
            Select,
            Text,
            StraightLine,
            SlantedLine,
            Graphic,
            RFID,
            Barcode,
            QRCode,
            Image
        }

        /// <summary>
        /// The setter stores the tool and forwards it to the canvas when the canvas exists. Before
        /// Load only the field changes.
        /// </summary>
        public ToolType CurrentTool
        {
            get => currentTool;
            set
            {
                currentTool = value;
                if (labelCanvas != null)
                {
                    labelCanvas.CurrentTool = value;
                }
            }
        }

        /// <summary>
        /// Read from the document each time, so it follows later changes to the document's
        /// settings.
        /// </summary>
        public float DpiFactor => Document.DpiFactor;

        #endregion
    }
}
