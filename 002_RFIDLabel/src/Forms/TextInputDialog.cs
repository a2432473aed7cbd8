using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RFIDLabel.Commands;
using RFIDLabel.Controls;

namespace RFIDLabel.Forms
{
    /// <summary>
    /// Edits a text element: its data segments (through DataSourceSettingsPanel, like the barcode
    /// and RFID dialogs), font, text type, fit mode and alignment. OK writes the edits into
    /// TextElement; Cancel leaves it as it was given.
    /// </summary>
    public class TextInputDialog : Form
    {
        public TextElement TextElement { get; }

        private readonly DataSourceSettingsPanel dataSourceSettingsPanel;
        private readonly Button buttonFont;
        private readonly ComboBox comboBoxTextType;
        private readonly ComboBox comboBoxAutoFit;
        private readonly ComboBox comboBoxHorizontalAlign;
        private readonly ComboBox comboBoxVerticalAlign;
        private Font _font;

        public TextInputDialog(TextElement textElement)
        {
            TextElement = textElement;
            Text = LocalMsgManager.Instance.Get("TextInput_01");
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(640, 520);

            dataSourceSettingsPanel = new DataSourceSettingsPanel { Location = new Point(8, 8), Size = new Size(624, 380), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };

            _font = new Font(textElement.FontFamily, textElement.FontSize, textElement.FontStyle);
            buttonFont = new Button { Location = new Point(8, 398), Size = new Size(300, 26), Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
            buttonFont.Click += ButtonFont_Click;
            comboBoxTextType = NewCombo(new Point(8, 432), Enum.GetNames(typeof(TextElement.TextType)), textElement.TextFormatType.ToString());
            comboBoxAutoFit = NewCombo(new Point(170, 432), Enum.GetNames(typeof(TextElement.AutoFitModeType)), textElement.AutoFitMode.ToString());
            comboBoxHorizontalAlign = NewCombo(new Point(332, 432), Enum.GetNames(typeof(TextElement.HorizontalAlignType)), textElement.HorizontalAlign.ToString());
            comboBoxVerticalAlign = NewCombo(new Point(494, 432), Enum.GetNames(typeof(TextElement.VerticalAlignType)), textElement.VerticalAlign.ToString());

            var buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(476, 482), Size = new Size(75, 28), Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(557, 482), Size = new Size(75, 28), Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            buttonOK.Click += ButtonOK_Click;
            Controls.AddRange(new Control[] { dataSourceSettingsPanel, buttonFont, comboBoxTextType, comboBoxAutoFit, comboBoxHorizontalAlign, comboBoxVerticalAlign, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ShowFont();

            // A text without segments starts with one fixed segment holding its current text.
            if (textElement.DataSource.Segments.Count == 0 && !string.IsNullOrEmpty(textElement.Text))
                textElement.DataSource.Segments.Add(new DataSourceSegment { Type = DataSourceType.Constant, Value = textElement.Text });
            dataSourceSettingsPanel.SetDocument(textElement.ParentDocument);
            dataSourceSettingsPanel.SetDatabaseColumns(textElement.ParentDocument?.DatabaseColumns);
            dataSourceSettingsPanel.SetDataSource(textElement.DataSource);
            var documentForm = Application.OpenForms.OfType<LabelDocumentForm>().FirstOrDefault(f => f.Document == textElement.ParentDocument);
            if (documentForm != null)
                dataSourceSettingsPanel.SetPreviewData(documentForm.GetCurrentRecordData());
        }

        private ComboBox NewCombo(Point location, string[] items, string selected)
        {
            var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = location, Size = new Size(150, 23), Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
            combo.Items.AddRange(items);
            combo.SelectedItem = selected;
            return combo;
        }

        private void ShowFont()
        {
            buttonFont.Text = $"{_font.Name}, {_font.SizeInPoints:0.#} pt, {_font.Style}";
        }

        private void ButtonFont_Click(object sender, EventArgs e)
        {
            using (var dialog = new FontDialog { Font = _font })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _font = dialog.Font;
                    ShowFont();
                }
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            var element = TextElement;
            element.DataSource = dataSourceSettingsPanel.GetDataSource();
            LabelDocument doc = element.ParentDocument;
            // Named segments are pushed to the other elements that share the name, as the barcode
            // and RFID dialogs do.
            foreach (var seg in element.DataSource.Segments.Where(s => !string.IsNullOrEmpty(s.Name)))
                doc?.SyncSharedSegments(seg);
            element.Text = doc != null
                ? element.DataSource.Evaluate(0, null, doc.GetDatabaseProvider(doc.CurrentRecordIndex), doc)
                : dataSourceSettingsPanel.GetPreviewValue();
            element.FontFamily = _font.FontFamily;
            element.FontSize = _font.SizeInPoints;
            element.FontStyle = _font.Style;
            element.TextFormatType = (TextElement.TextType)Enum.Parse(typeof(TextElement.TextType), (string)comboBoxTextType.SelectedItem);
            element.AutoFitMode = (TextElement.AutoFitModeType)Enum.Parse(typeof(TextElement.AutoFitModeType), (string)comboBoxAutoFit.SelectedItem);
            element.HorizontalAlign = (TextElement.HorizontalAlignType)Enum.Parse(typeof(TextElement.HorizontalAlignType), (string)comboBoxHorizontalAlign.SelectedItem);
            element.VerticalAlign = (TextElement.VerticalAlignType)Enum.Parse(typeof(TextElement.VerticalAlignType), (string)comboBoxVerticalAlign.SelectedItem);
        }
    }
}
