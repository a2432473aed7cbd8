// =============================================================================
// 檔案名稱：LabelDocument.cs
// 功能描述：定義標籤排版的整體文件結構 (Document Model)。
//           包含標籤尺寸、DPI 設定、列印機設定、以及標籤元素 (Elements) 的管理。
//           同時也實作了與資料庫 (DataTable) 的綁定、批次列印狀態計算 (ActualRowIndex) 與 JSON 序列化機制。
// =============================================================================
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace RFIDLabel
{
    /// <summary>
    /// 標籤文件類別，負責儲存標籤的所有尺寸、元素與設定。
    /// </summary>
    public class LabelDocument : ILabelDocument
    {
        /// <summary>
        /// Holds one label layout: its size, DPI, printer settings, bound data table and element
        /// list, and raises events when elements are added, removed or re-evaluated. Elements join
        /// through AddElement, which sets their ParentDocument, and leave through RemoveElement.
        /// During batch printing, GetActualRowIndex maps a page offset to a data row and skips rows
        /// whose IsSelected cell is false. SyncState then advances serial numbers and
        /// CurrentRecordIndex after a print and re-evaluates each element's DataSource against the
        /// new row. SyncSharedSegments copies one segment's type and value to same-named segments.
        /// Serialize, Deserialize, SaveToFile and LoadFromFile round-trip the settings and elements
        /// through JSON, without the loaded table or its column list.
        /// </summary>
        public event EventHandler<ElementEventArgs> ElementAdded;
        public event EventHandler<ElementEventArgs> ElementRemoved;
        public event EventHandler<ElementEventArgs> ElementChanged;

        // --- 常數定義 ---
        public const float DefaultDPI = 96f; // 預設螢幕 DPI
        /// <summary>
        /// Used by DpiFactor: at DPI 203 the factor is 203 / 25.4, about 7.99 dots per mm, and at
        /// the default 96 it is about 3.78.
        /// </summary>
        public const float MmPerInch = 25.4f; // 每英吋等於 25.4 公釐

        /// <summary>文件唯一識別碼</summary>
        public string Id { get; set; }
        /// <summary>文件標題</summary>
        public string Title { get; set; }
        /// <summary>標籤寬度 (單位：mm)</summary>
        public float WidthInMm { get; set; }
        /// <summary>標籤高度 (單位：mm)</summary>
        public float HeightInMm { get; set; }
        /// <summary>標籤上所有元素的清單 (Text, Barcode 等)</summary>
        public List<ILabelElement> Elements { get; set; }

        // --- 列印機設定 ---
        /// <summary>DPI (dots per inch)</summary>
        public float DPI { get; set; }
        /// <summary>DPI / 25.4 的換算係數，用於 mm 與 pixel 轉換。</summary>
        public float DpiFactor => DPI / MmPerInch;
        /// <summary>欄間距 (mm)</summary>
        public float MarginColumnMm { get; set; } = 2f;
        /// <summary>行間距 (mm)</summary>
        public float MarginRowMm { get; set; } = 2f;

        /// <summary>印表機名稱</summary>
        public string Printer { get; set; } = string.Empty;
        /// <summary>印表機類型（條碼機/一般印表機）</summary>
        public PrinterType PrinterType { get; set; }

        /// <summary>印表機速度</summary>
        public int PrintSpeed { get; set; } = 4;
        /// <summary>列印濃度</summary>
        public int Darkness { get; set; } = 15;
        /// <summary>每次列印的標籤數量預設值</summary>
        public int DefaultPrintQuantity { get; set; } = 1;
        /// <summary>每個標籤列印的份數預設值</summary>
        public int DefaultPrintCopies { get; set; } = 1;
        /// <summary>是否使用資料庫欄位指定列印份數</summary>
        public bool DefaultCopiesFromField { get; set; } = false;
        /// <summary>指定列印份數的資料庫欄位名稱</summary>
        public string DefaultCopiesFieldName { get; set; } = string.Empty;
        /// <summary>預設是否更新資料</summary>
        public bool DefaultUpdateData { get; set; } = true;

        // --- 資料庫綁定設定 ---
        /// <summary>連線到的資料源路徑</summary>
        public string DatabasePath { get; set; } = string.Empty;
        /// <summary>欲連線的資料表名稱（例如 Excel 的 Sheet Name）</summary>
        public string DatabaseTable { get; set; } = string.Empty;
        /// <summary>記錄讀取資料表時是否第一列包含欄位名稱 (Header Row)</summary>
        public bool HasHeaderRow { get; set; } = true;
        /// <summary>資料庫中可用的欄位清單</summary>
        [JsonIgnore]
        public List<string> DatabaseColumns { get; set; } = new List<string>();
        /// <summary>實際載入的資料表內容 (DataTable)</summary>
        [JsonIgnore]
        public DataTable DatabaseTableData { get; set; }
        /// <summary>目前要印的記錄在資料表中的索引 (主要用於預覽畫面來源)</summary>
        [JsonIgnore]
        public int CurrentRecordIndex { get; set; }

        /// <summary>
        /// Written to JSON as its enum name and read back with Enum.TryParse, so a saved name that
        /// no longer matches a LabelShape member leaves the current value in place.
        /// </summary>
        public LabelShape Shape { get; set; }
        
        /// <summary>
        /// 根據指定的欄位名稱與列數索引，回傳該欄位內容。
        /// 如果資料表為空或欄位不存在，回傳預設測試字串。
        /// </summary>
        public string GetDatabaseValue(string columnName, int rowIndex)
        {
            if (DatabaseTableData == null || DatabaseTableData.Rows.Count == 0)
                return "0123456789"; // 為了讓沒有綁定 Excel 時也能預覽條碼長度

            // Out-of-range indexes wrap instead of failing: with 5 rows, -1 becomes ((-1 % 5) + 5)
            // % 5 = 4, and 7 becomes (2 + 5) % 5 = 2.
            if (rowIndex < 0 || rowIndex >= DatabaseTableData.Rows.Count)
                rowIndex = ((rowIndex % DatabaseTableData.Rows.Count) + DatabaseTableData.Rows.Count) % DatabaseTableData.Rows.Count; // 循環迴圈

            var row = DatabaseTableData.Rows[rowIndex];

            // An empty or null column name falls back to the table's first column.
            if (string.IsNullOrEmpty(columnName) && DatabaseTableData.Columns.Count > 0)
                columnName = DatabaseTableData.Columns[0].ColumnName;

            // A DBNull cell turns into an empty string through DBNull's ToString; the fixed test
            // string below is used only when the column is not found.
            if (!string.IsNullOrEmpty(columnName) && DatabaseTableData.Columns.Contains(columnName))
                return row[columnName]?.ToString() ?? "";

            return "0123456789"; // 找不到欄位時，也給予預設測試字串
        }

        /// <summary>
        /// (核心邏輯) 根據本次列印頁數推算實際要抓哪一列資料。
        /// 這裡會自動依據「記錄選取」(IsSelected 欄位) 來跳過未勾選的列，
        /// 並從現有的印表進度 <see cref="CurrentRecordIndex"/> 往前推 N 頁。
        /// </summary>
        public int GetActualRowIndex(int pageOffset)
        {
            // Row 0 is returned with no data, which GetDatabaseValue treats through its own
            // no-data fallback.
            if (DatabaseTableData == null || DatabaseTableData.Rows.Count == 0)
                return 0;

            // 如果沒有 IsSelected 欄位，退回簡單的數學取餘
            if (!DatabaseTableData.Columns.Contains("IsSelected"))
            {
                // Without an IsSelected column every row counts: with 5 rows, CurrentRecordIndex 3
                // and pageOffset 4, the result is 7 % 5 = 2.
                return (CurrentRecordIndex + pageOffset) % DatabaseTableData.Rows.Count;
            }

            // 支援跳過未選取的列（遍歷：在前兩輪迴圈內找到下一個 IsSelected == true）
            int skips = 0;
            int startBase = CurrentRecordIndex;
            int total = DatabaseTableData.Rows.Count;

            // Scanning two laps of the table lets pageOffset reach past the end and wrap. Rows 0
            // to 4 with only 1 and 3 selected, starting at 2, visit selected rows 3, 1, 3, 1, so
            // pageOffset 0 to 3 resolve and anything larger returns startBase.
            for (int offset = 0; offset < total * 2; offset++)
            {
                int idx = (startBase + offset) % total;
                // Field<bool> needs every IsSelected cell to hold a non-null boolean; a null cell
                // throws here.
                if (DatabaseTableData.Rows[idx].Field<bool>("IsSelected"))
                {
                    // pageOffset counts selected rows, so 0 gives the first selected row at or
                    // after startBase, which may be startBase itself.
                    if (skips == pageOffset)
                        return idx;
                    skips++;
                }
            }

            // 若搜尋失敗則退回基本實作
            return startBase;
        }

        /// <summary>
        /// 根據指定的基準索引與頁面偏移量，計算實際列索引。
        /// 此方法不修改 CurrentRecordIndex。
        /// </summary>
        public int GetActualRowIndexFromBase(int baseIndex, int pageOffset)
        {
            // GetActualRowIndex reads CurrentRecordIndex directly, so the base is swapped in
            // temporarily and the finally block restores it even if the lookup throws.
            int savedIndex = CurrentRecordIndex;
            try
            {
                CurrentRecordIndex = baseIndex;
                return GetActualRowIndex(pageOffset);
            }
            finally
            {
                CurrentRecordIndex = savedIndex;
            }
        }

        /// <summary>
        /// 回傳當前列的資料提供委派 (供產生文字取代功能使用)
        /// </summary>
        public Func<string, string> GetDatabaseProvider(int rowIndex)
        {
            // The lambda captures rowIndex, so every later call reads that same row, wrapped by
            // GetDatabaseValue if out of range.
            return (columnName) => GetDatabaseValue(columnName, rowIndex);
        }

        /// <summary>
        /// (核心邏輯) 當列印引擎成功送出指定數量標籤後呼叫此處。
        /// 會將內部的 SerialNumber 流水號與對應的 CurrentRecordIndex 往前推進批次數量，
        /// 並即時更新預覽的顯示文字。
        /// </summary>
        public void SyncState(int printedQuantity, string rfidData = null)
        {
            // Zero or negative quantities leave serial numbers and the record index untouched.
            if (printedQuantity <= 0) return;

            // 流水號遞進
            foreach (var el in Elements)
            {
                // Only LabelElement instances with a DataSource take part; other ILabelElement
                // types are skipped.
                if (el is LabelElement le && le.DataSource != null)
                {
                    le.DataSource.AdvanceSerialNumbers(printedQuantity);
                    
                    // RFID 回讀寫入覆蓋 Excel 的邏輯
                    if (!string.IsNullOrEmpty(rfidData))
                    {
                        // The read-back RFID value is passed to every data source, not only RFID
                        // elements.
                        le.DataSource.UpdateReadRfidValue(rfidData);
                    }
                }
            }

            // 記錄讀取指標遞進
            // 這裡會自動把剛才列印的筆數推移到目前的 offset 上
            this.CurrentRecordIndex = GetActualRowIndex(printedQuantity);

            // 動態產生當時所抓的資料來源讀取路由
            var dbProvider = GetDatabaseProvider(CurrentRecordIndex);

            // 由於資料 Excel 抓取欄位可能改變結構
            // 立即重新進行一次字串替換
            foreach (var el in Elements)
            {
                // Serial numbers and CurrentRecordIndex are moved before this loop so the new
                // values describe the next unprinted label. With IsSelected present and
                // printedQuantity 3, the index lands on the fourth selected row counting from the
                // old one, the old row counting as first when selected.
                if (el is LabelElement le && le.DataSource != null && le.DataSource.Segments.Count > 0)
                {
                    // The evaluated string goes to Text, Content or Data by concrete type; any
                    // other LabelElement subtype is evaluated but the result is not stored.
                    string finalVal = le.DataSource.Evaluate(0, null, dbProvider, this, rfidData);
                    if (el is TextElement te) te.Text = finalVal;
                    else if (el is BarcodeElement be) be.Content = finalVal;
                    else if (el is RFIDElement re) re.Data = finalVal;
                    // Raised for every element with segments, whether or not its value actually
                    // changed.
                    RaiseElementChanged(le);
                }
            }
        }

        /// <summary>
        /// 初始化標籤文件，設定預設寬度、高度與 DPI。
        /// </summary>
        public LabelDocument()
        {
            // Each new document gets a fresh Guid and starts at 73 by 20 mm.
            Id = Guid.NewGuid().ToString();
            WidthInMm = 73;
            HeightInMm = 20;
            Elements = new List<ILabelElement>();
            // Screen DPI is the default until a caller or a loaded file sets the printer's value.
            DPI = DefaultDPI;
        }

        /// <summary>
        /// 新增一個標籤元素到目前文件中。
        /// </summary>
        public void AddElement(ILabelElement element)
        {
            // No duplicate check is made, so adding the same element twice lists it twice.
            Elements.Add(element);
            element.ParentDocument = this;
            ElementAdded?.Invoke(this, new ElementEventArgs(element));
        }

        /// <summary>
        /// 從文件中移除指定的標籤元素。
        /// </summary>
        public void RemoveElement(ILabelElement element)
        {
            // List.Remove drops only the first occurrence, and the element is detached and the
            // event raised only when something was removed.
            if (Elements.Remove(element))
            {
                element.ParentDocument = null;
                ElementRemoved?.Invoke(this, new ElementEventArgs(element));
            }
        }

        /// <summary>
        /// Internal so that code in this assembly, such as the sync methods here, can announce an
        /// element's re-evaluation.
        /// </summary>
        internal void RaiseElementChanged(ILabelElement element)
        {
            ElementChanged?.Invoke(this, new ElementEventArgs(element));
        }

        /// <summary>
        /// 複製此文件及其所有內容 (深拷貝文件與全部元素)。
        /// </summary>
        public ILabelDocument Clone()
        {
            // DatabaseTableData is assigned by reference, so the copy shares the same DataTable
            // object, while DatabaseColumns is copied into a new list.
            var doc = new LabelDocument
            {
                Id = Guid.NewGuid().ToString(), // 複製出來的文件需產生新 Id
                Title = this.Title,
                WidthInMm = this.WidthInMm,
                HeightInMm = this.HeightInMm,
                DPI = this.DPI,
                Shape = this.Shape,
                MarginColumnMm = this.MarginColumnMm,
                MarginRowMm = this.MarginRowMm,
                Printer = this.Printer,
                PrinterType = this.PrinterType,
                PrintSpeed = this.PrintSpeed,
                Darkness = this.Darkness,
                DefaultPrintQuantity = this.DefaultPrintQuantity,
                DefaultPrintCopies = this.DefaultPrintCopies,
                DefaultCopiesFromField = this.DefaultCopiesFromField,
                DefaultCopiesFieldName = this.DefaultCopiesFieldName,
                DefaultUpdateData = this.DefaultUpdateData,
                DatabasePath = this.DatabasePath,
                DatabaseTable = this.DatabaseTable,
                HasHeaderRow = this.HasHeaderRow,
                DatabaseTableData = this.DatabaseTableData,
                DatabaseColumns = new List<string>(this.DatabaseColumns),
                CurrentRecordIndex = this.CurrentRecordIndex
            };

            // Clone each element
            foreach (var el in this.Elements)
            {
                // Each element is cloned and added through AddElement, which points its
                // ParentDocument at the new document.
                doc.AddElement(el.Clone());
            }

            return doc;
        }

        /// <summary>
        /// 當目前排版中的變數「連動」開啟時，實作全域變數同步！
        /// 這會掃描並強制更新所有元素中，名稱與指定變數相符的資料來源段落參數。
        /// </summary>
        public void SyncSharedSegments(DataSourceSegment source)
        {
            // Unnamed segments are never shared, so nothing is updated for them.
            if (string.IsNullOrEmpty(source.Name)) return;

            foreach (var el in this.Elements)
            {
                if (el is LabelElement le && le.DataSource != null)
                {
                    bool changed = false;
                    foreach (var seg in le.DataSource.Segments)
                    {
                        // 只需要同步「非本身」且群組名稱一致的段落
                        if (seg.Name == source.Name && seg.Id != source.Id)
                        {
                            // Only Type and Value are copied; the Id check skips the source
                            // itself, but same-named segments inside the same element are still
                            // updated.
                            seg.Type = source.Type;
                            seg.Value = source.Value;
                            changed = true;
                        }
                    }

                    if (changed)
                    {
                        // 重新展開文字內容
                        var dbProvider = GetDatabaseProvider(this.CurrentRecordIndex);
                        // Re-evaluated against the current record, with no RFID value.
                        if (le is TextElement te)
                            te.Text = te.DataSource.Evaluate(0, null, dbProvider, this, null);
                        else if (le is BarcodeElement be)
                            be.Content = be.DataSource.Evaluate(0, null, dbProvider, this, null);
                        else if (le is RFIDElement re)
                            re.Data = re.DataSource.Evaluate(0, null, dbProvider, this, null);

                        RaiseElementChanged(le);
                    }
                }
            }
        }

        /// <summary>
        /// 取得目前文件中所有元素用到的「關聯專案名稱」集合。
        /// </summary>
        public List<string> GetAllSharedSegmentNames()
        {
            // The HashSet drops duplicate names used by several elements.
            var names = new HashSet<string>();
            foreach (var el in this.Elements)
            {
                if (el is LabelElement le && le.DataSource != null)
                {
                    foreach (var seg in le.DataSource.Segments)
                    {
                        if (!string.IsNullOrEmpty(seg.Name))
                            names.Add(seg.Name);
                    }
                }
            }
            // Sorted with the default string comparer before being returned as a list.
            return names.OrderBy(n => n).ToList();
        }

        /// <summary>
        /// 將文件物件序列化為 JSON 格式。
        /// </summary>
        public JObject Serialize()
        {
            var jsonObj = new JObject();

            jsonObj["Id"] = Id;
            jsonObj["Title"] = Title;
            jsonObj["WidthInMm"] = WidthInMm;
            jsonObj["HeightInMm"] = HeightInMm;
            jsonObj["DPI"] = DPI;
            // Enums are stored as names to match the Enum.TryParse calls in Deserialize.
            jsonObj["Shape"] = Shape.ToString();
            jsonObj["MarginColumnMm"] = MarginColumnMm;
            jsonObj["MarginRowMm"] = MarginRowMm;

            jsonObj["Printer"] = Printer;
            jsonObj["PrinterType"] = PrinterType.ToString();

            jsonObj["PrintSpeed"] = PrintSpeed;
            jsonObj["Darkness"] = Darkness;
            jsonObj["DefaultPrintQuantity"] = DefaultPrintQuantity;
            jsonObj["DefaultPrintCopies"] = DefaultPrintCopies;
            jsonObj["DefaultCopiesFromField"] = DefaultCopiesFromField;
            jsonObj["DefaultCopiesFieldName"] = DefaultCopiesFieldName;
            jsonObj["DefaultUpdateData"] = DefaultUpdateData;

            jsonObj["DatabasePath"] = DatabasePath;
            jsonObj["DatabaseTable"] = DatabaseTable;
            jsonObj["HasHeaderRow"] = HasHeaderRow;
            // The record index is saved so a reopened file resumes at the same row; the table
            // itself is not written.
            jsonObj["CurrentRecordIndex"] = CurrentRecordIndex;

            var elementsArray = new JArray();
            foreach (var element in Elements)
            {
                // Each element writes its own object; Deserialize depends on that object carrying
                // a "Type" key.
                elementsArray.Add(element.Serialize());
            }
            jsonObj["Elements"] = elementsArray;

            return jsonObj;
        }

        /// <summary>
        /// 從 JSON 物件還原文件狀態。
        /// </summary>
        public bool Deserialize(JObject obj)
        {
            // A null object is the only case that returns false; skipped elements still give true.
            if (obj == null) return false;

            // Each setting keeps its current value when its key is missing, so a partial object
            // overwrites only the keys it holds.
            Id = obj["Id"]?.Value<string>() ?? Id;
            Title = obj["Title"]?.Value<string>() ?? Title;
            WidthInMm = obj["WidthInMm"]?.Value<float>() ?? WidthInMm;
            HeightInMm = obj["HeightInMm"]?.Value<float>() ?? HeightInMm;
            DPI = obj["DPI"]?.Value<float>() ?? DPI;
            // A missing or unrecognised enum name keeps the current Shape.
            Shape = Enum.TryParse<LabelShape>(obj["Shape"]?.Value<string>(), out var s) ? s : Shape;

            MarginColumnMm = obj["MarginColumnMm"]?.Value<float>() ?? MarginColumnMm;
            MarginRowMm = obj["MarginRowMm"]?.Value<float>() ?? MarginRowMm;

            Printer = obj["Printer"]?.Value<string>() ?? Printer;
            PrinterType = Enum.TryParse<PrinterType>(obj["PrinterType"]?.Value<string>(), out PrinterType pt) ? pt : PrinterType;


            PrintSpeed = obj["PrintSpeed"]?.Value<int>() ?? PrintSpeed;
            Darkness = obj["Darkness"]?.Value<int>() ?? Darkness;
            DefaultPrintQuantity = obj["DefaultPrintQuantity"]?.Value<int>() ?? DefaultPrintQuantity;
            DefaultPrintCopies = obj["DefaultPrintCopies"]?.Value<int>() ?? DefaultPrintCopies;
            DefaultCopiesFromField = obj["DefaultCopiesFromField"]?.Value<bool>() ?? DefaultCopiesFromField;
            DefaultCopiesFieldName = obj["DefaultCopiesFieldName"]?.Value<string>() ?? DefaultCopiesFieldName;
            DefaultUpdateData = obj["DefaultUpdateData"]?.Value<bool>() ?? DefaultUpdateData;

            DatabasePath = obj["DatabasePath"]?.Value<string>() ?? DatabasePath;
            DatabaseTable = obj["DatabaseTable"]?.Value<string>() ?? DatabaseTable;
            HasHeaderRow = obj["HasHeaderRow"]?.Value<bool>() ?? HasHeaderRow;
            CurrentRecordIndex = obj["CurrentRecordIndex"]?.Value<int>() ?? CurrentRecordIndex;

            // Existing elements are cleared only when an Elements array is present; without it the
            // current list stays.
            if (obj["Elements"] is JArray elementsArray)
            {
                Elements.Clear();
                foreach (var elToken in elementsArray)
                {
                    string type = elToken["Type"]?.Value<string>();
                    // Entries with no type name are skipped.
                    if (string.IsNullOrEmpty(type)) continue;

                    ILabelElement element = null;
                    // Unknown type names leave element null, so those entries are dropped.
                    switch (type)
                    {
                        case "TextElement":
                            element = new TextElement();
                            break;
                        case "BarcodeElement":
                            element = new BarcodeElement();
                            break;
                        case "RFIDElement":
                            element = new RFIDElement();
                            break;
                        case "GraphicElement":
                            element = new GraphicElement();
                            break;
                        case "ImageElement":
                            element = new ImageElement();
                            break;
                    }

                    // An element whose values fail to load is left out.
                    if (element != null && element.Deserialize(elToken as JObject))
                    {
                        // Loaded elements are added directly, so ElementAdded is not raised for
                        // them.
                        element.ParentDocument = this;
                        Elements.Add(element);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 將文件內容序列化為 JSON 字串並寫入到指定路徑的 .lbl 檔案中。
        /// </summary>
        public bool SaveToFile(string path)
        {
            // Any exception from serializing or writing yields false instead of propagating.
            try
            {
                var jsonModel = Serialize();
                string jsonStr = jsonModel.ToString();
                // An existing file at the path is overwritten.
                File.WriteAllText(path, jsonStr);
                return true;
            }
            catch
            {
                // 捕捉序列化或檔案寫入錯誤
                return false;
            }
        }

        /// <summary>
        /// 從指定的路徑 (.lbl JSON 檔) 讀取資訊並實例化成為 <see cref="LabelDocument"/>。
        /// </summary>
        public static LabelDocument LoadFromFile(string path)
        {
            try
            {
                // A missing file, a read error, or JSON whose root is not an object all end in the
                // catch and return null.
                string jsonStr = File.ReadAllText(path);
                var jsonModel = JObject.Parse(jsonStr);

                // The new document starts from constructor defaults, so keys absent from the file
                // keep those values; Deserialize's result is not checked.
                var doc = new LabelDocument();
                doc.Deserialize(jsonModel);
                return doc;
            }
            catch
            {
                // 反序列化或檔案找不到時回傳 null
                return null;
            }
        }
    }
}
