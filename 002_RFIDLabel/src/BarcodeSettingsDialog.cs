/*
 * Modal WinForms dialog that edits one BarcodeElement in place. The constructor builds the
 * controls, fills the choice lists and then copies the element's values into them.
 * UpdateControlsState shows or hides the symbology-specific options and rebuilds the error-level,
 * segment/column and row lists whenever the symbology or text position changes, so UpdateUI relies
 * on it having run before it selects items in those lists. On OK, btnOK_Click writes the data
 * source and evaluated content back and checks that content against the chosen symbology, first by
 * format rules and then by a trial encode with ZintNet or ZXing. Only after that does it copy the
 * remaining settings, and any failure keeps the dialog open.
 */
using RFIDLabel.Commands;
using RFIDLabel.Controls;
using System;
using System.Windows.Forms;
using System.Drawing;
using ZintNet;
using System.Drawing.Drawing2D;
using System.Linq;
using RFIDLabel.Utils;

namespace RFIDLabel
{
    /// <summary>
    /// Edits the BarcodeElement passed to the constructor directly, with no working copy, so
    /// changes made before a failed validation or a later Cancel stay on the element.
    /// </summary>
    public class BarcodeSettingsDialog : Form
    {
        /// <summary>
        /// Container that Dispose releases when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private TabControl tabControl;
        private TabPage tabPageData;
        private TabPage tabPageBarcode;
        private TabPage tabPageFont;
        private DataSourceSettingsPanel dataSourceSettingsPanel;
        private GroupBox groupBoxSettings;
        private Label labelSymbology;
        private ComboBox comboBoxSymbology;
        private Label labelErrorLevel;
        private ComboBox comboBoxErrorLevel;
        private Label labelTextPosition;
        private ComboBox comboBoxTextPosition;
        private Label labelMargin;
        private NumericUpDown numericUpDownMargin;
        private GroupBox groupBoxLayout;
        private Label labelWidth;
        private NumericUpDown numericUpDownWidth;
        private Label labelWidthUnit;
        private Label labelHeight;
        private NumericUpDown numericUpDownHeight;
        private Label labelHeightUnit;
        private Label labelFontName;
        private ComboBox comboBoxFontName;
        private Label labelFontStyle;
        private ComboBox comboBoxFontStyle;
        private Label labelFontSize;
        private ComboBox comboBoxFontSize;
        private Label labelTextColor;
        private Button buttonTextColor;
        private CheckBox checkBoxBlackBgWhiteText;
        private Label labelX;
        private NumericUpDown numericUpDownX;
        private Label labelXUnit;
        private Label labelY;
        private NumericUpDown numericUpDownY;
        private Label labelYUnit;
        private Label labelRotation;
        private ComboBox comboBoxRotation;
        private GroupBox groupBoxReadability;
        private CheckBox checkBoxUseCharacterTemplate;
        private TextBox textBoxCharacterTemplate;
        private Button buttonCharacterTemplateHelp;
        private Label labelSegmentsPerRow;
        private ComboBox comboBoxSegmentsPerRow;
        private Label labelMaxRows;
        private ComboBox comboBoxMaxRows;
        private Label labelEncoding;
        private ComboBox comboBoxEncoding;
        private Label labelAlignment;
        private ComboBox comboBoxAlignment;
        private Label labelOffset;
        private NumericUpDown numericUpDownOffset;
        private Label labelOffsetUnit;
        private Label labelGuardBar;  // 底線保護長度
        private NumericUpDown numericUpDownGuardBar;
        private Label labelGuardBarUnit;

        // Public property to access the edited element.
        public BarcodeElement BarcodeElement { get; }

        // Shared ColorDialog instance.
        private ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();

        public BarcodeSettingsDialog(BarcodeElement element)
        {
            // Sets the UI culture before InitializeComponent so that ApplyResources and
            // LocalMsgManager pick up resources for the configured language. It changes the
            // culture of the whole calling thread, not just this dialog, and the CultureInfo
            // constructor throws if Appconfig.LocalLanguage is not a valid culture name.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Appconfig.LocalLanguage);


            // The element must be assigned before the control setup below, because UpdateUI reads
            // it, and so do the event handlers that selections fire.
            BarcodeElement = element;
            // InitializeComponent creates the controls and wires the SelectedIndexChanged
            // handlers. It must run before InitializeControls fills the lists, and UpdateUI must
            // run last so that its selections land in populated lists.
            InitializeComponent();
            InitializeControls();
            UpdateUI();
        }

