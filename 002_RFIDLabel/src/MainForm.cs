/*
 * Builds the MDI parent's menus in the constructor, and nearly every item acts on the active
 * LabelDocumentForm through Doc. Items that need a document are kept in documentItems.
 * UpdateEditButtonsState turns them on or off from the active document, its selection, its undo
 * stacks, the clipboard and its bound table. It runs when a menu opens, before each shortcut key,
 * and when the active child changes, and it ends by refreshing the status bar. Printing goes
 * through AskPrintSettings, which stores the job's settings as the document's defaults, then
 * PrintDocument, which builds a PrintService from them, then PrintAndAdvance, which runs the job
 * and moves the document's state on afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ExcelDataReader;
using RFIDLabel.Commands;
using RFIDLabel.Forms;
using RFIDLabel.Services;

namespace RFIDLabel
{
    /// <summary>
    /// The MDI parent: menus for the document windows' public entry points, and a status bar with
    /// the mouse position, the zoom and the current record.
    /// </summary>
    public class MainForm : Form
    {
        private readonly MenuStrip menuStrip = new MenuStrip();
        private readonly StatusStrip statusStrip = new StatusStrip();
        private readonly ToolStripStatusLabel statusPosition = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ToolStripStatusLabel statusRecord = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel statusZoom = new ToolStripStatusLabel();
        /// <summary>
        /// Every item created with needsDocument true, enabled only while a LabelDocumentForm is
        /// the active child.
        /// </summary>
        private readonly List<ToolStripItem> documentItems = new List<ToolStripItem>();
        private ToolStripMenuItem menuUndo, menuRedo, menuCut, menuCopy, menuPaste, menuDelete;
        /// <summary>
        /// Align items need at least two selected elements, distribute items at least three, and
        /// record items a bound table; "Main_VerifyPrintedTags" is not among the record items, so
        /// it only needs a document.
        /// </summary>
        private readonly List<ToolStripMenuItem> alignItems = new List<ToolStripMenuItem>();
        private readonly List<ToolStripMenuItem> distributeItems = new List<ToolStripMenuItem>();
        private readonly List<ToolStripMenuItem> recordItems = new List<ToolStripMenuItem>();

        /// <summary>
        /// Null when no child is active or the active child is another kind of form; the handlers
        /// that use it belong to documentItems, which UpdateEditButtonsState disables while it is
        /// null.
        /// </summary>
        private LabelDocumentForm Doc => ActiveMdiChild as LabelDocumentForm;
        /// <summary>
        /// The last verification window opened; it stays referenced after the user closes it, so
        /// callers check IsDisposed before using it.
        /// </summary>
        private DS322VerifyFrm verifyForm;

        public MainForm()
        {
            Text = "RFIDLabel";
            IsMdiContainer = true;
            ClientSize = new Size(1100, 720);
            StartPosition = FormStartPosition.CenterScreen;

            var file = AddMenu("Main_File");
            // New, Open and Exit pass needsDocument false, so they stay enabled with no document
            // open.
            Item(file, "Main_New", (s, e) => NewDocument(), Keys.Control | Keys.N, false);
            Item(file, "Main_Open", (s, e) => OpenDocument(), Keys.Control | Keys.O, false);
            Item(file, "Main_Save", (s, e) => Doc.SaveDocument(), Keys.Control | Keys.S);
            Item(file, "Main_SaveAs", (s, e) => Doc.SaveDocumentAs());
            Item(file, "Main_Close", (s, e) => Doc.Close());
            file.DropDownItems.Add(new ToolStripSeparator());
            Item(file, "Main_LabelSetup", (s, e) => LabelSetup());
            Item(file, "Main_Print", (s, e) => PrintDocument(), Keys.Control | Keys.P);
            file.DropDownItems.Add(new ToolStripSeparator());
            Item(file, "Main_Exit", (s, e) => Close(), Keys.None, false);

            var edit = AddMenu("Main_Edit");
            // Undo and Redo repaint the canvas and recompute the menus, because the undo and redo
            // stacks have just changed.
            menuUndo = Item(edit, "Main_Undo", (s, e) => { Doc.UndoManager.Undo(); Doc.labelCanvas.Invalidate(); UpdateEditButtonsState(); }, Keys.Control | Keys.Z);
            menuRedo = Item(edit, "Main_Redo", (s, e) => { Doc.UndoManager.Redo(); Doc.labelCanvas.Invalidate(); UpdateEditButtonsState(); }, Keys.Control | Keys.Y);
            edit.DropDownItems.Add(new ToolStripSeparator());
            menuCut = Item(edit, "Main_Cut", (s, e) => Doc.Cut(), Keys.Control | Keys.X);
            menuCopy = Item(edit, "Main_Copy", (s, e) => Doc.Copy(), Keys.Control | Keys.C);
            menuPaste = Item(edit, "Main_Paste", (s, e) => Doc.Paste(), Keys.Control | Keys.V);
            menuDelete = Item(edit, "Main_Delete", (s, e) => Doc.Delete(), Keys.Delete);

            var insert = AddMenu("Main_Insert");
            // One Insert item per ToolType value, keyed "Main_Tool" plus the value's name; for
            // example, the RFID value looks up "Main_ToolRFID".
            foreach (LabelDocumentForm.ToolType tool in Enum.GetValues(typeof(LabelDocumentForm.ToolType)))
            {
                var t = tool;
                Item(insert, "Main_Tool" + t, (s, e) =>
                {
                    // RFID opens a settings dialog instead of becoming the current canvas tool.
                    if (t == LabelDocumentForm.ToolType.RFID) AddRfidElement();
                    else Doc.CurrentTool = t;
                });
            }

            var arrange = AddMenu("Main_Arrange");
            alignItems.Add(Item(arrange, "Main_AlignLeft", (s, e) => Doc.AlignLeft()));
            alignItems.Add(Item(arrange, "Main_AlignCenterHorizontal", (s, e) => Doc.AlignCenterHorizontal()));
            alignItems.Add(Item(arrange, "Main_AlignRight", (s, e) => Doc.AlignRight()));
            alignItems.Add(Item(arrange, "Main_AlignTop", (s, e) => Doc.AlignTop()));
            alignItems.Add(Item(arrange, "Main_AlignMiddle", (s, e) => Doc.AlignMiddle()));
            alignItems.Add(Item(arrange, "Main_AlignBottom", (s, e) => Doc.AlignBottom()));
            arrange.DropDownItems.Add(new ToolStripSeparator());
            distributeItems.Add(Item(arrange, "Main_DistributeHorizontal", (s, e) => Doc.DistributeHorizontal()));
            distributeItems.Add(Item(arrange, "Main_DistributeVertical", (s, e) => Doc.DistributeVertical()));
            arrange.DropDownItems.Add(new ToolStripSeparator());
            Item(arrange, "Main_CenterHorizontally", (s, e) => Doc.CenterHorizontallyOnLabel());
            Item(arrange, "Main_CenterVertically", (s, e) => Doc.CenterVerticallyOnLabel());
            arrange.DropDownItems.Add(new ToolStripSeparator());
            Item(arrange, "Main_RotateRight", (s, e) => Doc.RotateLabel(90));
            Item(arrange, "Main_RotateLeft", (s, e) => Doc.RotateLabel(-90));

            var data = AddMenu("Main_Data");
            Item(data, "Main_BindSpreadsheet", (s, e) => BindSpreadsheet());
            // Unbinding passes an empty path and sheet; the menus are recomputed afterwards
            // because the record items depend on DatabaseTable being non-null.
            Item(data, "Main_Unbind", (s, e) => { Doc.LoadDatabase("", ""); UpdateEditButtonsState(); });
            data.DropDownItems.Add(new ToolStripSeparator());
            // Each record move refreshes the status bar, so its record counter follows the move.
            recordItems.Add(Item(data, "Main_FirstRecord", (s, e) => { Doc.FirstRecord(); UpdateStatusBar(); }));
            recordItems.Add(Item(data, "Main_PrevRecord", (s, e) => { Doc.PrevRecord(); UpdateStatusBar(); }));
            recordItems.Add(Item(data, "Main_NextRecord", (s, e) => { Doc.NextRecord(); UpdateStatusBar(); }));
            recordItems.Add(Item(data, "Main_LastRecord", (s, e) => { Doc.LastRecord(); UpdateStatusBar(); }));
            // The dialog is modal, and the menu state is recomputed once it closes.
            recordItems.Add(Item(data, "Main_ChooseRecords", (s, e) => { using (var d = new DataSelectDialog(Doc)) d.ShowDialog(this); UpdateEditButtonsState(); }));
            data.DropDownItems.Add(new ToolStripSeparator());
            recordItems.Add(Item(data, "Main_VerifyTags", (s, e) => VerifyTags(false)));
            Item(data, "Main_VerifyPrintedTags", (s, e) => VerifyTags(true));

            var window = AddMenu("Main_Window");
            // WinForms appends the open child windows to this menu.
            menuStrip.MdiWindowListItem = window;

            statusStrip.Items.AddRange(new ToolStripItem[] { statusPosition, statusRecord, statusZoom });
            Controls.Add(statusStrip);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            // Activating another child changes which document the menus and the status bar
            // describe.
            MdiChildActivate += (s, e) => { UpdateEditButtonsState(); UpdateStatusBar(); };
            // No child is open yet, so this disables every document item.
            UpdateEditButtonsState();
        }

        private ToolStripMenuItem AddMenu(string key)
        {
            var menu = new ToolStripMenuItem(LocalMsgManager.Instance.Get(key));
            // The items are recomputed just before the drop-down shows, so they match the current
            // selection and clipboard.
            menu.DropDownOpening += (s, e) => UpdateEditButtonsState();
            menuStrip.Items.Add(menu);
            return menu;
        }

        /// <summary>
        /// Menu shortcuts act on the state of the moment, which commands run from the canvas
        /// (drags, nudges, copies) change without telling the menus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The base call dispatches the shortcut to its menu item, and a disabled item does not
            // react, so the states must be current before it runs.
            UpdateEditButtonsState();
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private ToolStripMenuItem Item(ToolStripMenuItem menu, string key, EventHandler onClick, Keys keys = Keys.None, bool needsDocument = true)
        {
            var item = new ToolStripMenuItem(LocalMsgManager.Instance.Get(key), null, onClick) { ShortcutKeys = keys };
            menu.DropDownItems.Add(item);
            if (needsDocument) documentItems.Add(item);
            return item;
        }

        /// <summary>
        /// Enables the menu items that fit the active document and its selection.
        /// </summary>
        public void UpdateEditButtonsState()
        {
            var doc = Doc;
            // All document items are first set from whether a document is active; the lines below
            // then narrow specific items, so this order must stay.
            foreach (var item in documentItems) item.Enabled = doc != null;
            if (doc == null) return;
            // The count is 0 when the document has no canvas.
            int selected = doc.labelCanvas?.GetSelectedElements().Count ?? 0;
            menuUndo.Enabled = doc.UndoManager.CanUndo;
            menuRedo.Enabled = doc.UndoManager.CanRedo;
            menuCut.Enabled = menuCopy.Enabled = menuDelete.Enabled = selected > 0;
            // Paste depends only on the clipboard, not on the selection.
            menuPaste.Enabled = LabelDocumentForm.HasClipboardContent();
            // For example, with two elements selected the align items are enabled and the
            // distribute items are not.
            foreach (var item in alignItems) item.Enabled = selected >= 2;
            foreach (var item in distributeItems) item.Enabled = selected >= 3;
            foreach (var item in recordItems) item.Enabled = doc.DatabaseTable != null;
            UpdateStatusBar();
        }

        /// <summary>
        /// Shows the given text (the mouse position) and the zoom and record of the active document.
        /// </summary>
        public void UpdateStatusBar(string text = null)
        {
            // A null text keeps the last mouse position, so calls without an argument refresh only
            // the zoom and record fields.
            if (text != null) statusPosition.Text = text;
            var doc = Doc;
            // Zoom is a factor: 1.5 is shown as "150%".
            statusZoom.Text = doc?.labelCanvas != null ? $"{doc.labelCanvas.Zoom * 100:0}%" : "";
            // CurrentRecordIndex is zero-based; index 0 of a 25-row table fills the format with 1
            // and 25.
            statusRecord.Text = doc?.DatabaseTable != null
                ? string.Format(LocalMsgManager.Instance.Get("Main_RecordOf"), doc.CurrentRecordIndex + 1, doc.DatabaseTable.Rows.Count)
                : "";
        }

        private void ShowDocument(LabelDocumentForm form)
        {
            form.MdiParent = this;
            form.WindowState = FormWindowState.Maximized;
            form.Show();
        }

        private void NewDocument()
        {
            // The suffix counts the open children plus one; with two windows open, the title ends
            // in 3.
            var document = new LabelDocument { Title = LocalMsgManager.Instance.Get("Main_Untitled") + (MdiChildren.Length + 1) };
            using (var dialog = new LabelFormatDialog(document, true))
            {
                // Cancelling discards the new document, and no window opens.
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
            }
            ShowDocument(new LabelDocumentForm(document));
        }

        private void OpenDocument()
        {
            using (var dialog = new OpenFileDialog { Filter = LocalMsgManager.Instance.Get("LabelDocument_03") })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                // A null result means the file could not be opened, and an error message is shown
                // instead of a window.
                var form = LabelDocumentForm.OpenDocument(dialog.FileName);
                if (form == null)
                    MessageBox.Show(this, LocalMsgManager.Instance.Get("Main_OpenFailed"), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    ShowDocument(form);
            }
        }

        /// <summary>
        /// Edits a copy of the label settings and applies them as one undoable step.
        /// </summary>
        private void LabelSetup()
        {
            // The dialog edits a clone, so cancelling leaves the document as it was.
            var copy = Doc.Document.Clone() as LabelDocument;
            using (var dialog = new LabelFormatDialog(copy, false))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Doc.UpdateDocument(copy);
            }
        }

        /// <summary>
        /// RFID elements have no canvas tool: a new one is placed where a pasted one would go and
        /// added when its dialog is confirmed.
        /// </summary>
        private void AddRfidElement()
        {
            var document = Doc.Document;
            var element = new RFIDElement { ParentDocument = document };
            element.LocationInMm = Doc.NextRfidLocation(element);
            using (var dialog = new RFIDSettingsDialog(element))
            {
                // The element joins the document only through the command below, so cancelling
                // adds nothing and leaves nothing on the undo stack.
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
            }
            // Going through UndoManager makes the addition undoable.
            Doc.UndoManager.ExecuteCommand(new AddElementCommand(document, element));
            Doc.labelCanvas.Invalidate();
            UpdateEditButtonsState();
        }

        private void BindSpreadsheet()
        {
            string path;
            using (var dialog = new OpenFileDialog { Filter = LocalMsgManager.Instance.Get("Main_SpreadsheetFilter") })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                path = dialog.FileName;
            }
            var sheets = new List<string>();
            // FileShare.ReadWrite lets a workbook that is still open in another program be read.
            using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                // The reader starts on the first sheet, so its name is taken before NextResult
                // moves on; the list holds every sheet name in workbook order.
                do sheets.Add(reader.Name); while (reader.NextResult());
            }
            // The first sheet is the default, and with a single sheet there is no prompt.
            string sheet = sheets[0];
            if (sheets.Count > 1)
            {
                using (var dialog = new SimpleInputDialog(LocalMsgManager.Instance.Get("Main_ChooseSheet") + " " + string.Join(", ", sheets), sheet))
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    // The typed text is passed on as the sheet name as it stands.
                    sheet = dialog.InputValue;
                }
            }
            // Answering Yes treats the first row as column headers.
            bool hasHeaderRow = MessageBox.Show(this, LocalMsgManager.Instance.Get("Main_HeaderRow"), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            Doc.LoadDatabase(path, sheet, hasHeaderRow);
            UpdateEditButtonsState();
        }

        /// <summary>
        /// Opens the tag verification window on the reader, closing an earlier one (it holds the
        /// port). With isAdd the window lists the tags the print jobs encode (see PrintDocument);
        /// without, the records' values.
        /// </summary>
        private void VerifyTags(bool isAdd)
        {
            // The ASCII choice is asked anew each time a window opens.
            bool isAscii = MessageBox.Show(this, LocalMsgManager.Instance.Get("Main_VerifyAscii"), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            if (verifyForm != null && !verifyForm.IsDisposed) verifyForm.Close();
            verifyForm = new DS322VerifyFrm(Doc, isAdd, isAscii);
            verifyForm.Show(this);
        }

        /// <summary>
        /// Prints the quantity and copies asked for on the document's printer.
        /// </summary>
        private void PrintDocument()
        {
            var document = Doc.Document;
            // Cancelling the settings dialog prints nothing.
            if (!AskPrintSettings(document)) return;
            // The service takes the defaults that AskPrintSettings has just stored.
            var service = new PrintService
            {
                Quantity = document.DefaultPrintQuantity,
                Copies = document.DefaultPrintCopies,
                CopiesFromField = document.DefaultCopiesFromField,
                CopiesFieldName = document.DefaultCopiesFieldName
            };
            // An open verification window in add mode lists each encoded tag; the job's first
            // label clears the list.
            if (verifyForm != null && !verifyForm.IsDisposed)
                service.PagePrinted += (s, e) => verifyForm.AddPrintData(e.HexData, string.IsNullOrEmpty(e.Data) ? e.HexData : e.Data, e.PageIndex == 0);
            // An error is shown in a message box, and the canvas and status bar are still
            // refreshed, because PrintAndAdvance has moved serials and records in its finally
            // block.
            try
            {
                PrintAndAdvance(service, document);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Doc.labelCanvas.Invalidate();
            UpdateStatusBar();
        }

        /// <summary>
        /// Runs the job. Labels are evaluated from the serial seeds and the record where the job
        /// started, so the labels printed move serial numbers and the record pointer on once,
        /// after the job (also when it stops on an error), with the last tag data read.
        /// </summary>
        public static void PrintAndAdvance(PrintService service, LabelDocument document)
        {
            // Kept so the index can be reset before SyncState, whatever position Print leaves it
            // at.
            int startRecord = document.CurrentRecordIndex;
            string rfidData = null;
            // Only the last non-empty read is kept: pages reading "A", then nothing, then "B"
            // leave "B".
            service.PagePrinted += (s, e) => { if (!string.IsNullOrEmpty(e.RfidReadData)) rfidData = e.RfidReadData; };
            try
            {
                service.Print(document);
            }
            finally
            {
                // The finally block also runs when Print throws; the exception then reaches the
                // caller, which PrintDocument catches.
                document.CurrentRecordIndex = startRecord;
                document.SyncState(service.ActuallyPrintedCount, rfidData);
            }
        }

        /// <summary>
        /// Asks for the job's quantity and copies (or the column that holds the copies) and keeps
        /// them as the document's print defaults.
        /// </summary>
        private bool AskPrintSettings(LabelDocument document)
        {
            using (var dialog = new Form { Text = LocalMsgManager.Instance.Get("Main_Print"), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, ClientSize = new Size(340, 160) })
            {
                // Math.Max lifts a stored default of 0 to 1, because NumericUpDown rejects a Value
                // below Minimum.
                var quantity = new NumericUpDown { Location = new Point(150, 12), Size = new Size(90, 23), Minimum = 1, Maximum = 100000, Value = Math.Max(1, document.DefaultPrintQuantity) };
                var copies = new NumericUpDown { Location = new Point(150, 44), Size = new Size(90, 23), Minimum = 1, Maximum = 10000, Value = Math.Max(1, document.DefaultPrintCopies) };
                var fromField = new CheckBox { Text = LocalMsgManager.Instance.Get("Main_CopiesFromField"), Location = new Point(12, 78), Size = new Size(136, 24), Checked = document.DefaultCopiesFromField };
                var field = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(150, 78), Size = new Size(178, 23) };
                // Every bound column except "IsSelected" can hold the copies count.
                field.Items.AddRange(document.DatabaseColumns.Where(c => c != "IsSelected").ToArray<object>());
                field.SelectedItem = document.DefaultCopiesFieldName;
                // With no columns to choose from, the checkbox is disabled but keeps its saved
                // state.
                fromField.Enabled = field.Items.Count > 0;
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(172, 122), Size = new Size(75, 26) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 122), Size = new Size(75, 26) };
                dialog.Controls.AddRange(new Control[] {
                    new Label { Text = LocalMsgManager.Instance.Get("Main_Quantity"), Location = new Point(12, 15), Size = new Size(136, 20) }, quantity,
                    new Label { Text = LocalMsgManager.Instance.Get("Main_Copies"), Location = new Point(12, 47), Size = new Size(136, 20) }, copies,
                    fromField, field, ok, cancel });
                // Enter confirms and Escape cancels.
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog(this) != DialogResult.OK) return false;
                document.DefaultPrintQuantity = (int)quantity.Value;
                document.DefaultPrintCopies = (int)copies.Value;
                // Copies come from a field only when the box is checked and a column is chosen;
                // checked with no column gives false.
                document.DefaultCopiesFromField = fromField.Checked && field.SelectedItem != null;
                // With no column chosen, an empty name is stored.
                document.DefaultCopiesFieldName = field.SelectedItem as string ?? "";
                return true;
            }
        }
    }
}
