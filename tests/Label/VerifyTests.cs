/*
 * Tests tag verification by the serial reader against a temp store file named by READER09_STORE.
 * Each test binds an RFID element to an EPC column and opens the verify window on that document.
 * RunReader pumps the window's timers while answering any alarm. The last test calls the reader
 * helper directly to check its return codes and messages.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RFIDLabel;
using RFIDLabel.Forms;
using RFIDLabel.Utils;
using Xunit;

namespace Tests.Label
{
    /// <summary>
    /// Tag verification with the serial reader: the reader's field is the store file that
    /// READER09_STORE names (tests that use the reader share this collection).
    /// </summary>
    [Collection("Reader09")]
    public class VerifyTests : IDisposable
    {
        private readonly string _store = Path.GetTempFileName();

        public VerifyTests()
        {
            Environment.SetEnvironmentVariable("READER09_STORE", _store);
        }

        public void Dispose()
        {
            // Only the file is removed. READER09_STORE stays set until the next instance
            // overwrites it.
            File.Delete(_store);
        }

        private static LabelDocumentForm BoundDocument(params object[] values)
        {
            var doc = new LabelDocument();
            var rfid = new RFIDElement();
            // The EPC is an empty constant followed by the table's EPC column, so each row's EPC
            // value is the whole tag data.
            rfid.DataSource.Segments.Add(new DataSourceSegment { Type = DataSourceType.Constant, Value = "" });
            rfid.DataSource.Segments.Add(new DataSourceSegment { Type = DataSourceType.Database, Value = "EPC" });
            doc.AddElement(rfid);
            var table = new DataTable();
            table.Columns.Add("Name", typeof(object));
            table.Columns.Add("EPC", typeof(object));
            // Each value becomes one row with the name "x". The column type is object, so
            // DBNull.Value can be a row.
            foreach (var v in values) table.Rows.Add("x", v);
            doc.DatabaseTableData = table;
            return new LabelDocumentForm(doc);
        }

        /// <summary>
        /// Shows the window and lets its read timer run until reading stops or time is up; an alarm
        /// that opens is closed and its text returned.
        /// </summary>
        private static string RunReader(DS322VerifyFrm form, int milliseconds)
        {
            string alarm = null;
            using (var closer = new Timer { Interval = 50 })
            {
                // Polls every 50 ms for an alarm window. It keeps the EPC label text and closes
                // the window so reading can go on or stop.
                closer.Tick += (s, e) =>
                {
                    var frm = Application.OpenForms.OfType<ErrorFrm>().FirstOrDefault();
                    if (frm == null) return;
                    alarm = frm.Controls["lbl_EPC"].Text;
                    frm.Close();
                };
                closer.Start();
                form.Show();
                var end = DateTime.Now.AddMilliseconds(milliseconds);
                // Application.DoEvents drives the WinForms timers, since no message loop runs in a
                // test. The loop ends early only when the form clears IsRead.
                while (form.IsRead && DateTime.Now < end)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
            }
            return alarm;
        }

        private static DataGridView Grid(Form form) => (DataGridView)form.Controls["dgvData"];

        [Fact]
        public void ReadTagsMarkTheirRecordsAndAnUnknownTagRaisesTheAlarm()
        {
            File.WriteAllLines(_store, new[] { "0000000B", "E2000009" });
            var form = new DS322VerifyFrm(BoundDocument("0000000A", "0000000B", DBNull.Value, "0000000A", "0000000C"), false, false);
            try
            {
                string alarm = RunReader(form, 5000);

                var grid = Grid(form);
                // The DBNull row is left out and the second 0000000A collapses into the first, so
                // five values give three records. Only the row for 0000000B, which is in the
                // store, turns green.
                Assert.Equal(new[] { "0000000A", "0000000B", "0000000C" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                Assert.Equal(Color.Green, grid.Rows[1].DefaultCellStyle.BackColor);
                Assert.NotEqual(Color.Green, grid.Rows[0].DefaultCellStyle.BackColor);
                Assert.Contains("E2000009", alarm);
                Assert.False(form.IsRead);
                // The tag E2000009 matches no record, so the alarm shows it and reading stops with
                // the job cancelled.
                Assert.True(Appconfig.IsCancelled);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void InAddModePrintedTagsReplaceTheRecordsAndAreMatched()
        {
            File.WriteAllLines(_store, new[] { "E2000007" });
            var form = new DS322VerifyFrm(BoundDocument("0000000A"), true, false);
            try
            {
                // In add mode the printed tag replaces the bound 0000000A record. The call with
                // empty values and false adds no row.
                form.AddPrintData("E2000007", "E2000007", true);
                form.AddPrintData("", "", false);
                RunReader(form, 500);

                var grid = Grid(form);
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal(Color.Green, grid.Rows[0].DefaultCellStyle.BackColor);
                // The only record was matched, and no alarm stopped reading, so IsRead stays true
                // for the full 500 ms.
                Assert.True(form.IsRead);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ReaderReturnCodes()
        {
            var reader = new DLLRFIDWtiteEPCHelper();
            // Not open: an error code becomes a message and no tags.
            Assert.Empty(reader.ReadEPC(0, out string msg));
            Assert.NotEqual("", msg);

            Assert.Equal(0, reader.OpenComPort());
            try
            {
                // No tag (0xFB) is a finished inventory with no message.
                Assert.Empty(reader.ReadEPC(0, out msg));
                Assert.Equal("", msg);
                // 0xFB is the no-tag code, and with an empty store it comes from WriteEPC too.
                Assert.Equal(0xFB, reader.WriteEPC("E2000001", "00000000"));

                File.WriteAllLines(_store, new[] { "e2000001", "E2000002AB" });
                // EPCs come back upper-cased in store order.
                Assert.Equal(new[] { "E2000001", "E2000002AB" }, reader.ReadEPC(0, out msg));
                Assert.Equal("", msg);
                // A tag already reported is not reported again.
                Assert.Empty(reader.ReadEPC(0, out msg));

                Assert.Equal(0, reader.WriteEPC("E2000003", "00000000"));
                // A write with a tag present replaces the store's first line with the new EPC.
                Assert.Equal("E2000003", File.ReadAllLines(_store)[0]);
            }
            finally
            {
                reader.CloseComPort();
            }
        }
    }
}