        /// <summary>
        /// Replaces the designer's item lists with the ones UpdateUI and btnOK_Click index into.
        /// Several of those indexes are positional, so the order of the Add calls is part of the
        /// contract.
        /// </summary>
        private void InitializeControls()
        {
            // Initialize symbology options with ZPL/ZintNet mapping display
            comboBoxSymbology.Items.Clear();
            // Each item pairs an enum value with its display text, and UpdateUI falls back to
            // index 0 (Code 128 Auto) when the element's symbology is missing from this list.
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Code128Auto, DisplayName = "Code 128 Auto" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Code128A, DisplayName = "Code 128 A" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Code128B, DisplayName = "Code 128 B" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Code128C, DisplayName = "Code 128 C" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.EAN13, DisplayName = "EAN-13" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.QRCode, DisplayName = "QR Code(2D)" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.QRCodeDots, DisplayName = "QR Code(2D)(dots)" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.PDF417, DisplayName = "PDF 417(2D)" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Code39, DisplayName = "Code 39" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Code39Extended, DisplayName = "Code 39 Extended" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Code93, DisplayName = "Code 93" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.UPCA, DisplayName = "UPC-A" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.UPCE, DisplayName = "UPC-E" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.UPC2DigitExt, DisplayName = "UPC 2 Digit Ext." });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.UPC5DigitExt, DisplayName = "UPC 5 Digit Ext." });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.EAN8, DisplayName = "EAN-8" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.EAN128Auto, DisplayName = "EAN 128 Auto" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.EAN128A, DisplayName = "EAN 128 A" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.EAN128B, DisplayName = "EAN 128 B" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.EAN128C, DisplayName = "EAN 128 C" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.ITF14, DisplayName = "ITF-14" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.DataMatrix, DisplayName = "Data Matrix(2D)" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.GS1_128, DisplayName = "GS1-128" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.GS1_DataMatrix, DisplayName = "GS1 Data Matrix(2D)" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.GS1_QRCode, DisplayName = "GS1 QR Code(2D)" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.GS1DataBarExpandedStacked, DisplayName = "GS1 DataBar Expanded Stacked" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Interleaved2of5, DisplayName = "Interleaved 2 of 5" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Industrial2of5, DisplayName = "Industrial 2 of 5" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Standard2of5, DisplayName = "Standard 2 of 5" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Code11, DisplayName = "Code 11" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Codabar, DisplayName = "Codabar" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.PostNet, DisplayName = "PostNet" });
            comboBoxSymbology.Items.Add(new BarcodeSymbologyItem { Symbology = BarcodeSymbology.Aztec, DisplayName = "Aztec Code(2D)" });

            // Initialize text position options (ZPL ^B8 Text Position)
            comboBoxTextPosition.Items.Clear();
            // The three entries must stay in this order: UpdateUI and btnOK_Click map index 0, 1
            // and 2 to None, Above and Below, and UpdateControlsState disables the font tab when
            // index 0 is selected.
            comboBoxTextPosition.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_01"));
            comboBoxTextPosition.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_02"));
            comboBoxTextPosition.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_03"));

            // Initialize DataBar Stacked options
            comboBoxSegmentsPerRow.Items.Clear();
            // Index 0 is the entry that btnOK_Click stores as 0. The loop adds 2, 4, … 22, giving
            // 12 items, which is the DataBar layout that UpdateControlsState checks for by count.
            comboBoxSegmentsPerRow.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_04"));
            for (int i = 2; i <= 22; i += 2)
            {
                comboBoxSegmentsPerRow.Items.Add(i.ToString());
            }

            comboBoxMaxRows.Items.Clear();
            // Same leading entry (stored as 0), followed by 1 to 11, for 12 items in all.
            comboBoxMaxRows.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_04"));
            for (int i = 1; i <= 11; i++)
            {
                comboBoxMaxRows.Items.Add(i.ToString());
            }

            // Initialize font options
            comboBoxFontName.Items.AddRange(FontFamily.Families.Select(f => f.Name).ToArray());

            // Initialize rotation options
            comboBoxRotation.Items.Clear();
            // Index 0 to 3 is mapped to 0, 90, 180 and 270 degrees in both UpdateUI and
            // btnOK_Click.
            comboBoxRotation.Items.Add("0°");
            comboBoxRotation.Items.Add("90°");
            comboBoxRotation.Items.Add("180°");
            comboBoxRotation.Items.Add("270°");

            comboBoxAlignment.Items.Clear();
            // Four alignment entries whose index is cast straight to and from
            // BarcodeTextAlignment. This Clear/Add replaces the four resource strings the designer
            // added.
            comboBoxAlignment.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_05"));
            comboBoxAlignment.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_06"));
            comboBoxAlignment.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_07"));
            comboBoxAlignment.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_08"));

            // Only a default: UpdateUI overwrites it from the element's TextAlignment.
            comboBoxAlignment.SelectedIndex = 2;

            // These bounds must be set before UpdateUI assigns Value. NumericUpDown throws
            // ArgumentOutOfRangeException for a value outside Minimum/Maximum, so an offset below
            // 0 would fail under the default range.
            numericUpDownOffset.Minimum = -500;
            numericUpDownOffset.Maximum = 500;
        }

        /// <summary>
        /// Copies every element setting into the controls. Assigning SelectedItem/SelectedIndex
        /// fires the wired handlers, so UpdateControlsState and the DataBar content check in
        /// comboBoxSymbology_SelectedIndexChanged can run during this load.
        /// </summary>
        private void UpdateUI()
        {
            // An element that has Content but no segments gets that text wrapped as a single
            // constant segment. This mutates the element's own DataSource even if the dialog is
            // later cancelled.
            if (BarcodeElement.DataSource.Segments.Count == 0 && !string.IsNullOrEmpty(BarcodeElement.Content))
            {
                BarcodeElement.DataSource.Segments.Add(new DataSourceSegment
                {
                    Type = DataSourceType.Constant,
                    Value = BarcodeElement.Content
                });
            }

            // 設定DataSourceSettingPanel
            dataSourceSettingsPanel.SetDocument(BarcodeElement.ParentDocument);
            // The null-conditional lets an element without a parent document pass null columns to
            // the panel.
            dataSourceSettingsPanel.SetDatabaseColumns(BarcodeElement.ParentDocument?.DatabaseColumns);
            // The panel receives the element's own LabelDataSource object here, and btnOK_Click
            // later reads it back through GetDataSource.
            dataSourceSettingsPanel.SetDataSource(BarcodeElement.DataSource);

            // Looks among the open LabelDocumentForm windows for the one showing this element's
            // document, so the panel can preview with that form's current record. With no such
            // form, no preview data is set.
            var documentForm = Application.OpenForms.OfType<LabelDocumentForm>().FirstOrDefault(f => f.Document == BarcodeElement.ParentDocument);
            if (documentForm != null)
            {
                dataSourceSettingsPanel.SetPreviewData(documentForm.GetCurrentRecordData());
            }

            // 設定條碼類型
            foreach (var item in comboBoxSymbology.Items)
            {
                // Selecting the matching item fires comboBoxSymbology_SelectedIndexChanged. For
                // GS1 DataBar Expanded Stacked, that handler may replace the data source just set
                // on the panel.
                if (item is BarcodeSymbologyItem symItem && symItem.Symbology == BarcodeElement.Symbology)
                {
                    comboBoxSymbology.SelectedItem = item;
                    break;
                }
            }
            // When the element's symbology is not in the list, the UI shows Code 128 Auto, but the
            // branches below still test the element's own Symbology.
            if (comboBoxSymbology.SelectedIndex == -1)
            {
                comboBoxSymbology.SelectedIndex = 0;
            }
            
            // Must come before the error-level selection below. It loads the 0–8 list for PDF417
            // or the L/M/Q/H list for QR, and it sets the segment/row lists that the
            // FindStringExact calls search.
            UpdateControlsState();

            // 設定條碼格式(不同條碼有不同的規則)
            var ecl = BarcodeElement.ErrorCorrectionLevel;
            if (BarcodeElement.Symbology == BarcodeSymbology.PDF417)
            {
                // For PDF417 the stored level text is the index itself, so "5" selects item 5,
                // while text such as "Q" or "9" falls back to level 2.
                if (int.TryParse(ecl, out int level) && level >= 0 && level <= 8)
                {
                     comboBoxErrorLevel.SelectedIndex = level;
                }
                else
                {
                    comboBoxErrorLevel.SelectedIndex = 2; 
                }

                // Load DataBar params for PDF417
                if (BarcodeElement.SegmentsPerRow == 0) comboBoxSegmentsPerRow.SelectedIndex = 0;
                else
                {
                    // Looks up the stored number as exact item text. With the PDF417 list (1–30),
                    // a stored 31 is not found and the combo shows the automatic entry at index 0.
                    string val = BarcodeElement.SegmentsPerRow.ToString();
                    int idx = comboBoxSegmentsPerRow.FindStringExact(val);
                    if (idx != -1) comboBoxSegmentsPerRow.SelectedIndex = idx;
                    else comboBoxSegmentsPerRow.SelectedIndex = 0;
                }

                // The PDF417 row list starts at 3, so a stored 1 or 2 is not found and falls back
                // to index 0.
                if (BarcodeElement.MaxRows == 0) comboBoxMaxRows.SelectedIndex = 0;
                else
                {
                    string val = BarcodeElement.MaxRows.ToString();
                    int idx = comboBoxMaxRows.FindStringExact(val);
                    if (idx != -1) comboBoxMaxRows.SelectedIndex = idx;
                    else comboBoxMaxRows.SelectedIndex = 0;
                }
            }
            else if (BarcodeElement.Symbology == BarcodeSymbology.GS1DataBarExpandedStacked)
            {
                // Don't touch ErrorCorrectionLevel for GS1DataBar stacked
                
                // Load DataBar params
                if (BarcodeElement.SegmentsPerRow == 0) comboBoxSegmentsPerRow.SelectedIndex = 0;
                else
                {
                    // Same lookup against the DataBar list of even numbers 2–22. For example, a
                    // stored 7 has no item and falls back to index 0.
                    string val = BarcodeElement.SegmentsPerRow.ToString();
                    int idx = comboBoxSegmentsPerRow.FindStringExact(val);
                    if (idx != -1) comboBoxSegmentsPerRow.SelectedIndex = idx;
                    else comboBoxSegmentsPerRow.SelectedIndex = 0;
                }

                // DataBar rows are 1–11, so a stored 12 falls back to index 0.
                if (BarcodeElement.MaxRows == 0) comboBoxMaxRows.SelectedIndex = 0;
                else
                {
                    string val = BarcodeElement.MaxRows.ToString();
                    int idx = comboBoxMaxRows.FindStringExact(val);
                    if (idx != -1) comboBoxMaxRows.SelectedIndex = idx;
                    else comboBoxMaxRows.SelectedIndex = 0;
                }
            }
            else
            {
                // The prefix match lets a one-letter stored level find its labelled item; for
                // example "H" matches "H (30%)" at index 3. If nothing matches, index 1 is used.
                for (int i = 0; i < comboBoxErrorLevel.Items.Count; i++)
                {
                    if (comboBoxErrorLevel.Items[i].ToString().StartsWith(ecl))
                    {
                        comboBoxErrorLevel.SelectedIndex = i;
                        break;
                    }
                }

                // This also covers symbologies whose error-level combo is hidden, so the combo
                // always leaves this method with a selection.
                if (comboBoxErrorLevel.SelectedIndex == -1)
                {
                    comboBoxErrorLevel.SelectedIndex = 1;
                }
            }

            // Position
            switch (BarcodeElement.TextPosition)
            {
                // Any TextPosition value other than these three leaves the combo's selection as it
                // was.
                case BarcodeTextPosition.None:
                    comboBoxTextPosition.SelectedIndex = 0;
                    break;
                case BarcodeTextPosition.Above:
                    comboBoxTextPosition.SelectedIndex = 1;
                    break;
                case BarcodeTextPosition.Below:
                    comboBoxTextPosition.SelectedIndex = 2;
                    break;
            }

            // Alignment
            comboBoxAlignment.SelectedIndex = (int)BarcodeElement.TextAlignment;
            // Offset
            numericUpDownOffset.Value = (decimal)BarcodeElement.TextOffsetMm;
            // Guard Bar
            numericUpDownGuardBar.Value = (decimal)BarcodeElement.GuardBarOffsetMm;
            // Every Value assignment here throws ArgumentOutOfRangeException if the element's
            // number lies outside the control's Minimum/Maximum. In the designer, X and Y allow
            // −1000 to 1000 and width and height allow 0 to 1000.
            numericUpDownMargin.Value = BarcodeElement.Margin;

            // Set Dimensions
            numericUpDownWidth.Value = (decimal)BarcodeElement.SizeInMm.Width;
            // The height box shows BarcodeHeightMm, while the width box shows the overall SizeInMm
            // width.
            numericUpDownHeight.Value = (decimal)BarcodeElement.BarcodeHeightMm;
            // Set Location
            numericUpDownX.Value = (decimal)BarcodeElement.LocationInMm.X;
            numericUpDownY.Value = (decimal)BarcodeElement.LocationInMm.Y;
            // Set Rotation
            int currentRotation = BarcodeElement.Rotation;
            // Rotations other than 90, 180 and 270 (for example 45) are shown as 0°, and
            // btnOK_Click then saves them as 0.
            switch (currentRotation)
            {
                case 90: comboBoxRotation.SelectedIndex = 1; break;
                case 180: comboBoxRotation.SelectedIndex = 2; break;
                case 270: comboBoxRotation.SelectedIndex = 3; break;
                default: comboBoxRotation.SelectedIndex = 0; break;
            }

            // Set Font
            comboBoxFontName.SelectedItem = BarcodeElement.FontFamily.Name;
            // A font family that is not installed is not in the list, so the selection falls back
            // to the first name starting with "Arial". FindString returns −1 when there is none,
            // which leaves nothing selected.
            if (comboBoxFontName.SelectedIndex == -1)
            {
                comboBoxFontName.SelectedIndex = comboBoxFontName.FindString("Arial");
            }
            // The font size combo is editable, so the value is shown as free text and parsed back
            // in btnOK_Click.
            comboBoxFontSize.Text = BarcodeElement.FontSize.ToString();

            // Font Style
            if ((BarcodeElement.FontStyle & FontStyle.Bold) == FontStyle.Bold && (BarcodeElement.FontStyle & FontStyle.Italic) == FontStyle.Italic)
            {
                // Bold and Italic together are tested first; otherwise the single-flag branches
                // below would catch them and show only one style. Underline and Strikeout are not
                // represented.
                comboBoxFontStyle.SelectedIndex = 3; // Bold Italic
            }
            else if ((BarcodeElement.FontStyle & FontStyle.Italic) == FontStyle.Italic)
            {
                comboBoxFontStyle.SelectedIndex = 2; // Italic
            }
            else if ((BarcodeElement.FontStyle & FontStyle.Bold) == FontStyle.Bold)
            {
                comboBoxFontStyle.SelectedIndex = 1; // Bold
            }
            else
            {
                comboBoxFontStyle.SelectedIndex = 0; // Regular
            }

            // Set Color
            buttonTextColor.BackColor = BarcodeElement.TextColor;
            // The button's BackColor acts as the colour store; buttonTextColor_Click and
            // btnOK_Click both read it.
            checkBoxBlackBgWhiteText.Checked = BarcodeElement.IsBlackBgWhiteText;

            // Encoding
            comboBoxEncoding.SelectedItem = BarcodeElement.CharacterEncoding;
            // An encoding name not among the designer's items selects nothing, so index 0 is used
            // instead.
            if (comboBoxEncoding.SelectedIndex == -1)
            {
                comboBoxEncoding.SelectedIndex = 0;
            }

            checkBoxUseCharacterTemplate.Checked = BarcodeElement.UseCharacterTemplate;
            textBoxCharacterTemplate.Text = BarcodeElement.CharacterTemplate;
        }

        /// <summary>
        /// Computes the text that btnOK_Click validates. With a parent document, it evaluates the
        /// panel's data source using the document's database provider for the current record,
        /// passing 0 and null as the first two arguments. Without one, it takes the panel's preview
        /// value, turning null into "".
        /// </summary>
        private void UpdateElementContent()
        {
            LabelDocument doc = BarcodeElement.ParentDocument;
            Func<string, string> dbProvider;
            if (doc != null)
            {
                // The provider is bound to the record index at the time OK is pressed, so the
                // content reflects that record.
                dbProvider = doc.GetDatabaseProvider(doc.CurrentRecordIndex);
                BarcodeElement.Content = dataSourceSettingsPanel.GetDataSource().Evaluate(0, null, dbProvider, doc);
            }
            else
            {
                // Fallback
                string previewVal = dataSourceSettingsPanel.GetPreviewValue();
                BarcodeElement.Content = string.IsNullOrEmpty(previewVal) ? "" : previewVal;
            }
        }



        /// <summary>
        /// Sets which options are visible for the selected symbology and swaps item lists only when
        /// the current list does not already have the expected shape, so an existing selection
        /// survives repeated calls. Clearing a list resets its SelectedIndex to −1, which the
        /// checks at the end of each branch turn into index 0.
        /// </summary>
        private void UpdateControlsState()
        {
            if (comboBoxSymbology.SelectedItem is BarcodeSymbologyItem item)
            {
                var sym = item.Symbology;
                bool isQR = (sym == BarcodeSymbology.QRCode || sym == BarcodeSymbology.QRCodeDots || sym == BarcodeSymbology.GS1_QRCode);
                bool isPDF417 = (sym == BarcodeSymbology.PDF417);
                bool isDataBar = (sym == BarcodeSymbology.GS1DataBarExpandedStacked);
                bool isDataMatrix = (sym == BarcodeSymbology.DataMatrix || sym == BarcodeSymbology.GS1_DataMatrix);

                bool isAztec = (sym == BarcodeSymbology.Aztec);
                // The error level is shown only for the QR family and PDF417. Data Matrix, Aztec
                // and the linear codes keep whatever list is loaded, but btnOK_Click never saves
                // it.
                labelErrorLevel.Visible = isQR || isPDF417;
                comboBoxErrorLevel.Visible = isQR || isPDF417;

                // Encoding is applicable to QR, Data Matrix, Aztec and PDF417
                labelEncoding.Visible = isQR || isDataMatrix || isAztec || isPDF417;
                comboBoxEncoding.Visible = isQR || isDataMatrix || isAztec || isPDF417;

                // Show DataBar params for DataBar AND PDF417
                labelSegmentsPerRow.Visible = isDataBar || isPDF417;
                comboBoxSegmentsPerRow.Visible = isDataBar || isPDF417;
                labelMaxRows.Visible = isDataBar || isPDF417;
                comboBoxMaxRows.Visible = isDataBar || isPDF417;

                // Guard bar available for UPC/EAN family (matching ZPL ^B8 which only respects _u in "UPC/EAN extensions")
                bool hasGuardBar = sym == BarcodeSymbology.EAN13 || sym == BarcodeSymbology.EAN8
                                 || sym == BarcodeSymbology.UPCA || sym == BarcodeSymbology.UPCE;
                // The guard-bar box and its labels are shown only for EAN-13, EAN-8, UPC-A and
                // UPC-E.
                labelGuardBar.Visible = hasGuardBar;
                numericUpDownGuardBar.Visible = hasGuardBar;
                labelGuardBarUnit.Visible = hasGuardBar;

                if (isQR)
                {
                    // Rebuilds the list unless it is already four items starting with "L". Coming
                    // from PDF417 (nine items "0"–"8"), the list is rebuilt and M is preselected.
                    if (comboBoxErrorLevel.Items.Count != 4 || !comboBoxErrorLevel.Items[0].ToString().StartsWith("L"))
                    {
                        comboBoxErrorLevel.Items.Clear();
                        comboBoxErrorLevel.Items.AddRange(new object[] { "L (7%)", "M (15%)", "Q (25%)", "H (30%)" });
                        comboBoxErrorLevel.SelectedIndex = 1;
                    }
                }
                else if (isPDF417)
                {
                    // PDF417 reuses the DataBar combos with different labels and ranges.
                    labelSegmentsPerRow.Text = LocalMsgManager.Instance.Get("BarcodeSettings_09");
                    labelMaxRows.Text = LocalMsgManager.Instance.Get("BarcodeSettings_10");

                    // Populate columns (1-30) and rows (3-90)
                    if (comboBoxSegmentsPerRow.Items.Count < 30)
                    {
                        comboBoxSegmentsPerRow.Items.Clear();
                        comboBoxSegmentsPerRow.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_04"));
                        for (int i = 1; i <= 30; i++) comboBoxSegmentsPerRow.Items.Add(i.ToString());
                    }
                    // The row list holds the automatic entry plus 3–90, 89 items in all. The
                    // 12-item DataBar list is below 80 and gets replaced.
                    if (comboBoxMaxRows.Items.Count < 80)
                    {
                        comboBoxMaxRows.Items.Clear();
                        comboBoxMaxRows.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_04"));
                        for (int i = 3; i <= 90; i++) comboBoxMaxRows.Items.Add(i.ToString());
                    }

                    // Only an exact nine-item list starting with "0" is kept, so switching from QR
                    // replaces L/M/Q/H and preselects level 2.
                    if (comboBoxErrorLevel.Items.Count != 9 || !comboBoxErrorLevel.Items[0].ToString().Equals("0"))
                    {
                        comboBoxErrorLevel.Items.Clear();
                        comboBoxErrorLevel.Items.AddRange(new object[] { "0", "1", "2", "3", "4", "5", "6", "7", "8" });
                        comboBoxErrorLevel.SelectedIndex = 2; // Default 2
                    }

                    if (comboBoxSegmentsPerRow.SelectedIndex == -1) comboBoxSegmentsPerRow.SelectedIndex = 0; // Auto
                    if (comboBoxMaxRows.SelectedIndex == -1) comboBoxMaxRows.SelectedIndex = 0; // Auto
                }
                else if (isDataBar)
                {
                    labelSegmentsPerRow.Text = LocalMsgManager.Instance.Get("BarcodeSettings_11");
                    labelMaxRows.Text = LocalMsgManager.Instance.Get("BarcodeSettings_12");

                    
                    // Populate Min 2, Max 22 step 2 with "Auto" at top -> Total 12 items
                    if (comboBoxSegmentsPerRow.Items.Count > 15 || comboBoxSegmentsPerRow.Items.Count < 10) // Quick check for re-populate
                    {
                        comboBoxSegmentsPerRow.Items.Clear();
                        comboBoxSegmentsPerRow.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_04"));
                        for (int i = 2; i <= 22; i += 2) comboBoxSegmentsPerRow.Items.Add(i.ToString());
                    }
                    // The 89-item PDF417 row list exceeds 15 and is rebuilt as 1–11, while the
                    // 12-item list built by InitializeControls is kept.
                    if (comboBoxMaxRows.Items.Count > 15) // Ensure 12 items (Auto + 1-11)
                    {
                        comboBoxMaxRows.Items.Clear();
                        comboBoxMaxRows.Items.Add(LocalMsgManager.Instance.Get("BarcodeSettings_04"));
                        for (int i = 1; i <= 11; i++) comboBoxMaxRows.Items.Add(i.ToString());
                    }

                    if (comboBoxSegmentsPerRow.SelectedIndex == -1) comboBoxSegmentsPerRow.SelectedIndex = 0; // Auto
                    if (comboBoxMaxRows.SelectedIndex == -1) comboBoxMaxRows.SelectedIndex = 0; // Auto
                }

                // Enable/Disable Font Tab
                tabPageFont.Enabled = comboBoxTextPosition.SelectedIndex != 0;
            }
        }

        // Event Handlers
        private void comboBoxSymbology_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs first so the DataBar lists are in place before the data source may be replaced
            // below.
            UpdateControlsState();

            if (comboBoxSymbology.SelectedItem is BarcodeSymbologyItem item && item.Symbology == BarcodeSymbology.GS1DataBarExpandedStacked)
            {
                // Smart content replacement for GS1 DataBar stacked
                string currentContent = dataSourceSettingsPanel.GetPreviewValue();
                // Replacement happens when the preview is empty or exactly "0123456789". Otherwise
                // the current value is kept only if ZintNet can build a DataBar Expanded Stacked
                // symbol from it.
                bool shouldReplace = (currentContent == "0123456789" || string.IsNullOrEmpty(currentContent));

                bool isValid = false;
                if (!shouldReplace)
                {
                    try
                    {
                        var testZint = new ZintNet.ZintNetLib();
                        // Pre-test with AIs converted from parentheses to square brackets
                        testZint.CreateBarcode(ZintNet.Symbology.DatabarExpandedStacked, currentContent.Replace('(', '[').Replace(')', ']'));
                        isValid = true;
                    }
                    catch
                    {
                        isValid = false;
                    }
                }

                if (shouldReplace || !isValid)
                {
                    // The replacement is a brand-new source with one constant segment. Every
                    // existing segment, including named shared ones, is dropped from the panel.
                    LabelDataSource newSource = new LabelDataSource();
                    newSource.Segments.Add(new DataSourceSegment
                    {
                        Type = DataSourceType.Constant,
                        Value = "(01)06975503990001(21)2404080001"
                    });
                    dataSourceSettingsPanel.SetDataSource(newSource);
                }
            }
        }

        private void comboBoxTextPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControlsState();
        }

        private void buttonTextColor_Click(object sender, EventArgs e)
        {
            // Seeding the dialog with the current colour means Cancel leaves the button colour,
            // and so the saved colour, unchanged.
            colorDialog.Color = buttonTextColor.BackColor;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                buttonTextColor.BackColor = colorDialog.Color;
            }
        }

        /// <summary>
        /// Saves in a fixed order: data source, evaluated content, shared segments and symbology
        /// first, then validation, then the rest. Since btnOK has DialogResult.OK, the dialog would
        /// close on its own; setting DialogResult.None on a failure keeps it open. The fields
        /// written before validation stay changed even then.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Content must be evaluated from the new data source before validation, because the
            // checks read BarcodeElement.Content.
            BarcodeElement.DataSource = dataSourceSettingsPanel.GetDataSource();
            UpdateElementContent(); // Evaluate for calculation (text measurement etc)

            var doc = BarcodeElement.ParentDocument;
            if (doc != null)
            {
                foreach (var seg in BarcodeElement.DataSource.Segments)
                {
                    // Only segments with a non-empty Name are passed to the document's
                    // SyncSharedSegments. Unnamed segments stay local to this element.
                    if (!string.IsNullOrEmpty(seg.Name))
                    {
                        doc.SyncSharedSegments(seg);
                    }
                }
            }

            // Update Symbology
            if (comboBoxSymbology.SelectedItem is BarcodeSymbologyItem item)
            {
                BarcodeElement.Symbology = item.Symbology;
            }

            // Validate the evaluated content against the selected symbology
            try
            {
                string content = BarcodeElement.Content; // Evaluated
                BarcodeSymbology symbology = BarcodeElement.Symbology;

                // Empty evaluated content is rejected for every symbology before any format check.
                if (string.IsNullOrEmpty(content)) throw new Exception(LocalMsgManager.Instance.Get("BarcodeSettings_13"));

                if (symbology == BarcodeSymbology.EAN13)
                {
                    // The fixed-length checks accept either of two lengths, for example 12 or 13
                    // digits for EAN-13. char.IsDigit accepts any Unicode decimal digit, not only
                    // ASCII 0–9.
                    if (!content.All(char.IsDigit) || (content.Length != 12 && content.Length != 13))
                        throw new Exception(LocalMsgManager.Instance.Get("BarcodeSettings_14"));
                }
                else if (symbology == BarcodeSymbology.EAN8)
                {
                    if (!content.All(char.IsDigit) || (content.Length != 7 && content.Length != 8))
                        throw new Exception(LocalMsgManager.Instance.Get("BarcodeSettings_15"));
                }
                else if (symbology == BarcodeSymbology.UPCA)
                {
                    if (!content.All(char.IsDigit) || (content.Length != 11 && content.Length != 12))
                        throw new Exception(LocalMsgManager.Instance.Get("BarcodeSettings_16"));
                }
                else if (symbology == BarcodeSymbology.UPCE)
                {
                    // UPC-E accepts 6, 7 or 8 digits.
                    if (!content.All(char.IsDigit) || (content.Length != 6 && content.Length != 7 && content.Length != 8))
                        throw new Exception(LocalMsgManager.Instance.Get("BarcodeSettings_17"));
                }
                else if (symbology == BarcodeSymbology.ITF14)
                {
                    if (!content.All(char.IsDigit) || (content.Length != 13 && content.Length != 14))
                        throw new Exception(LocalMsgManager.Instance.Get("BarcodeSettings_18"));
                }
                else if (symbology == BarcodeSymbology.UPC2DigitExt)
                {
                    if (!content.All(char.IsDigit) || content.Length != 2)
                        throw new Exception(LocalMsgManager.Instance.Get("BarcodeSettings_19"));
                }
                else if (symbology == BarcodeSymbology.UPC5DigitExt)
                {
                    if (!content.All(char.IsDigit) || content.Length != 5)
                        throw new Exception(LocalMsgManager.Instance.Get("BarcodeSettings_20"));
                }
                else if (symbology == BarcodeSymbology.PostNet)
                {
                    // PostNet accepts only 5, 9 or 11 digits. For example, a 10-digit value fails
                    // here before any encode.
                    if (!content.All(char.IsDigit) || (content.Length != 5 && content.Length != 9 && content.Length != 11))
                        throw new Exception(LocalMsgManager.Instance.Get("BarcodeSettings_21"));
                }
                else if (symbology == BarcodeSymbology.Code128C || symbology == BarcodeSymbology.EAN128C)
                {
                     // Code 128 C and EAN 128 C are only checked for digits here, with no length
                     // rule.
                     if (!content.All(char.IsDigit))
                        throw new Exception(LocalMsgManager.Instance.Get("BarcodeSettings_22"));
                }

                // GS1 DataBar Stacked specific check via dummy render (throws on invalid data)
                if (symbology == BarcodeSymbology.GS1DataBarExpandedStacked)
                {
                    // The built symbol is discarded; only an exception matters, and the catch
                    // below turns it into a message.
                    ZintNet.ZintNetLib zint = new ZintNet.ZintNetLib();
                    zint.CreateBarcode(ZintNet.Symbology.DatabarExpandedStacked, content.Replace('(', '[').Replace(')', ']'));
                }
                else if (symbology != BarcodeSymbology.UPC2DigitExt && 
                    symbology != BarcodeSymbology.UPC5DigitExt &&
                    symbology != BarcodeSymbology.PostNet && 
                    symbology != BarcodeSymbology.PDF417)
                {
                    var writer = new ZXing.MultiFormatWriter();
                    var format = ElementRenderer.MapToZXingFormat(symbology);
                    var hints = new System.Collections.Generic.Dictionary<ZXing.EncodeHintType, object>();
                    if (symbology == BarcodeSymbology.GS1_128 || symbology == BarcodeSymbology.GS1_QRCode || symbology == BarcodeSymbology.GS1_DataMatrix)
                    {
                        // GS1-128, GS1 QR and GS1 Data Matrix set the GS1_FORMAT hint so that the
                        // trial encode treats the content as GS1 data.
                        hints[ZXing.EncodeHintType.GS1_FORMAT] = true;
                    }

                    // Width and height of 0 are passed because only whether encoding succeeds
                    // matters; the result is not used.
                    writer.encode(content, format, 0, 0, hints);
                }
            }
            catch (Exception ex)
            {
                // The message combines a localized prefix, the display name of the selected
                // symbology (BarcodeSymbologyItem.ToString) and the exception text.
                MessageBox.Show(LocalMsgManager.Instance.Get("BarcodeSettings_23") + " (" + comboBoxSymbology.Text + "):\n" + ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return;
            }

            // Update Error Level
            if (comboBoxErrorLevel.Visible)
            {
                // PDF417 stores the full item text "0"–"8", which UpdateUI parses as an integer.
                // QR stores only the first letter, so "Q (25%)" becomes "Q", which UpdateUI
                // matches back by prefix.
                if (BarcodeElement.Symbology == BarcodeSymbology.PDF417)
                {
                    BarcodeElement.ErrorCorrectionLevel = comboBoxErrorLevel.Text;
                }
                else
                {
                    string newLevel = comboBoxErrorLevel.Text;
                    if (!string.IsNullOrEmpty(newLevel))
                        BarcodeElement.ErrorCorrectionLevel = newLevel.Substring(0, 1);
                }
            }

            // Update Encoding
            if (comboBoxEncoding.Visible)
            {
                // With no encoding selected, "UTF-8" is stored.
                BarcodeElement.CharacterEncoding = comboBoxEncoding.SelectedItem?.ToString() ?? "UTF-8";
            }

            // Update DataBar params
            if (comboBoxSegmentsPerRow.Visible)
            {
                // Index 0 is the automatic entry and is stored as 0, which UpdateUI maps back to
                // index 0. Other items are parsed from their numeric text, and a failed parse
                // leaves the old value.
                if (comboBoxSegmentsPerRow.SelectedIndex == 0) // Auto
                {
                    BarcodeElement.SegmentsPerRow = 0;
                }
                else
                {
                   if (int.TryParse(comboBoxSegmentsPerRow.Text, out int val))
                       BarcodeElement.SegmentsPerRow = val;
                }

                if (comboBoxMaxRows.SelectedIndex == 0) // Auto
                {
                    BarcodeElement.MaxRows = 0;
                }
                else
                {
                    if (int.TryParse(comboBoxMaxRows.Text, out int val))
                        BarcodeElement.MaxRows = val;
                }
            }

            // Position
            switch (comboBoxTextPosition.SelectedIndex)
            {
                // Index −1 (no selection) leaves TextPosition unchanged.
                case 0: BarcodeElement.TextPosition = BarcodeTextPosition.None; break;
                case 1: BarcodeElement.TextPosition = BarcodeTextPosition.Above; break;
                case 2: BarcodeElement.TextPosition = BarcodeTextPosition.Below; break;
            }
            // Alignment & Offset
            BarcodeElement.TextAlignment = (BarcodeTextAlignment)comboBoxAlignment.SelectedIndex;
            BarcodeElement.TextOffsetMm = (float)numericUpDownOffset.Value;
            BarcodeElement.GuardBarOffsetMm = (float)numericUpDownGuardBar.Value;

            // The cast truncates any fractional part of the margin box value.
            BarcodeElement.Margin = (int)numericUpDownMargin.Value;



            // Update Location
            BarcodeElement.LocationInMm = new PointF((float)numericUpDownX.Value, (float)numericUpDownY.Value);

            // Update Dimensions
            BarcodeElement.BarcodeHeightMm = (float)numericUpDownHeight.Value;
            // The height box feeds both BarcodeHeightMm and the SizeInMm height.
            // ExpandSizeToFitFont below may enlarge the size again.
            BarcodeElement.SizeInMm = new SizeF((float)numericUpDownWidth.Value, (float)numericUpDownHeight.Value);

            // Update Rotation
            switch (comboBoxRotation.SelectedIndex)
            {
                case 1: BarcodeElement.Rotation = 90; break;
                case 2: BarcodeElement.Rotation = 180; break;
                case 3: BarcodeElement.Rotation = 270; break;
                default: BarcodeElement.Rotation = 0; break;
            }

            // Update Font
            try
            {
                // The FontFamily constructor throws for a family that is not installed. The catch
                // below reports that and keeps the dialog open.
                string fontName = comboBoxFontName.SelectedItem?.ToString() ?? "Arial";
                BarcodeElement.FontFamily = new FontFamily(fontName);

                // Free text that does not parse as a float, such as "abc", falls back to 10.
                if (float.TryParse(comboBoxFontSize.Text, out float newSize))
                {
                    BarcodeElement.FontSize = newSize;
                }
                else
                {
                    BarcodeElement.FontSize = 10f;
                }

                // Update Font Style
                FontStyle newStyle = FontStyle.Regular;
                // The index-to-style mapping mirrors the one UpdateUI uses, so the list order must
                // match in both places.
                switch (comboBoxFontStyle.SelectedIndex)
                {
                    case 1: newStyle = FontStyle.Bold; break;
                    case 2: newStyle = FontStyle.Italic; break;
                    case 3: newStyle = FontStyle.Bold | FontStyle.Italic; break;
                }
                BarcodeElement.FontStyle = newStyle;

                // Update Color
                BarcodeElement.TextColor = buttonTextColor.BackColor;
                BarcodeElement.IsBlackBgWhiteText = checkBoxBlackBgWhiteText.Checked;

                // Update Character Template
                BarcodeElement.UseCharacterTemplate = checkBoxUseCharacterTemplate.Checked;
                BarcodeElement.CharacterTemplate = textBoxCharacterTemplate.Text;

                // Auto-expand the barcode to fit the font size/style exactly
                using (var bmp = new System.Drawing.Bitmap(1, 1))
                using (var gMeasure = System.Drawing.Graphics.FromImage(bmp))
                {
                    float dpiMeasure = gMeasure.DpiX;
                    if (BarcodeElement.ParentDocument != null && BarcodeElement.ParentDocument.DPI > 0)
                        dpiMeasure = BarcodeElement.ParentDocument.DPI;

                    BarcodeElement.ExpandSizeToFitFont(gMeasure, dpiMeasure);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(LocalMsgManager.Instance.Get("BarcodeSettings_24") + ex.Message);
                DialogResult = DialogResult.None;
                return;
            }

            // Close is called directly because reaching this point after DialogResult.None in
            // other runs must still end the dialog with OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCharacterTemplateHelp_Click(object sender, EventArgs e)
        {
            // Shows the localized help text for the character template in an information box.
            MessageBox.Show(LocalMsgManager.Instance.Get("BarcodeSettings_25"),
                            LocalMsgManager.Instance.Get("BarcodeSettings_26"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// ToString returns DisplayName, which is both what the combo box shows and what
        /// comboBoxSymbology.Text returns in the validation error message.
        /// </summary>
        private class BarcodeSymbologyItem
        {
            public BarcodeSymbology Symbology { get; set; }
            public string DisplayName { get; set; }
            public override string ToString() => DisplayName;
        }

        /// <summary>
        /// 清理使用中的所有資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only when disposing from managed code and only
            // if it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BarcodeSettingsDialog));
            this.labelGuardBar = new System.Windows.Forms.Label();
            this.numericUpDownGuardBar = new System.Windows.Forms.NumericUpDown();
            this.labelGuardBarUnit = new System.Windows.Forms.Label();
            this.checkBoxUseCharacterTemplate = new System.Windows.Forms.CheckBox();
            this.textBoxCharacterTemplate = new System.Windows.Forms.TextBox();
            this.buttonCharacterTemplateHelp = new System.Windows.Forms.Button();
            this.labelSegmentsPerRow = new System.Windows.Forms.Label();
            this.comboBoxSegmentsPerRow = new System.Windows.Forms.ComboBox();
            this.labelMaxRows = new System.Windows.Forms.Label();
            this.comboBoxMaxRows = new System.Windows.Forms.ComboBox();
            this.labelEncoding = new System.Windows.Forms.Label();
            this.comboBoxEncoding = new System.Windows.Forms.ComboBox();
            this.labelAlignment = new System.Windows.Forms.Label();
            this.comboBoxAlignment = new System.Windows.Forms.ComboBox();
            this.labelOffset = new System.Windows.Forms.Label();
            this.numericUpDownOffset = new System.Windows.Forms.NumericUpDown();
            this.labelOffsetUnit = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageData = new System.Windows.Forms.TabPage();
            this.dataSourceSettingsPanel = new RFIDLabel.Controls.DataSourceSettingsPanel();
            this.tabPageBarcode = new System.Windows.Forms.TabPage();
            this.groupBoxReadability = new System.Windows.Forms.GroupBox();
            this.numericUpDownMargin = new System.Windows.Forms.NumericUpDown();
            this.labelTextPosition = new System.Windows.Forms.Label();
            this.labelMargin = new System.Windows.Forms.Label();
            this.comboBoxTextPosition = new System.Windows.Forms.ComboBox();
            this.groupBoxLayout = new System.Windows.Forms.GroupBox();
            this.labelYUnit = new System.Windows.Forms.Label();
            this.labelRotation = new System.Windows.Forms.Label();
            this.comboBoxRotation = new System.Windows.Forms.ComboBox();
            this.labelHeightUnit = new System.Windows.Forms.Label();
            this.numericUpDownY = new System.Windows.Forms.NumericUpDown();
            this.labelY = new System.Windows.Forms.Label();
            this.numericUpDownHeight = new System.Windows.Forms.NumericUpDown();
            this.labelXUnit = new System.Windows.Forms.Label();
            this.labelHeight = new System.Windows.Forms.Label();
            this.numericUpDownX = new System.Windows.Forms.NumericUpDown();
            this.labelWidthUnit = new System.Windows.Forms.Label();
            this.labelX = new System.Windows.Forms.Label();
            this.numericUpDownWidth = new System.Windows.Forms.NumericUpDown();
            this.labelWidth = new System.Windows.Forms.Label();
            this.groupBoxSettings = new System.Windows.Forms.GroupBox();
            this.comboBoxErrorLevel = new System.Windows.Forms.ComboBox();
            this.labelErrorLevel = new System.Windows.Forms.Label();
            this.comboBoxSymbology = new System.Windows.Forms.ComboBox();
            this.labelSymbology = new System.Windows.Forms.Label();
            this.tabPageFont = new System.Windows.Forms.TabPage();
            this.checkBoxBlackBgWhiteText = new System.Windows.Forms.CheckBox();
            this.buttonTextColor = new System.Windows.Forms.Button();
            this.labelTextColor = new System.Windows.Forms.Label();
            this.comboBoxFontSize = new System.Windows.Forms.ComboBox();
            this.labelFontSize = new System.Windows.Forms.Label();
            this.comboBoxFontStyle = new System.Windows.Forms.ComboBox();
            this.labelFontStyle = new System.Windows.Forms.Label();
            this.comboBoxFontName = new System.Windows.Forms.ComboBox();
            this.labelFontName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGuardBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOffset)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageData.SuspendLayout();
            this.tabPageBarcode.SuspendLayout();
            this.groupBoxReadability.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMargin)).BeginInit();
            this.groupBoxLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidth)).BeginInit();
            this.groupBoxSettings.SuspendLayout();
            this.tabPageFont.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelGuardBar
            // 
            resources.ApplyResources(this.labelGuardBar, "labelGuardBar");
            this.labelGuardBar.Name = "labelGuardBar";
            // 
            // numericUpDownGuardBar
            // 
            resources.ApplyResources(this.numericUpDownGuardBar, "numericUpDownGuardBar");
            this.numericUpDownGuardBar.DecimalPlaces = 1;
            this.numericUpDownGuardBar.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.numericUpDownGuardBar.Name = "numericUpDownGuardBar";
            // 
            // labelGuardBarUnit
            // 
            resources.ApplyResources(this.labelGuardBarUnit, "labelGuardBarUnit");
            this.labelGuardBarUnit.Name = "labelGuardBarUnit";
            // 
            // checkBoxUseCharacterTemplate
            // 
            resources.ApplyResources(this.checkBoxUseCharacterTemplate, "checkBoxUseCharacterTemplate");
            this.checkBoxUseCharacterTemplate.Name = "checkBoxUseCharacterTemplate";
            this.checkBoxUseCharacterTemplate.UseVisualStyleBackColor = true;
            // 
            // textBoxCharacterTemplate
            // 
            resources.ApplyResources(this.textBoxCharacterTemplate, "textBoxCharacterTemplate");
            this.textBoxCharacterTemplate.Name = "textBoxCharacterTemplate";
            // 
            // buttonCharacterTemplateHelp
            // 
            resources.ApplyResources(this.buttonCharacterTemplateHelp, "buttonCharacterTemplateHelp");
            this.buttonCharacterTemplateHelp.Name = "buttonCharacterTemplateHelp";
            this.buttonCharacterTemplateHelp.UseVisualStyleBackColor = true;
            this.buttonCharacterTemplateHelp.Click += new System.EventHandler(this.buttonCharacterTemplateHelp_Click);
            // 
            // labelSegmentsPerRow
            // 
            resources.ApplyResources(this.labelSegmentsPerRow, "labelSegmentsPerRow");
            this.labelSegmentsPerRow.Name = "labelSegmentsPerRow";
            // 
            // comboBoxSegmentsPerRow
            // 
            resources.ApplyResources(this.comboBoxSegmentsPerRow, "comboBoxSegmentsPerRow");
            this.comboBoxSegmentsPerRow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSegmentsPerRow.FormattingEnabled = true;
            this.comboBoxSegmentsPerRow.Name = "comboBoxSegmentsPerRow";
            // 
            // labelMaxRows
            // 
            resources.ApplyResources(this.labelMaxRows, "labelMaxRows");
            this.labelMaxRows.Name = "labelMaxRows";
            // 
            // comboBoxMaxRows
            // 
            resources.ApplyResources(this.comboBoxMaxRows, "comboBoxMaxRows");
            this.comboBoxMaxRows.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaxRows.FormattingEnabled = true;
            this.comboBoxMaxRows.Name = "comboBoxMaxRows";
            // 
            // labelEncoding
            // 
            resources.ApplyResources(this.labelEncoding, "labelEncoding");
            this.labelEncoding.Name = "labelEncoding";
            // 
            // comboBoxEncoding
            // 
            resources.ApplyResources(this.comboBoxEncoding, "comboBoxEncoding");
            this.comboBoxEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEncoding.FormattingEnabled = true;
            this.comboBoxEncoding.Items.AddRange(new object[] {
            resources.GetString("comboBoxEncoding.Items"),
            resources.GetString("comboBoxEncoding.Items1")});
            this.comboBoxEncoding.Name = "comboBoxEncoding";
            // 
            // labelAlignment
            // 
            resources.ApplyResources(this.labelAlignment, "labelAlignment");
            this.labelAlignment.Name = "labelAlignment";
            // 
            // comboBoxAlignment
            // 
            resources.ApplyResources(this.comboBoxAlignment, "comboBoxAlignment");
            this.comboBoxAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAlignment.FormattingEnabled = true;
            this.comboBoxAlignment.Items.AddRange(new object[] {
            resources.GetString("comboBoxAlignment.Items"),
            resources.GetString("comboBoxAlignment.Items1"),
            resources.GetString("comboBoxAlignment.Items2"),
            resources.GetString("comboBoxAlignment.Items3")});
            this.comboBoxAlignment.Name = "comboBoxAlignment";
            // 
            // labelOffset
            // 
            resources.ApplyResources(this.labelOffset, "labelOffset");
            this.labelOffset.Name = "labelOffset";
            // 
            // numericUpDownOffset
            // 
            resources.ApplyResources(this.numericUpDownOffset, "numericUpDownOffset");
            this.numericUpDownOffset.DecimalPlaces = 1;
            this.numericUpDownOffset.Name = "numericUpDownOffset";
            // 
            // labelOffsetUnit
            // 
            resources.ApplyResources(this.labelOffsetUnit, "labelOffsetUnit");
            this.labelOffsetUnit.Name = "labelOffsetUnit";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPageData);
            this.tabControl.Controls.Add(this.tabPageBarcode);
            this.tabControl.Controls.Add(this.tabPageFont);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPageData
            // 
            resources.ApplyResources(this.tabPageData, "tabPageData");
            this.tabPageData.Controls.Add(this.dataSourceSettingsPanel);
            this.tabPageData.Name = "tabPageData";
            this.tabPageData.UseVisualStyleBackColor = true;
            // 
            // dataSourceSettingsPanel
            // 
            resources.ApplyResources(this.dataSourceSettingsPanel, "dataSourceSettingsPanel");
            this.dataSourceSettingsPanel.Name = "dataSourceSettingsPanel";
            // 
            // tabPageBarcode
            // 
            resources.ApplyResources(this.tabPageBarcode, "tabPageBarcode");
            this.tabPageBarcode.Controls.Add(this.groupBoxReadability);
            this.tabPageBarcode.Controls.Add(this.groupBoxLayout);
            this.tabPageBarcode.Controls.Add(this.groupBoxSettings);
            this.tabPageBarcode.Controls.Add(this.comboBoxSymbology);
            this.tabPageBarcode.Controls.Add(this.labelSymbology);
            this.tabPageBarcode.Name = "tabPageBarcode";
            this.tabPageBarcode.UseVisualStyleBackColor = true;
            // 
            // groupBoxReadability
            // 
            resources.ApplyResources(this.groupBoxReadability, "groupBoxReadability");
            this.groupBoxReadability.Controls.Add(this.labelGuardBar);
            this.groupBoxReadability.Controls.Add(this.numericUpDownGuardBar);
            this.groupBoxReadability.Controls.Add(this.labelGuardBarUnit);
            this.groupBoxReadability.Controls.Add(this.labelAlignment);
            this.groupBoxReadability.Controls.Add(this.comboBoxAlignment);
            this.groupBoxReadability.Controls.Add(this.labelOffset);
            this.groupBoxReadability.Controls.Add(this.numericUpDownOffset);
            this.groupBoxReadability.Controls.Add(this.labelOffsetUnit);
            this.groupBoxReadability.Controls.Add(this.buttonCharacterTemplateHelp);
            this.groupBoxReadability.Controls.Add(this.textBoxCharacterTemplate);
            this.groupBoxReadability.Controls.Add(this.checkBoxUseCharacterTemplate);
            this.groupBoxReadability.Controls.Add(this.numericUpDownMargin);
            this.groupBoxReadability.Controls.Add(this.labelTextPosition);
            this.groupBoxReadability.Controls.Add(this.labelMargin);
            this.groupBoxReadability.Controls.Add(this.comboBoxTextPosition);
            this.groupBoxReadability.Name = "groupBoxReadability";
            this.groupBoxReadability.TabStop = false;
            // 
            // numericUpDownMargin
            // 
            resources.ApplyResources(this.numericUpDownMargin, "numericUpDownMargin");
            this.numericUpDownMargin.Name = "numericUpDownMargin";
            // 
            // labelTextPosition
            // 
            resources.ApplyResources(this.labelTextPosition, "labelTextPosition");
            this.labelTextPosition.Name = "labelTextPosition";
            // 
            // labelMargin
            // 
            resources.ApplyResources(this.labelMargin, "labelMargin");
            this.labelMargin.Name = "labelMargin";
            // 
            // comboBoxTextPosition
            // 
            resources.ApplyResources(this.comboBoxTextPosition, "comboBoxTextPosition");
            this.comboBoxTextPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTextPosition.FormattingEnabled = true;
            this.comboBoxTextPosition.Name = "comboBoxTextPosition";
            this.comboBoxTextPosition.SelectedIndexChanged += new System.EventHandler(this.comboBoxTextPosition_SelectedIndexChanged);
            // 
            // groupBoxLayout
            // 
            resources.ApplyResources(this.groupBoxLayout, "groupBoxLayout");
            this.groupBoxLayout.Controls.Add(this.labelYUnit);
            this.groupBoxLayout.Controls.Add(this.labelRotation);
            this.groupBoxLayout.Controls.Add(this.comboBoxRotation);
            this.groupBoxLayout.Controls.Add(this.labelHeightUnit);
            this.groupBoxLayout.Controls.Add(this.numericUpDownY);
            this.groupBoxLayout.Controls.Add(this.labelY);
            this.groupBoxLayout.Controls.Add(this.numericUpDownHeight);
            this.groupBoxLayout.Controls.Add(this.labelXUnit);
            this.groupBoxLayout.Controls.Add(this.labelHeight);
            this.groupBoxLayout.Controls.Add(this.numericUpDownX);
            this.groupBoxLayout.Controls.Add(this.labelWidthUnit);
            this.groupBoxLayout.Controls.Add(this.labelX);
            this.groupBoxLayout.Controls.Add(this.numericUpDownWidth);
            this.groupBoxLayout.Controls.Add(this.labelWidth);
            this.groupBoxLayout.Name = "groupBoxLayout";
            this.groupBoxLayout.TabStop = false;
            // 
            // labelYUnit
            // 
            resources.ApplyResources(this.labelYUnit, "labelYUnit");
            this.labelYUnit.Name = "labelYUnit";
            // 
            // labelRotation
            // 
            resources.ApplyResources(this.labelRotation, "labelRotation");
            this.labelRotation.Name = "labelRotation";
            // 
            // comboBoxRotation
            // 
            resources.ApplyResources(this.comboBoxRotation, "comboBoxRotation");
            this.comboBoxRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRotation.FormattingEnabled = true;
            this.comboBoxRotation.Name = "comboBoxRotation";
            // 
            // labelHeightUnit
            // 
            resources.ApplyResources(this.labelHeightUnit, "labelHeightUnit");
            this.labelHeightUnit.Name = "labelHeightUnit";
            // 
            // numericUpDownY
            // 
            resources.ApplyResources(this.numericUpDownY, "numericUpDownY");
            this.numericUpDownY.DecimalPlaces = 2;
            this.numericUpDownY.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownY.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.numericUpDownY.Name = "numericUpDownY";
            // 
            // labelY
            // 
            resources.ApplyResources(this.labelY, "labelY");
            this.labelY.Name = "labelY";
            // 
            // numericUpDownHeight
            // 
            resources.ApplyResources(this.numericUpDownHeight, "numericUpDownHeight");
            this.numericUpDownHeight.DecimalPlaces = 2;
            this.numericUpDownHeight.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownHeight.Name = "numericUpDownHeight";
            // 
            // labelXUnit
            // 
            resources.ApplyResources(this.labelXUnit, "labelXUnit");
            this.labelXUnit.Name = "labelXUnit";
            // 
            // labelHeight
            // 
            resources.ApplyResources(this.labelHeight, "labelHeight");
            this.labelHeight.Name = "labelHeight";
            // 
            // numericUpDownX
            // 
            resources.ApplyResources(this.numericUpDownX, "numericUpDownX");
            this.numericUpDownX.DecimalPlaces = 2;
            this.numericUpDownX.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownX.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.numericUpDownX.Name = "numericUpDownX";
            // 
            // labelWidthUnit
            // 
            resources.ApplyResources(this.labelWidthUnit, "labelWidthUnit");
            this.labelWidthUnit.Name = "labelWidthUnit";
            // 
            // labelX
            // 
            resources.ApplyResources(this.labelX, "labelX");
            this.labelX.Name = "labelX";
            // 
            // numericUpDownWidth
            // 
            resources.ApplyResources(this.numericUpDownWidth, "numericUpDownWidth");
            this.numericUpDownWidth.DecimalPlaces = 2;
            this.numericUpDownWidth.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownWidth.Name = "numericUpDownWidth";
            // 
            // labelWidth
            // 
            resources.ApplyResources(this.labelWidth, "labelWidth");
            this.labelWidth.Name = "labelWidth";
            // 
            // groupBoxSettings
            // 
            resources.ApplyResources(this.groupBoxSettings, "groupBoxSettings");
            this.groupBoxSettings.Controls.Add(this.comboBoxEncoding);
            this.groupBoxSettings.Controls.Add(this.labelEncoding);
            this.groupBoxSettings.Controls.Add(this.comboBoxMaxRows);
            this.groupBoxSettings.Controls.Add(this.labelMaxRows);
            this.groupBoxSettings.Controls.Add(this.comboBoxSegmentsPerRow);
            this.groupBoxSettings.Controls.Add(this.labelSegmentsPerRow);
            this.groupBoxSettings.Controls.Add(this.comboBoxErrorLevel);
            this.groupBoxSettings.Controls.Add(this.labelErrorLevel);
            this.groupBoxSettings.Name = "groupBoxSettings";
            this.groupBoxSettings.TabStop = false;
            // 
            // comboBoxErrorLevel
            // 
            resources.ApplyResources(this.comboBoxErrorLevel, "comboBoxErrorLevel");
            this.comboBoxErrorLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxErrorLevel.FormattingEnabled = true;
            this.comboBoxErrorLevel.Items.AddRange(new object[] {
            resources.GetString("comboBoxErrorLevel.Items"),
            resources.GetString("comboBoxErrorLevel.Items1"),
            resources.GetString("comboBoxErrorLevel.Items2"),
            resources.GetString("comboBoxErrorLevel.Items3")});
            this.comboBoxErrorLevel.Name = "comboBoxErrorLevel";
            // 
            // labelErrorLevel
            // 
            resources.ApplyResources(this.labelErrorLevel, "labelErrorLevel");
            this.labelErrorLevel.Name = "labelErrorLevel";
            // 
            // comboBoxSymbology
            // 
            resources.ApplyResources(this.comboBoxSymbology, "comboBoxSymbology");
            this.comboBoxSymbology.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSymbology.FormattingEnabled = true;
            this.comboBoxSymbology.Name = "comboBoxSymbology";
            this.comboBoxSymbology.SelectedIndexChanged += new System.EventHandler(this.comboBoxSymbology_SelectedIndexChanged);
            // 
            // labelSymbology
            // 
            resources.ApplyResources(this.labelSymbology, "labelSymbology");
            this.labelSymbology.Name = "labelSymbology";
            // 
            // tabPageFont
            // 
            resources.ApplyResources(this.tabPageFont, "tabPageFont");
            this.tabPageFont.Controls.Add(this.checkBoxBlackBgWhiteText);
            this.tabPageFont.Controls.Add(this.buttonTextColor);
            this.tabPageFont.Controls.Add(this.labelTextColor);
            this.tabPageFont.Controls.Add(this.comboBoxFontSize);
            this.tabPageFont.Controls.Add(this.labelFontSize);
            this.tabPageFont.Controls.Add(this.comboBoxFontStyle);
            this.tabPageFont.Controls.Add(this.labelFontStyle);
            this.tabPageFont.Controls.Add(this.comboBoxFontName);
            this.tabPageFont.Controls.Add(this.labelFontName);
            this.tabPageFont.Name = "tabPageFont";
            this.tabPageFont.UseVisualStyleBackColor = true;
            // 
            // checkBoxBlackBgWhiteText
            // 
            resources.ApplyResources(this.checkBoxBlackBgWhiteText, "checkBoxBlackBgWhiteText");
            this.checkBoxBlackBgWhiteText.Name = "checkBoxBlackBgWhiteText";
            this.checkBoxBlackBgWhiteText.UseVisualStyleBackColor = true;
            // 
            // buttonTextColor
            // 
            resources.ApplyResources(this.buttonTextColor, "buttonTextColor");
            this.buttonTextColor.Name = "buttonTextColor";
            this.buttonTextColor.UseVisualStyleBackColor = true;
            this.buttonTextColor.Click += new System.EventHandler(this.buttonTextColor_Click);
            // 
            // labelTextColor
            // 
            resources.ApplyResources(this.labelTextColor, "labelTextColor");
            this.labelTextColor.Name = "labelTextColor";
            // 
            // comboBoxFontSize
            // 
            resources.ApplyResources(this.comboBoxFontSize, "comboBoxFontSize");
            this.comboBoxFontSize.FormattingEnabled = true;
            this.comboBoxFontSize.Items.AddRange(new object[] {
            resources.GetString("comboBoxFontSize.Items"),
            resources.GetString("comboBoxFontSize.Items1"),
            resources.GetString("comboBoxFontSize.Items2"),
            resources.GetString("comboBoxFontSize.Items3"),
            resources.GetString("comboBoxFontSize.Items4"),
            resources.GetString("comboBoxFontSize.Items5"),
            resources.GetString("comboBoxFontSize.Items6"),
            resources.GetString("comboBoxFontSize.Items7"),
            resources.GetString("comboBoxFontSize.Items8"),
            resources.GetString("comboBoxFontSize.Items9"),
            resources.GetString("comboBoxFontSize.Items10"),
            resources.GetString("comboBoxFontSize.Items11"),
            resources.GetString("comboBoxFontSize.Items12"),
            resources.GetString("comboBoxFontSize.Items13"),
            resources.GetString("comboBoxFontSize.Items14"),
            resources.GetString("comboBoxFontSize.Items15"),
            resources.GetString("comboBoxFontSize.Items16")});
            this.comboBoxFontSize.Name = "comboBoxFontSize";
            // 
            // labelFontSize
            // 
            resources.ApplyResources(this.labelFontSize, "labelFontSize");
            this.labelFontSize.Name = "labelFontSize";
            // 
            // comboBoxFontStyle
            // 
            resources.ApplyResources(this.comboBoxFontStyle, "comboBoxFontStyle");
            this.comboBoxFontStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFontStyle.FormattingEnabled = true;
            this.comboBoxFontStyle.Items.AddRange(new object[] {
            resources.GetString("comboBoxFontStyle.Items"),
            resources.GetString("comboBoxFontStyle.Items1"),
            resources.GetString("comboBoxFontStyle.Items2"),
            resources.GetString("comboBoxFontStyle.Items3")});
            this.comboBoxFontStyle.Name = "comboBoxFontStyle";
            // 
            // labelFontStyle
            // 
            resources.ApplyResources(this.labelFontStyle, "labelFontStyle");
            this.labelFontStyle.Name = "labelFontStyle";
            // 
            // comboBoxFontName
            // 
            resources.ApplyResources(this.comboBoxFontName, "comboBoxFontName");
            this.comboBoxFontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFontName.FormattingEnabled = true;
            this.comboBoxFontName.Name = "comboBoxFontName";
            // 
            // labelFontName
            // 
            resources.ApplyResources(this.labelFontName, "labelFontName");
            this.labelFontName.Name = "labelFontName";
            // 
            // BarcodeSettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BarcodeSettingsDialog";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGuardBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOffset)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageData.ResumeLayout(false);
            this.tabPageBarcode.ResumeLayout(false);
            this.tabPageBarcode.PerformLayout();
            this.groupBoxReadability.ResumeLayout(false);
            this.groupBoxReadability.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMargin)).EndInit();
            this.groupBoxLayout.ResumeLayout(false);
            this.groupBoxLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidth)).EndInit();
            this.groupBoxSettings.ResumeLayout(false);
            this.groupBoxSettings.PerformLayout();
            this.tabPageFont.ResumeLayout(false);
            this.tabPageFont.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
