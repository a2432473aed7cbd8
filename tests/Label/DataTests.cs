/*
 * Tests how text elements on a label get their text from a bound spreadsheet, serial counters,
 * named linked segments and a read RFID tag. The workbook tests write a fresh .xlsx with
 * WriteWorkbook and bind it to a LabelDocumentForm through LoadDatabase. They then move between
 * records or simulate printed labels, check the text an element shows, and delete the file at the
 * end. Records are picked through the IsSelected column that the binding adds, which both the
 * chooser dialog and the record moves read.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RFIDLabel;
using RFIDLabel.Commands;
using RFIDLabel.Forms;
using Xunit;

namespace Tests.Label
{
    public class DataTests
    {
        /// <summary>
        /// A static constructor runs once, before any member of the class is first used, so
        /// English.json is loaded before every test here and before EditingJobTests calls
        /// WriteWorkbook.
        /// </summary>
        static DataTests()
        {
            LocalMsgManager.Instance.LoadLanguage("English.json");
        }

        /// <summary>
        /// Writes a workbook whose sheet "Parts" holds a header row and four records.
        /// </summary>
        internal static string WriteWorkbook()
        {
            // A random name gives each call its own file, so each test works on its own workbook.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            // The first row is the header. Read with a header row, the sheet has four records,
            // A100 to A400, under Code and Name. Read without one, it has five rows, the first
            // holding the words "Code" and "Name".
            string[][] rows = { new[] { "Code", "Name" }, new[] { "A100", "Bolt" }, new[] { "A200", "Nut" }, new[] { "A300", "Washer" }, new[] { "A400", "Screw" } };
            const string ns = "http://schemas.openxmlformats.org/";
            // Every cell is an inline string (t="inlineStr"), so the package needs no
            // shared-string table.
            var sheet = new StringBuilder($"<worksheet xmlns=\"{ns}spreadsheetml/2006/main\"><sheetData>");
            foreach (var row in rows)
                sheet.Append("<row>").Append(string.Concat(row.Select(v => $"<c t=\"inlineStr\"><is><t>{v}</t></is></c>"))).Append("</row>");
            // The archive must be disposed before the path is returned, since ZipArchive writes
            // its central directory on dispose and the file is no readable zip until then.
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                // The workbook names the sheet "Parts" and points it, through relationship r1 in
                // the next entry, at worksheets/sheet1.xml, a target taken relative to the xl
                // folder.
                Add(zip, "xl/workbook.xml", $"<workbook xmlns=\"{ns}spreadsheetml/2006/main\" xmlns:r=\"{ns}officeDocument/2006/relationships\"><sheets><sheet name=\"Parts\" sheetId=\"1\" r:id=\"r1\"/></sheets></workbook>");
                Add(zip, "xl/_rels/workbook.xml.rels", $"<Relationships xmlns=\"{ns}package/2006/relationships\"><Relationship Id=\"r1\" Type=\"{ns}officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                Add(zip, "xl/worksheets/sheet1.xml", sheet.Append("</sheetData></worksheet>").ToString());
            }
            return path;
        }

        private static void Add(ZipArchive zip, string name, string xml)
        {
            // In Create mode only one entry may be open at a time, so the writer is disposed,
            // flushing and closing the entry stream, before the next entry is added.
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                writer.Write(xml);
        }

        /// <summary>
        /// The segments are kept in the given order, and the tests expect the element's text to be
        /// their values joined in that order, e.g. "Bolt" then "/009".
        /// </summary>
        private static TextElement AddText(LabelDocument document, params DataSourceSegment[] segments)
        {
            var text = new TextElement();
            text.DataSource.Segments.AddRange(segments);
            document.AddElement(text);
            return text;
        }

        private static DataSourceSegment Segment(DataSourceType type, string value, int step = 1, string name = "") =>
            new DataSourceSegment { Type = type, Value = value, Step = step, Name = name };

        [Fact]
        public void BoundSheetFillsColumnSegmentsAndUnbindDropsIt()
        {
            string path = WriteWorkbook();
            var document = new LabelDocument();
            var text = AddText(document, Segment(DataSourceType.Database, "Name"), Segment(DataSourceType.SerialNumber, "/009"));
            using (var form = new LabelDocumentForm(document))
            {
                // The binding appends an IsSelected column after the sheet's own columns; record
                // moves and the chooser use it to pick records.
                form.LoadDatabase(path, "Parts", true);
                Assert.Equal(new[] { "Code", "Name", "IsSelected" }, document.DatabaseColumns);
                Assert.Equal("Bolt/009", text.Text);
                // The next record changes the column value to Nut while the serial segment stays
                // at /009, so a record move by itself does not advance serials.
                form.NextRecord();
                Assert.Equal("Nut/009", text.Text);

                // An empty path and sheet unbind the data: the table is dropped and the document
                // keeps no path.
                form.LoadDatabase("", "");
                Assert.Null(form.DatabaseTable);
                Assert.Equal("", document.DatabasePath);
            }
            File.Delete(path);
        }

        [Fact]
        public void SheetWithoutHeaderRowKeepsThatChoiceThroughSaveAndOpen()
        {
            string path = WriteWorkbook(), file = Path.ChangeExtension(path, ".lbl");
            var document = new LabelDocument();
            var text = AddText(document, Segment(DataSourceType.Database, "Column 2"));
            using (var form = new LabelDocumentForm(document))
            {
                // Without a header row the columns are named "Column 1" and "Column 2", and the
                // header row becomes the first of five records, so Column 2 first reads "Name".
                form.LoadDatabase(path, "Parts", false);
                Assert.Equal(new[] { "Column 1", "Column 2", "IsSelected" }, document.DatabaseColumns);
                Assert.Equal(5, form.DatabaseTable.Rows.Count);
                Assert.Equal("Name", text.Text);
                // The form sits on the second record when saved, and the reopened form is expected
                // to keep five rows and show that record's "Bolt".
                form.NextRecord();
                Assert.True(document.SaveToFile(file));
            }
            using (var reopened = LabelDocumentForm.OpenDocument(file))
            {
                reopened.Show();
                Assert.Equal(5, reopened.DatabaseTable.Rows.Count);
                Assert.Equal("Bolt", ((TextElement)reopened.Document.Elements[0]).Text);
            }
            File.Delete(path);
            File.Delete(file);
        }

        [Fact]
        public void RecordMovesSkipUnselectedRowsAndChooserFiltersThem()
        {
            string path = WriteWorkbook();
            var document = new LabelDocument();
            var text = AddText(document, Segment(DataSourceType.Database, "Name"));
            using (var form = new LabelDocumentForm(document))
            {
                form.LoadDatabase(path, "Parts", true);
                using (var dialog = new DataSelectDialog(form))
                {
                    // The dialog is shown before its controls are driven. The filter and then OK
                    // write the matching rows into IsSelected, and the current record moves to the
                    // first of them, Washer.
                    dialog.Show();
                    ((ComboBox)dialog.Controls.Find("cmbFilterField", true)[0]).SelectedItem = "Name";
                    // Rows whose Name contains "w" (any case): Washer and Screw.
                    dialog.Controls.Find("txtFilterContent", true)[0].Text = "w";
                    ((Button)dialog.Controls.Find("btnFilter", true)[0]).PerformClick();
                    ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
                }
                Assert.Equal(new[] { false, false, true, true }, form.DatabaseTable.Rows.Cast<System.Data.DataRow>().Select(r => (bool)r["IsSelected"]));
                Assert.Equal("Washer", text.Text);

                // Trace with rows Bolt, Nut, Washer, Screw flagged F, T, T, T: LastRecord gives
                // Screw and PrevRecord gives Washer. Once Washer is cleared, PrevRecord skips to
                // Nut, and a further PrevRecord stays on Nut because Bolt is not selected.
                // FirstRecord lands on Nut, whose zero-based row index is 1.
                form.DatabaseTable.Rows[1]["IsSelected"] = true;
                form.LastRecord();
                Assert.Equal("Screw", text.Text);
                form.PrevRecord();
                Assert.Equal("Washer", text.Text);
                form.DatabaseTable.Rows[2]["IsSelected"] = false;
                form.PrevRecord();
                Assert.Equal("Nut", text.Text);
                form.PrevRecord();
                Assert.Equal("Nut", text.Text);
                form.FirstRecord();
                Assert.Equal(1, form.CurrentRecordIndex);
            }
            File.Delete(path);
        }

        [Fact]
        public void ChooserRangeBoxKeepsTheTextAsItIsTyped()
        {
            string path = WriteWorkbook();
            var document = new LabelDocument();
            AddText(document, Segment(DataSourceType.Database, "Name"));
            using (var form = new LabelDocumentForm(document))
            {
                form.LoadDatabase(path, "Parts", true);
                using (var dialog = new DataSelectDialog(form))
                {
                    dialog.Show();
                    var range = dialog.Controls.Find("txtSelectionRange", true)[0];
                    // Partial entries such as "1," and "1, " must stay in the box as typed rather
                    // than be rewritten. The final "1, 3" picks the first and third records, rows
                    // 0 and 2.
                    foreach (var typed in new[] { "1", "1,", "1, ", "1, 3" })
                    {
                        range.Text = typed;
                        Assert.Equal(typed, range.Text);
                    }
                    ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
                }
                Assert.Equal(new[] { true, false, true, false }, form.DatabaseTable.Rows.Cast<System.Data.DataRow>().Select(r => (bool)r["IsSelected"]));
            }
            File.Delete(path);
        }

        [Fact]
        public void TextDialogKeepsAColumnThatTheSheetLacks()
        {
            // The document's columns lack "Code". Even so, opening the dialog and letting DoEvents
            // run its queued handlers must leave the segment's column name untouched.
            var document = new LabelDocument { DatabaseColumns = new List<string> { "X", "Y", "IsSelected" } };
            var text = AddText(document, Segment(DataSourceType.Database, "Code"));
            using (var dialog = new TextInputDialog(text))
            {
                dialog.Show();
                Application.DoEvents();
                Assert.Equal("Code", text.DataSource.Segments[0].Value);
            }
        }

        [Fact]
        public void LinkedSegmentsFollowTheEditedOne()
        {
            var document = new LabelDocument();
            var first = AddText(document, Segment(DataSourceType.SerialNumber, "100", name: "Lot"));
            var second = AddText(document, Segment(DataSourceType.Constant, "x-"), Segment(DataSourceType.Constant, "", name: "Lot"));
            // Both elements hold a segment named "Lot". After the first is edited and synced, the
            // second's segment takes its type and value, so "x-" plus "200" gives "x-200".
            var edited = first.DataSource.Segments[0];
            edited.Value = "200";
            document.SyncSharedSegments(edited);
            Assert.Equal(DataSourceType.SerialNumber, second.DataSource.Segments[1].Type);
            Assert.Equal("x-200", second.Text);
        }

        [Fact]
        public void PrintedLabelsMoveSerialsAndRecordOn()
        {
            string path = WriteWorkbook();
            var document = new LabelDocument();
            var text = AddText(document, Segment(DataSourceType.Database, "Code"), Segment(DataSourceType.SerialNumber, "S-0099", 2));
            using (var form = new LabelDocumentForm(document))
            {
                form.LoadDatabase(path, "Parts", true);
                // With row 1 cleared, rows 0, 2 and 3 are selected. SyncState(2) stands for two
                // printed labels: the record moves from row 0 over two selected rows to row 3
                // (A400), and the serial steps twice by 2, from 0099 to 0103, keeping four digits.
                // SyncState(0) moves nothing.
                form.DatabaseTable.Rows[1]["IsSelected"] = false;
                document.SyncState(2);
                Assert.Equal(3, document.CurrentRecordIndex);
                Assert.Equal("S-0103", text.DataSource.Segments[1].Value);
                Assert.Equal("A400S-0103", text.Text);
                document.SyncState(0);
                Assert.Equal(3, document.CurrentRecordIndex);
            }
            File.Delete(path);
        }

        [Fact]
        public void FieldsShowTheReadTagAsUnsignedNumbers()
        {
            var document = new LabelDocument();
            // The tag hex E2003412AABBCCDD is expected as the unsigned decimal
            // 16285073507350203613, which is above the largest signed long. The second format
            // turns the same tag into "06".
            var read = new RFIDElement { ReadTag = true, ReadFormat = RFIDReadFormatent.YSto10 };
            document.AddElement(read);
            var text = AddText(document, Segment(DataSourceType.ReadRFID, ""));
            document.SyncState(1, "E2003412AABBCCDD");
            Assert.Equal("16285073507350203613", text.Text);
            read.ReadFormat = RFIDReadFormatent.FMtoMOD97;
            document.SyncState(1, "E2003412AABBCCDD");
            Assert.Equal("06", text.Text);
        }

        /// <summary>
        /// Only the last run of digits changes: "009" + 1 gives "010", and "L12-0099" gives
        /// "L12-0100" with the 12 untouched. "ABC" has no digits and stays as it is, and 99 − 100
        /// gives "-1" with no padding.
        /// </summary>
        [Theory]
        [InlineData("099", -100, "-1")]
        [InlineData("009", 1, "010")]
        [InlineData("L12-0099", 1, "L12-0100")]
        [InlineData("ABC", 5, "ABC")]
        public void SerialNumbersChangeTheirLastDigitRun(string seed, int increment, string expected)
        {
            Assert.Equal(expected, new LabelDataSource().IncrementString(seed, increment));
        }

        [Fact]
        public void SerialSegmentsCountDownAndInputSegmentsAskTheProvider()
        {
            // A decrementing serial with step 3 is expected to drop A100 by 2 × 3 to A94 under
            // Evaluate(2), shown with no leading zero. The input segment shows its own "?" unless
            // a provider is passed, whose answer "ok" replaces it.
            var source = new LabelDataSource();
            source.Segments.Add(Segment(DataSourceType.SerialNumber, "A100", 3));
            source.Segments[0].IsDecrement = true;
            source.Segments.Add(Segment(DataSourceType.InputEvery, "?"));
            Assert.Equal("A94?", source.Evaluate(2));
            Assert.Equal("A94ok", source.Evaluate(2, id => "ok"));
        }
    }
}
