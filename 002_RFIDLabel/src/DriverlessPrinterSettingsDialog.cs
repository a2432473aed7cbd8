/*
 * Lets the user pick a print speed of 1 to 8 and a darkness of 0 to 20 from two drop-down lists,
 * with both lists preselected from the values passed in. Each speed item carries a localized
 * suffix, which is stripped again when OK is clicked. PrintSpeed and Darkness receive the parsed
 * values, and the dialog then closes with DialogResult.OK. Cancel closes without touching them.
 */
using RFIDLabel.Commands;
using System;
using System.Windows.Forms;

namespace RFIDLabel
{
    public partial class DriverlessPrinterSettingsDialog : Form
    {
        /// <summary>
        /// Both properties are assigned only in btnOK_Click, so they stay at 0 unless the user
        /// confirms; read them only after a DialogResult.OK.
        /// </summary>
        public int PrintSpeed { get; private set; }
        public int Darkness { get; private set; }

        public DriverlessPrinterSettingsDialog(int speed, int darkness)
        {
            InitializeComponent();

            // Populate Combo Boxes
            // Speed: 1 to 8 ips
            for (int i = 1; i <= 8; i++)
            {
                // The constructor, SetCboValue and btnOK_Click must all use the same localized
                // suffix, or the exact-text lookup and the parse back to int stop matching.
                cboSpeed.Items.Add($"{i}{LocalMsgManager.Instance.Get("DriverlessPrinterSettings_01")}");
            }

            // Darkness: 0 to 20
            for (int i = 0; i <= 20; i++)
            {
                cboDarkness.Items.Add(i.ToString());
            }

            // Initialize Values
            SetCboValue(cboSpeed, speed, 1, 8, LocalMsgManager.Instance.Get("DriverlessPrinterSettings_01"));
            SetCboValue(cboDarkness, darkness, 0, 20, "");
        }

        private void SetCboValue(ComboBox cbo, int value, int min, int max, string suffix)
        {
            // Out-of-range input is clamped before the lookup, e.g. a speed of 12 selects "8" plus
            // the suffix, and a darkness of -3 selects "0".
            if (value < min) value = min;
            if (value > max) value = max;
            
            string text = $"{value}{suffix}";
            int idx = cbo.FindStringExact(text);
            if (idx >= 0)
            {
                cbo.SelectedIndex = idx;
            }
            else
            {
                // Fallback if exact match not found (shouldn't happen with valid range)
                if (cbo.Items.Count > 0) cbo.SelectedIndex = 0;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Parse Speed
            if (cboSpeed.SelectedItem != null)
            {
                string s = cboSpeed.SelectedItem.ToString().Replace(LocalMsgManager.Instance.Get("DriverlessPrinterSettings_01"), "");
                if (int.TryParse(s, out int val)) PrintSpeed = val;
            }

            // Parse Darkness
            if (cboDarkness.SelectedItem != null)
            {
                if (int.TryParse(cboDarkness.SelectedItem.ToString(), out int val)) Darkness = val;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
    
}
