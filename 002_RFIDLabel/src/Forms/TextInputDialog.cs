/*
 * Builds an edit window for one text element entirely in code. The constructor copies each
 * property into its control, and the OK click handler copies them back, parsing combo names into
 * enum values and turning numbers into floats. While editing, the font and colour are held outside
 * the element, in _font and in the colour button's back colour, and only reach the element on OK.
 * Data segments go through the shared panel, which gets the document, its database columns, the
 * segments and, when an open document window shows the same document, that window's current record
 * for preview. On OK the text is recomputed from the new segments.
 */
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
    /// and RFID dialogs), font and colours, text type, fit mode, alignment, spacing, character
    /// template, outline and the circle of circular text. OK writes the edits into TextElement;
    /// Cancel leaves it as it was given.
    /// </summary>
    public class TextInputDialog : Form
    {
        /// <summary>
        /// The element being edited; OK changes it in place.
        /// </summary>
        public TextElement TextElement { get; }

        private readonly DataSourceSettingsPanel dataSourceSettingsPanel;
        private readonly Button buttonFont;
        private readonly Button buttonColor;
        private readonly CheckBox checkBoxBlackBg;
        private readonly ComboBox comboBoxTextType;
        private readonly ComboBox comboBoxAutoFit;
        private readonly ComboBox comboBoxHorizontalAlign;
        private readonly ComboBox comboBoxVerticalAlign;
        private readonly ComboBox comboBoxLineSpacing;
        private readonly NumericUpDown numericCharSpacing;
        private readonly CheckBox checkBoxAutoSize;
        private readonly CheckBox checkBoxTransparent;
        private readonly CheckBox checkBoxOutline;
        private readonly CheckBox checkBoxTemplate;
        private readonly TextBox textBoxTemplate;
        private readonly NumericUpDown numericRadius;
        private readonly NumericUpDown numericArcAngle;
        private readonly NumericUpDown numericStartAngle;
        private readonly ComboBox comboBoxCircularDirection;
        private readonly ComboBox comboBoxCircularTextDirection;
        /// <summary>
        /// Working copy of the font. It starts from the element's family, size and style and is
        /// replaced by the font dialog's choice.
        /// </summary>
        private Font _font;

        public TextInputDialog(TextElement textElement)
        {
            TextElement = textElement;
            Text = LocalMsgManager.Instance.Get("TextInput_01");
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(640, 660);

            // The data source panel fills the top of the window and stretches with it. Every other
            // control is anchored to the bottom, so it moves down as the window grows.
            dataSourceSettingsPanel = new DataSourceSettingsPanel { Location = new Point(8, 8), Size = new Size(624, 376), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
            Controls.Add(dataSourceSettingsPanel);

            _font = new Font(textElement.FontFamily, textElement.FontSize, textElement.FontStyle);
            buttonFont = new Button { Location = new Point(8, 392), Size = new Size(300, 26), Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
            buttonFont.Click += ButtonFont_Click;
            // The button's BackColor is the only place the chosen colour is stored; OK reads it
            // back from there.
            buttonColor = new Button { Text = LocalMsgManager.Instance.Get("TextInput_02"), Location = new Point(316, 392), Size = new Size(150, 26), Anchor = AnchorStyles.Left | AnchorStyles.Bottom, BackColor = textElement.TextColor, ForeColor = Color.Gray };
            buttonColor.Click += ButtonColor_Click;
            checkBoxBlackBg = NewCheck(LocalMsgManager.Instance.Get("TextInput_03"), new Point(476, 394), textElement.IsBlackBgWhiteText);

            NewLabel("TextInput_04", 8, 426);
            NewLabel("TextInput_05", 170, 426);
            NewLabel("TextInput_06", 332, 426);
            NewLabel("TextInput_07", 494, 426);
            comboBoxTextType = NewCombo(new Point(8, 444), typeof(TextElement.TextType), textElement.TextFormatType);
            comboBoxAutoFit = NewCombo(new Point(170, 444), typeof(TextElement.AutoFitModeType), textElement.AutoFitMode);
            comboBoxHorizontalAlign = NewCombo(new Point(332, 444), typeof(TextElement.HorizontalAlignType), textElement.HorizontalAlign);
            comboBoxVerticalAlign = NewCombo(new Point(494, 444), typeof(TextElement.VerticalAlignType), textElement.VerticalAlign);

            NewLabel("TextInput_08", 8, 478);
            NewLabel("TextInput_09", 170, 478);
            comboBoxLineSpacing = NewCombo(new Point(8, 496), typeof(TextElement.LineSpacingType), textElement.LineSpacing);
            // Character spacing ranges from -10 to 50; NewNumber clamps a stored value that falls
            // outside.
            numericCharSpacing = NewNumber(new Point(170, 496), -10, 50, textElement.CharSpacing);
            checkBoxAutoSize = NewCheck(LocalMsgManager.Instance.Get("TextInput_10"), new Point(332, 480), textElement.AutoSize);
            checkBoxTransparent = NewCheck(LocalMsgManager.Instance.Get("TextInput_11"), new Point(332, 500), textElement.TransparentBg);
            checkBoxOutline = NewCheck(LocalMsgManager.Instance.Get("TextInput_12"), new Point(494, 480), textElement.HasOutline);

            checkBoxTemplate = NewCheck(LocalMsgManager.Instance.Get("TextInput_13"), new Point(8, 532), textElement.UseCharTemplate);
            textBoxTemplate = new TextBox { Text = textElement.CharTemplate ?? "", Location = new Point(170, 530), Size = new Size(300, 23), Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
            Controls.Add(textBoxTemplate);

            NewLabel("TextInput_14", 8, 564, 96);
            NewLabel("TextInput_15", 108, 564, 96);
            NewLabel("TextInput_16", 208, 564, 96);
            NewLabel("TextInput_17", 308, 564);
            NewLabel("TextInput_18", 470, 564);
            // Circle settings: radius 0.1 to 500, arc 1 to 360, start angle -360 to 360.
            numericRadius = NewNumber(new Point(8, 582), 0.1m, 500, textElement.CircularRadius);
            numericArcAngle = NewNumber(new Point(108, 582), 1, 360, textElement.CircularArcAngle);
            numericStartAngle = NewNumber(new Point(208, 582), -360, 360, textElement.CircularStartAngle);
            comboBoxCircularDirection = NewCombo(new Point(308, 582), typeof(TextElement.CircularDirectionType), textElement.CircularDirection);
            comboBoxCircularTextDirection = NewCombo(new Point(470, 582), typeof(TextElement.CircularTextDirectionType), textElement.CircularTextDirection);
            // Changing the text type turns the circle controls on or off.
            comboBoxTextType.SelectedIndexChanged += (s, e) => ShowCircular();

            var buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(476, 624), Size = new Size(75, 28), Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(557, 624), Size = new Size(75, 28), Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            buttonOK.Click += ButtonOK_Click;
            Controls.AddRange(new Control[] { buttonFont, buttonColor, buttonOK, buttonCancel });
            // Enter presses OK and Esc presses Cancel; each button's DialogResult then closes the
            // window.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            // Run once here so the font caption and the circle controls match the starting values.
            ShowFont();
            ShowCircular();

            // A text without segments starts with one fixed segment holding its current text.
            if (textElement.DataSource.Segments.Count == 0 && !string.IsNullOrEmpty(textElement.Text))
                textElement.DataSource.Segments.Add(new DataSourceSegment { Type = DataSourceType.Constant, Value = textElement.Text });
            dataSourceSettingsPanel.SetDocument(textElement.ParentDocument);
            dataSourceSettingsPanel.SetDatabaseColumns(textElement.ParentDocument?.DatabaseColumns);
            dataSourceSettingsPanel.SetDataSource(textElement.DataSource);
            // Looks among the open windows for the document form that shows this element's
            // document. If there is none, or no document, no preview data is given.
            var documentForm = Application.OpenForms.OfType<LabelDocumentForm>().FirstOrDefault(f => f.Document == textElement.ParentDocument);
            if (documentForm != null)
                dataSourceSettingsPanel.SetPreviewData(documentForm.GetCurrentRecordData());
        }

        /// <summary>
        /// Adds a localised caption. The default width fits one of the four columns, which start
        /// 162 px apart.
        /// </summary>
        private void NewLabel(string key, int x, int y, int width = 158)
        {
            Controls.Add(new Label { Text = LocalMsgManager.Instance.Get(key), Location = new Point(x, y), Size = new Size(width, 16), Anchor = AnchorStyles.Left | AnchorStyles.Bottom });
        }

        private CheckBox NewCheck(string text, Point location, bool value)
        {
            var check = new CheckBox { Text = text, Checked = value, Location = location, Size = new Size(156, 20), Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
            Controls.Add(check);
            return check;
        }

        private NumericUpDown NewNumber(Point location, decimal min, decimal max, float value)
        {
            var number = new NumericUpDown { Minimum = min, Maximum = max, DecimalPlaces = 2, Increment = 0.1m, Location = location, Size = new Size(92, 23), Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
            // Clamped first because NumericUpDown throws when Value is outside Minimum and
            // Maximum. For example, a stored character spacing of 80 shows as 50, and OK saves 50.
            number.Value = Math.Min(max, Math.Max(min, (decimal)value));
            Controls.Add(number);
            return number;
        }

        private ComboBox NewCombo(Point location, Type enumType, object selected)
        {
            var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = location, Size = new Size(146, 23), Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
            // The items are the enum's names, so the selection is matched by ToString and read
            // back by Selected through Enum.Parse.
            combo.Items.AddRange(Enum.GetNames(enumType));
            combo.SelectedItem = selected.ToString();
            Controls.Add(combo);
            return combo;
        }

        private static T Selected<T>(ComboBox combo) => (T)Enum.Parse(typeof(T), (string)combo.SelectedItem);

        private void ShowFont()
        {
            buttonFont.Text = $"{_font.Name}, {_font.SizeInPoints:0.#} pt, {_font.Style}";
        }

        private void ShowCircular()
        {
            // Compared by name because the combo holds enum names.
            bool circular = (string)comboBoxTextType.SelectedItem == TextElement.TextType.Circular.ToString();
            foreach (Control c in new Control[] { numericRadius, numericArcAngle, numericStartAngle, comboBoxCircularDirection, comboBoxCircularTextDirection })
                c.Enabled = circular;
        }

        private void ButtonFont_Click(object sender, EventArgs e)
        {
            // The dialog starts from the working font; cancelling it leaves that font unchanged.
            using (var dialog = new FontDialog { Font = _font })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _font = dialog.Font;
                    ShowFont();
                }
            }
        }

        private void ButtonColor_Click(object sender, EventArgs e)
        {
            // The colour dialog starts from the current button colour and writes back only when it
            // closes with OK.
            using (var dialog = new ColorDialog { Color = buttonColor.BackColor })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    buttonColor.BackColor = dialog.Color;
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            var element = TextElement;
            // The panel's data source replaces the element's first, because the sync and the text
            // below both read the new segments.
            element.DataSource = dataSourceSettingsPanel.GetDataSource();
            LabelDocument doc = element.ParentDocument;
            // Named segments are pushed to the other elements that share the name, as the barcode
            // and RFID dialogs do.
            foreach (var seg in element.DataSource.Segments.Where(s => !string.IsNullOrEmpty(s.Name)))
                doc?.SyncSharedSegments(seg);
            // With a document, the text is evaluated against the database row at the document's
            // current record. Without a document, it takes the panel's preview value.
            element.Text = doc != null
                ? element.DataSource.Evaluate(0, null, doc.GetDatabaseProvider(doc.CurrentRecordIndex), doc)
                : dataSourceSettingsPanel.GetPreviewValue();
            element.FontFamily = _font.FontFamily;
            // SizeInPoints gives the size in points, whatever unit the chosen font was made in.
            element.FontSize = _font.SizeInPoints;
            element.FontStyle = _font.Style;
            element.TextColor = buttonColor.BackColor;
            element.IsBlackBgWhiteText = checkBoxBlackBg.Checked;
            element.TextFormatType = Selected<TextElement.TextType>(comboBoxTextType);
            element.AutoFitMode = Selected<TextElement.AutoFitModeType>(comboBoxAutoFit);
            element.HorizontalAlign = Selected<TextElement.HorizontalAlignType>(comboBoxHorizontalAlign);
            element.VerticalAlign = Selected<TextElement.VerticalAlignType>(comboBoxVerticalAlign);
            element.LineSpacing = Selected<TextElement.LineSpacingType>(comboBoxLineSpacing);
            element.CharSpacing = (float)numericCharSpacing.Value;
            element.AutoSize = checkBoxAutoSize.Checked;
            element.TransparentBg = checkBoxTransparent.Checked;
            element.HasOutline = checkBoxOutline.Checked;
            element.UseCharTemplate = checkBoxTemplate.Checked;
            element.CharTemplate = textBoxTemplate.Text;
            // The circle values are written even when the text type is not circular; disabling the
            // controls only stops them from being edited.
            element.CircularRadius = (float)numericRadius.Value;
            element.CircularArcAngle = (float)numericArcAngle.Value;
            element.CircularStartAngle = (float)numericStartAngle.Value;
            element.CircularDirection = Selected<TextElement.CircularDirectionType>(comboBoxCircularDirection);
            element.CircularTextDirection = Selected<TextElement.CircularTextDirectionType>(comboBoxCircularTextDirection);
        }
    }
}
