/*
 * Prints a label document Quantity times, either through a Windows GDI PrintDocument or through a
 * ZMPrinter command connection, chosen by the document's printer type. Print resets the job flags,
 * records the record index the job starts from and indexes every data-source segment by id before
 * dispatching. For each label, both paths derive the data row from that start index and the label
 * number, then call UpdateDocumentElements. That method evaluates each element's data source,
 * asking the user through InputProvider with page and job caches, and writes the result into the
 * element itself. Both paths then draw and raise PagePrinted. Cancellation goes through the static
 * Appconfig.IsCancelled; IsFinished records a stop the user chose when the record sequence wraps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using RFIDLabel.Commands;
using RFIDLabel.Utils;

namespace RFIDLabel.Services
{
    public class PrintService
    {
        /// <summary>
        /// Document of the running GDI job, kept in a field because OnPrintPage only receives the
        /// sender and event args.
        /// </summary>
        private LabelDocument _documentToPrint;
        /// <summary>
        /// Zero-based count of pages already rendered in the GDI job; it is both the page index
        /// passed to UpdateDocumentElements and the offset used to find the row.
        /// </summary>
        private int _printedPageCount;
        /// <summary>
        /// Record index the document pointed at when Print was called. Every row of the job is
        /// computed from it plus the label number, because UpdateDocumentElements overwrites
        /// CurrentRecordIndex on each label.
        /// </summary>
        private int _jobStartRecordIndex;

        /// <summary>
        /// Raised once per label after it is sent; the Zebra path passes the RFID data it read and
        /// wrote, while the GDI path passes null for all three.
        /// </summary>
        public event EventHandler<PagePrintedEventArgs> PagePrinted;

        public PrinterSettings PrinterSettings { get; set; } = new PrinterSettings();
        /// <summary>
        /// Number of labels to produce. The GDI path returns without printing when it is zero or
        /// less; the Zebra loop then simply runs no iterations.
        /// </summary>
        public int Quantity { get; set; } = 1;
        /// <summary>
        /// Per-label copy count passed to the Zebra printer; the GDI path does not read it and
        /// fixes the driver copy count at 1.
        /// </summary>
        public int Copies { get; set; } = 1;
        /// <summary>
        /// When true, with a field name and table data present, the Zebra path reads the copy count
        /// from the current row's column instead of Copies.
        /// </summary>
        public bool CopiesFromField { get; set; } = false;
        public string CopiesFieldName { get; set; }
        /// <summary>
        /// Reset at the start of Print and incremented once per label sent, so a cancelled job
        /// reports only the labels that actually went out.
        /// </summary>
        public int ActuallyPrintedCount { get; private set; } = 0;

        /// <summary>
        /// When true, a Yes/No box appears when the next row index is lower than the previous one;
        /// answering No stops the job and sets IsFinished.
        /// </summary>
        public bool PromptFinished { get; set; } = false;
        public bool IsFinished { get; private set; } = false;

        /// <summary>
        /// Job-wide answers, written only for InputFirst segments and keyed like the page cache. It
        /// is cleared in PrepareSegmentLookup, so answers last for one Print call.
        /// </summary>
        private Dictionary<string, string> _inputCache = new Dictionary<string, string>();
        /// <summary>
        /// Answers given while building one label; it is cleared at the start of
        /// UpdateDocumentElements, so segments sharing a key prompt only once per label.
        /// </summary>
        private Dictionary<string, string> _currentPageInputCache = new Dictionary<string, string>();

        // Store metadata about segments used in the printed elements
        private Dictionary<string, DataSourceSegment> _segmentLookup = new Dictionary<string, DataSourceSegment>();

        /// <summary>
        /// Blocks until the chosen path has finished. It clears the shared cancel flag first, so a
        /// cancel set before this call is dropped.
        /// </summary>
        public void Print(LabelDocument document)
        {
            if (document == null) throw new ArgumentNullException("document");
            
            IsFinished = false;
            Appconfig.IsCancelled = false;
            ActuallyPrintedCount = 0;
            _jobStartRecordIndex = document.CurrentRecordIndex;

            // --- Prepare Segment Metadata ---
            PrepareSegmentLookup(document);

            // Only WindowsGDI and ZMPCL are handled; any other type throws NotSupportedException,
            // after the segment lookup has already been rebuilt.
            switch (document.PrinterType)
            {
                case PrinterType.WindowsGDI:
                    // Only the GDI path requires a printer name up front; the Zebra path passes
                    // document.Printer straight to Open.
                    if (string.IsNullOrEmpty(document.Printer))
                        throw new InvalidOperationException("A printer name must be specified for Windows GDI printing.");
                    ExecuteWindowsPrint(document);
                    break;

                case PrinterType.ZMPCL:
                    ExecuteZebraPrint(document);
                    break;

                default:
                    throw new NotSupportedException(string.Format("The printer type '{0}' is not supported.", document.PrinterType));
            }
        }

        /// <summary>
        /// Lets InputProvider, which receives only a segment id, find the segment's type, name and
        /// prompt text. When several segments share an id, the first one found in element order is
        /// kept.
        /// </summary>
        private void PrepareSegmentLookup(LabelDocument document)
        {
            _segmentLookup.Clear();
            _inputCache.Clear(); // Reset input cache for this print job

            foreach (var element in document.Elements)
            {
                if (element is LabelElement le && le.DataSource != null)
                {
                    foreach (var seg in le.DataSource.Segments)
                    {
                        if (!_segmentLookup.ContainsKey(seg.Id))
                        {
                            _segmentLookup[seg.Id] = seg;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callback handed to DataSource.Evaluate. A known id is answered from the job cache, then
        /// the page cache, then a prompt; an unknown id yields null.
        /// </summary>
        private string InputProvider(string segmentId)
        {
            if (_segmentLookup.TryGetValue(segmentId, out DataSourceSegment segment))
            {
                // Named segments share answers across elements: two segments both named Lot use
                // the key NAME_Lot and prompt once. Unnamed segments are cached by their id only.
                string cacheKey = !string.IsNullOrEmpty(segment.Name) ? "NAME_" + segment.Name : segmentId;

                // 1. Check if already in this job's session cache
                if ((segment.Type == DataSourceType.InputEvery || segment.Type == DataSourceType.InputFirst) && _inputCache.TryGetValue(cacheKey, out string cachedResult))
                {
                    // An InputEvery segment gets a hit here only when an InputFirst segment with
                    // the same key has already stored an answer, since only InputFirst writes to
                    // this cache.
                    return cachedResult;
                }

                // 2. Check if already in the local page cache (ensures consistency within the page)
                if (_currentPageInputCache.TryGetValue(cacheKey, out string localPageCached))
                {
                    return localPageCached;
                }

                // 3. Prompt User
                string result = PromptUser(segment.Value);
                
                // 4. Store for remainder of the page
                _currentPageInputCache[cacheKey] = result;

                // 5. Store for whole job if configured
                if (segment.Type == DataSourceType.InputFirst) 
                {
                    _inputCache[cacheKey] = result;
                }

                // A cancelled dialog yields an empty string, which is cached like any answer. The
                // user is then not asked again on this label, or for the rest of the job with
                // InputFirst.
                return result;
            }
            return null;
        }

        /// <summary>
        /// Shows a modal dialog with a localized title, which halts the print loop until it closes.
        /// OK returns the typed value; any other result returns an empty string.
        /// </summary>
        private string PromptUser(string promptText)
        {
            using (SimpleInputDialog dialog = new SimpleInputDialog(promptText, ""))
            {
                dialog.Text = LocalMsgManager.Instance.Get("Msgerror_16");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.InputValue;
                }
                return "";
            }
        }

        /// <summary>
        /// Updates the LabelElements in the LabelDocument with the evaluated values
        /// for the specified page and its associated data row.
        /// </summary>
        private void UpdateDocumentElements(LabelDocument document, int pageIndex, int rowIndex, string rfidData = null)
        {
            _currentPageInputCache.Clear(); // Reset temporary input cache for each page
            // The provider is built for the row being printed, so database segments read this
            // label's row.
            Func<string, string> dbProvider = document.GetDatabaseProvider(rowIndex);
            
            // Sync the document's records table index to match the current print rowIndex
            document.CurrentRecordIndex = rowIndex;
            
            // Evaluated values overwrite the elements' own Text, Content or Data, so the elements
            // handed to drawing afterwards carry this label's values. The document keeps the last
            // label's values after the job.
            foreach (var element in document.Elements)
            {
                // Elements without a data source or without segments keep their current content
                // unchanged.
                if (element is LabelElement le && le.DataSource != null && le.DataSource.Segments.Count > 0)
                {
                    // rfidData lets segments use the tag read for this label; it is always null on
                    // the GDI path.
                    string evaluatedValue = le.DataSource.Evaluate(pageIndex, InputProvider, dbProvider, document, rfidData);

                    // Other LabelElement kinds are evaluated too, but the result is not stored
                    // anywhere.
                    if (element is TextElement te)
                    {
                        te.Text = evaluatedValue;
                    }
                    else if (element is BarcodeElement be)
                    {
                        be.Content = evaluatedValue;
                    }
                    else if (element is RFIDElement rs)
                    {
                        rs.Data = evaluatedValue;
                    }
                }
            }
        }

        /// <summary>
        /// Uses one printer connection for the whole job. Each label goes through a status check, a
        /// wrap check, RFID reads, substitution, printer setup, RFID writes, drawing, the print
        /// call and the event. Any exception is rethrown as InvalidOperationException with its
        /// message prepended. Exceptions from SaveRfidDataToFile are the exception, because that
        /// method catches its own.
        /// </summary>
        private void ExecuteZebraPrint(LabelDocument document)
        {
            try
            {
                // The using block disposes the printer even when an exception skips the Close call
                // at the end.
                using (ZMPrinter printer = new ZMPrinter(0xFF))
                {
                    // Becomes true at the first RFID read or write and stays true, so every later
                    // label also gets the 50 ms pause.
                    bool rfidUsed = false;

                    // Open the printer chosen for the document
                    printer.Open(document.Printer);


                    // Process Each Label
                    for (int i = 0; i < Quantity; i++)
                    {
                        // Checked before each label. IsFinished comes from the wrap prompt below,
                        // and the cancel flag comes from the status dialogs or anything else
                        // setting the static Appconfig value.
                        if (Appconfig.IsCancelled || IsFinished) break;

                        // --- Pause / Status Check ---
                        int currentStatus = printer.GetCurrentStatus();

                        // The printer's live status wins. The stored Appconfig.PrintStatusCode is
                        // consulted only when the live code maps to no message; for example, live
                        // 0 with a stored CODE_1112010 shows that code's message.
                        string message = GetStatusDescription(currentStatus);
                        if (string.IsNullOrEmpty(message))
                            message = GetStatusDescription(Appconfig.PrintStatusCode);
                        if (!string.IsNullOrEmpty(message))
                        {
                            // Codes 88, 90 and a stored CODE_1112010 are resumable: the stored
                            // code is cleared, OK continues and Cancel stops. Every other mapped
                            // code cancels the job after an error box.
                            if (currentStatus == 88 || currentStatus == 90 || Appconfig.PrintStatusCode == Appconfig.CODE_1112010)
                            {
                                // 暂停状态：询问用户是否继续
                                Appconfig.PrintStatusCode = 0;
                                DialogResult r = MessageBox.Show(message, "Tip", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification | MessageBoxOptions.DefaultDesktopOnly);
                                if (r == DialogResult.Cancel)
                                {
                                    Appconfig.IsCancelled = true; // 记录取消状态
                                }
                            }
                            else
                            {
                                // 错误状态直接中止
                                Appconfig.IsCancelled = true; // 记录取消状态
                                MessageBox.Show(message, "Tip", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification | MessageBoxOptions.DefaultDesktopOnly);
                            }
                            if (Appconfig.IsCancelled) break; // 取消打印任务
                        }

                        // Row for label i is derived from the job's start record, not from
                        // CurrentRecordIndex, which changes on each label.
                        int actualRowIndex = document.GetActualRowIndexFromBase(_jobStartRecordIndex, i);

                        // --- Ask whether to continue once all records have been printed ---
                        if (i > 0) 
                        {
                            int prevActualRowIndex = document.GetActualRowIndexFromBase(_jobStartRecordIndex, i - 1);
                            // A lower row than the previous label's means the record sequence has
                            // wrapped, for example row 9 followed by row 0. Only then, and only
                            // with PromptFinished, is the user asked whether to continue.
                            if (actualRowIndex < prevActualRowIndex)
                            {
                                if (PromptFinished)
                                {
                                    if (MessageBox.Show(LocalMsgManager.Instance.Get("Msgerror_17"), "Tip",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,
                                        MessageBoxOptions.ServiceNotification | MessageBoxOptions.DefaultDesktopOnly) == DialogResult.No)
                                    {
                                        // No ends the loop before this label is read or printed,
                                        // and IsFinished stays true after the job.
                                        IsFinished = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // --- Read RFID Tags First ---
                        string rfidReadData = null;
                        // Passed as the third argument of printer.Print for this label.
                        bool hasReadElement = false;
                        foreach (var element in document.Elements)
                        {
                            // Tags are read before substitution so their content can feed segments
                            // through rfidReadData. With several reading elements, the last
                            // non-empty read wins.
                            if (element is RFIDElement rf && rf.Visible && rf.ReadTag)
                            {
                                hasReadElement = true;
                                rfidUsed = true;
                                string tagData = printer.ReadRFID(rf);
                                // If a read tag is found, we update the rfidReadData variable.
                                // This allows elements (like barcodes) to use the data from the tag.
                                if (!string.IsNullOrEmpty(tagData))
                                {
                                    rfidReadData = tagData;

                                    // File Saving Logic
                                    if (rf.SaveToFile && !string.IsNullOrEmpty(rf.SaveFilePath))
                                    {
                                        // A line is appended only for a non-empty read, with the
                                        // one-based label number and this label's row.
                                        SaveRfidDataToFile(rf, tagData, i, actualRowIndex);
                                    }
                                }
                            }
                        }

                        // --- Substitute dynamic data (Strict consistency) ---
                        // We call UpdateDocumentElements which updates the physical elements in the document.
                        // This ensures that any shared elements or subsequent logic (like setting RFID data)
                        // uses the fresh, substituted values.
                        UpdateDocumentElements(document, i, actualRowIndex, rfidReadData);

                        // --- Run Print Commands ---
                        printer.SetLabelDimensions(document.WidthInMm, document.HeightInMm, document.MarginRowMm, document.MarginColumnMm);
                        printer.SetDarkness(document.Darkness);
                        // Setup is resent for every label. PrintSpeed is multiplied by 10 before
                        // sending, so a document speed of 4 is sent as 40.
                        printer.SetPrintSpeed(document.PrintSpeed*10);
                        printer.ClearBuffer();

                        // --- Draw RFID Elements for Writing ---
                        string writtenHexData ="";
                        string writtenData = "";
                        // writtenHexData keeps the last writing element's HexData. writtenData
                        // keeps Data from the last writing element of Text type, and stays empty
                        // if there is none.
                        foreach (var element in document.Elements)
                        {
                            // Hidden, DoNotPrint and tag-reading elements are not written, so an
                            // element either reads or writes on a label, never both.
                            if (element is RFIDElement rs && rs.Visible && !rs.DoNotPrint && !rs.ReadTag)
                            {
                                printer.WriteRFID(rs);
                                writtenHexData=rs.HexData;
                                if(rs.WriteDataType== RFIDWriteDataTypeent.Text)
                                {
                                    writtenData = rs.Data;
                                }
                                rfidUsed = true;
                            }
                        }

                        // --- Draw print elements ---
                        foreach (var element in document.Elements)
                        {
                            // RFIDElements match none of the branches below, so they are never
                            // drawn as content.
                            if (element.DoNotPrint) continue;
                            if (element is TextElement te && te.Visible)
                                printer.DrawTextElement(te);
                            else if (element is BarcodeElement be && be.Visible)
                                printer.DrawBarcodeElement(be);
                            else if (element is GraphicElement ge && ge.Visible)
                                printer.DrawGraphicElement(ge);
                            else if (element is ImageElement ie && ie.Visible)
                                printer.DrawImageElement(ie);
                        }

                        int currentCopies = Copies;
                        if (CopiesFromField && !string.IsNullOrEmpty(CopiesFieldName) && document.DatabaseTableData != null)
                        {
                            // Takes the row at actualRowIndex. A missing column or an out-of-range
                            // row throws and aborts the whole job through the outer catch.
                            object val = document.DatabaseTableData.Rows[actualRowIndex][CopiesFieldName];
                            if (val != null && val != DBNull.Value)
                            {
                                // For example, "3" gives 3 copies, while "abc" or DBNull gives 1.
                                if (!int.TryParse(val.ToString(), out currentCopies)) currentCopies = 1;
                            }
                            else
                            {
                                currentCopies = 1;
                            }
                        }

                        printer.Print(1, currentCopies, hasReadElement);

                        // Counted only after Print returns, so a throwing call leaves the count at
                        // the labels completed.
                        ActuallyPrintedCount++;
                        // The event carries the zero-based label number, the row used, the tag
                        // data read, and the hex and text data written.
                        PagePrinted?.Invoke(this, new PagePrintedEventArgs(i, actualRowIndex, rfidReadData, writtenHexData, writtenData));

                        // --- Delay for processing in printer ---
                        if (rfidUsed)
                        {
                            // The pause follows every label once any RFID work has happened in the
                            // job.
                            System.Threading.Thread.Sleep(50);
                        }
                    }

                    printer.Close();
                }
            }
            catch (Exception ex)
            {
                // Cancellation and the wrap stop end the loop normally; only real failures reach
                // this catch.
                throw new InvalidOperationException("Failed to print to printer: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Maps known status codes to localized messages. Unknown codes, 0 included, return an
        /// empty string, which the status check treats as no problem.
        /// </summary>
        private string GetStatusDescription(int statusCode)
        {
            switch (statusCode)
            {
                case 81: return LocalMsgManager.Instance.Get("Msgerror_04");
                case 82: return LocalMsgManager.Instance.Get("Msgerror_05");
                case 83: return LocalMsgManager.Instance.Get("Msgerror_06");
                case 86: return LocalMsgManager.Instance.Get("Msgerror_07");
                case 87: return LocalMsgManager.Instance.Get("Msgerror_08");
                case 88: return LocalMsgManager.Instance.Get("Msgerror_09");
                case 90: return LocalMsgManager.Instance.Get("Msgerror_10");
                case 91: return LocalMsgManager.Instance.Get("Msgerror_11");
                case 92: return LocalMsgManager.Instance.Get("Msgerror_12");
                case 99: return LocalMsgManager.Instance.Get("Msgerror_13");
                case 110: return LocalMsgManager.Instance.Get("Msgerror_14");
                case 111: return LocalMsgManager.Instance.Get("Msgerror_15");
                case Appconfig.CODE_1112010: return LocalMsgManager.Instance.Get("Msgerror_18");
                default: return "";
            }
        }

        /// <summary>
        /// Appends one line per successful read. Failures are only written to the console, so the
        /// print job continues.
        /// </summary>
        private void SaveRfidDataToFile(RFIDElement element, string data, int pageIndex, int rowIndex)
        {
            try
            {
                string fileName = element.SaveFilePath;
                string dir = System.IO.Path.GetDirectoryName(fileName);
                // Missing folders are created; a bare file name has no directory part and is
                // written relative to the working directory.
                if (!string.IsNullOrEmpty(dir) && !System.IO.Directory.Exists(dir))
                {
                    System.IO.Directory.CreateDirectory(dir);
                }

                // Retrieve Template if exists
                             string format = element.SaveFileFormat;
                             // An empty template falls back to all four basic tokens,
                             // comma-separated.
                             if (string.IsNullOrEmpty(format))
                                 format = "FILENAME,PRINTSERIALNUM,DATAREAD,DATETIME";
                             
                             // Construct line
                             string line = format;
                             
                             // Basic Replacements
                             LabelDocument document = element.ParentDocument;
                             // Tokens are replaced by plain substring in this order, so a title
                             // that contains a later token such as DATAREAD is replaced as well.
                             line = line.Replace("FILENAME", document?.Title ?? "Untitled");
                             // One-based label number in the job: label index 0 is written as 1.
                             // It does not depend on the row.
                             line = line.Replace("PRINTSERIALNUM", (pageIndex + 1).ToString());
                             line = line.Replace("DATAREAD", data);
                             // Local time, e.g. 2-digit month and 24-hour clock.
                             line = line.Replace("DATETIME", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
                             
                             // Dynamic Shared Segment Replacements
                             if (document != null)
                             {
                                 // Each shared name found in the line is replaced by its value for
                                 // this label's row; names whose lookup returns null stay as
                                 // written.
                                 var sharedNames = document.GetAllSharedSegmentNames();
                                 if (sharedNames.Count > 0)
                                 {
                                     Func<string, string> dbProvider = document.GetDatabaseProvider(rowIndex);
                                     foreach (var name in sharedNames)
                                     {
                                         // Only replace if the line contains this tag to avoid redundant processing
                                         if (line.Contains(name))
                                         {
                                             string val = GetSharedSegmentValue(document, name, pageIndex, dbProvider);
                                             if (val != null) line = line.Replace(name, val);
                                         }
                                     }
                                 }
                             }
                             
                             // Appends the line with a line break and creates the file if it does
                             // not exist.
                             System.IO.File.AppendAllLines(fileName, new[] { line });
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to save RFID data to file: " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the first element, in document order, whose data source has a segment with exactly
        /// this name. It evaluates with no input provider and no RFID data, and returns null when
        /// no segment matches.
        /// </summary>
        private string GetSharedSegmentValue(LabelDocument doc, string name, int pageIndex, Func<string, string> dbProvider)
        {
            foreach (var element in doc.Elements)
            {
                if (element is LabelElement le && le.DataSource != null)
                {
                    var seg = le.DataSource.Segments.FirstOrDefault(s => s.Name == name);
                    if (seg != null)
                    {
                        // Use the base doc, element, and row context - evaluating purely by segmentation
                        return le.DataSource.EvaluateSegment(seg, pageIndex, null, dbProvider, doc, null);
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// printDoc.Print raises OnPrintPage once per page until HasMorePages is false; all
        /// per-page state lives in the fields set here.
        /// </summary>
        private void ExecuteWindowsPrint(LabelDocument document)
        {
            _documentToPrint = document;
            _printedPageCount = 0;
            // With a zero or negative quantity the fields are reset but nothing prints and no
            // event fires.
            if (Quantity <= 0) return;

            using (PrintDocument printDoc = new PrintDocument())
            {
                try
                {
                    printDoc.PrinterSettings = PrinterSettings;
                    printDoc.PrinterSettings.PrinterName = document.Printer;
                    // Each label is its own page, so Quantity drives the page count and the
                    // driver's copy count stays at 1.
                    printDoc.PrinterSettings.Copies = 1;
                    printDoc.DocumentName = document.Title ?? "Label";

                    // Basic check if printer exists (PrintDocument doesn't strictly validate name but PrinterSettings does)
                    if (!printDoc.PrinterSettings.IsValid)
                        throw new InvalidOperationException("The printer '" + document.Printer + "' is not valid or cannot be found.");



                    // The handler is attached to this PrintDocument only, which is disposed when
                    // the job ends.
                    printDoc.PrintPage += OnPrintPage;
                    printDoc.Print();
                }
                catch (Exception ex)
                {
                    // The invalid-printer exception above is also wrapped here, with the original
                    // as the inner exception.
                    throw new InvalidOperationException("Failed to print to '" + document.Printer + "'. Check printer status.", ex);
                }
            }
        }

        /// <summary>
        /// Renders one label per call, then decides through HasMorePages whether another call
        /// follows.
        /// </summary>
        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            // Cancelling here stops the job before this page is rendered, counted or reported.
            if (Appconfig.IsCancelled)
            {
                e.Cancel = true;
                e.HasMorePages = false;
                return;
            }

            // Calculate current physical row in database
            int actualRowIndex = _documentToPrint.GetActualRowIndexFromBase(_jobStartRecordIndex, _printedPageCount);

            // UpdateDocumentElements
            UpdateDocumentElements(_documentToPrint, _printedPageCount, actualRowIndex);

            // Laid out in points (72 per inch): Mono's print surface draws and measures text in
            // points whatever the page unit, so pixels at the device DPI would misplace characters.
            e.Graphics.PageUnit = GraphicsUnit.Point;
            Graphics g = e.Graphics;

            // 72 matches the 72 points per inch of the Point unit set above.
            float dpiX = 72f;
            float dpiY = 72f;

            // Use Explicit Scaling Ratios
            // 1. Absolute offset starts at the column margin
            float absOffsetX = UnitConverter.MmToPx(_documentToPrint.MarginColumnMm, dpiX); 
            
            // 2. Label Size (Scaled)
            float labelW = UnitConverter.MmToPx(_documentToPrint.WidthInMm, dpiX);
            float labelH = UnitConverter.MmToPx(_documentToPrint.HeightInMm, dpiY);

            // 3. Selective Clipping: ONLY allow content within the physical label boundaries
            RectangleF clipRect = new RectangleF(absOffsetX, 0, labelW, labelH);
            // Clips to one label starting at the column margin; MarginRowMm is not used, so the
            // label starts at the top of the page.
            g.SetClip(clipRect);

            // Print each element
            foreach (var element in _documentToPrint.Elements)
            {
                // Hidden and DoNotPrint elements are skipped; RFIDElements pass but match no draw
                // branch.
                if (!element.Visible || element.DoNotPrint) continue;

                // Saving and restoring the state keeps one element's translate and rotate from
                // adding onto the next element.
                System.Drawing.Drawing2D.GraphicsState state = g.Save();
                
                // Element locations are relative to the column margin.
                float translateX = absOffsetX + UnitConverter.MmToPx(element.LocationInMm.X, dpiX);
                float translateY = UnitConverter.MmToPx(element.LocationInMm.Y, dpiY);
                g.TranslateTransform(translateX, translateY);
                // Rotation in degrees turns the element about its own location.
                g.RotateTransform(element.Rotation);

                // Use the unified ElementRenderer logic
                if (element is TextElement te)
                    ElementRenderer.DrawTextElement(g, te, dpiY);
                else if (element is BarcodeElement be)
                    ElementRenderer.DrawBarcodeElement(g, be, dpiY);
                else if (element is GraphicElement ge)
                    ElementRenderer.DrawGraphicElement(g, ge, dpiY);
                else if (element is ImageElement ie)
                    ElementRenderer.DrawImageElement(g, ie, dpiY);

                g.Restore(state);
            }

            _printedPageCount++;
            ActuallyPrintedCount++;
            // Pages stop when the count reaches Quantity; for example, with Quantity 3, the third
            // call sets this to false.
            e.HasMorePages = _printedPageCount < Quantity;

            // The page index is the count before incrementing, matching the Zebra path's
            // zero-based label number.
            PagePrinted?.Invoke(this, new PagePrintedEventArgs(_printedPageCount - 1, actualRowIndex, null, null , null));
            
            if (e.HasMorePages)
            {
                int nextActualRowIndex = _documentToPrint.GetActualRowIndexFromBase(_jobStartRecordIndex, _printedPageCount);
                // Unlike the Zebra path, the wrap is checked after the current page is printed.
                // Answering No still leaves this page printed and only drops the following pages.
                if (nextActualRowIndex < actualRowIndex)
                {
                    if (PromptFinished)
                    {
                        if (MessageBox.Show(LocalMsgManager.Instance.Get("Msgerror_17"), "Tip",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            IsFinished = true;
                            e.HasMorePages = false;
                        }
                    }
                }
            }
        }
    }
}
