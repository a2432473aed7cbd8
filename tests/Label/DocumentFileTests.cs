/*
 * Saves a label holding a text element and an RFID element to a temporary .lbl file, then reopens
 * it through LabelDocumentForm.OpenDocument. It checks the reopened document against the original,
 * first as whole serialized JSON and then field by field. The finally block removes the file even
 * when an assertion fails.
 */
using System.Drawing;
using System.IO;
using Newtonsoft.Json.Linq;
using RFIDLabel;
using RFIDLabel.Commands;
using Xunit;

namespace Tests.Label
{
    public class DocumentFileTests
    {
        [Fact]
        public void SavedDocumentReopensWithTheSameContent()
        {
            var document = new LabelDocument { Title = "Round trip", WidthInMm = 60, HeightInMm = 30, DefaultUpdateData = false };
            var text = new TextElement { Text = "Lot 42", LocationInMm = new PointF(5, 6), Rotation = 90 };
            text.DataSource.Segments.Add(new DataSourceSegment { Type = DataSourceType.SerialNumber, Value = "007", Step = 2 });
            // The text element goes in through an AddElementCommand and the RFID element directly;
            // both are expected back in that order.
            new UndoRedoManager().ExecuteCommand(new AddElementCommand(document, text));
            document.AddElement(new RFIDElement { HexData = "E2801160" });
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lbl");
            try
            {
                Assert.True(document.SaveToFile(path));
                using (var form = LabelDocumentForm.OpenDocument(path))
                {
                    Assert.NotNull(form);
                    // A document just opened from disk is expected to hold no unsaved changes.
                    Assert.False(form.UndoManager.IsDirty);
                    Assert.True(JToken.DeepEquals(document.Serialize(), form.Document.Serialize()));
                    Assert.False(form.Document.DefaultUpdateData);
                    Assert.Equal(2, form.Document.Elements.Count);
                    var reopened = Assert.IsType<TextElement>(form.Document.Elements[0]);
                    Assert.Equal("Lot 42", reopened.Text);
                    Assert.Equal(DataSourceType.SerialNumber, reopened.DataSource.Segments[0].Type);
                    Assert.Equal("E2801160", Assert.IsType<RFIDElement>(form.Document.Elements[1]).HexData);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
