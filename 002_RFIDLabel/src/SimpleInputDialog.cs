using System;
using System.Drawing;
using System.Windows.Forms;

namespace RFIDLabel
{
    /// <summary>
    /// Asks the operator for one value: a prompt, a text box and OK / Cancel.
    /// </summary>
    public class SimpleInputDialog : Form
    {
        private readonly TextBox textBoxInput;

        /// <summary>
        /// Reads the box at call time, so it also holds the typed text after Cancel; check the
        /// dialog result first.
        /// </summary>
        public string InputValue => textBoxInput.Text;

        public SimpleInputDialog(string prompt, string defaultValue)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 120);

            var labelPrompt = new Label { Text = prompt, Location = new Point(12, 12), Size = new Size(336, 34) };
            // A null default shows as an empty box instead of being passed on to the text box.
            textBoxInput = new TextBox { Text = defaultValue ?? "", Location = new Point(12, 50), Size = new Size(336, 23) };
            var buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 84), Size = new Size(75, 26) };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 84), Size = new Size(75, 26) };
            Controls.AddRange(new Control[] { labelPrompt, textBoxInput, buttonOK, buttonCancel });
            // Enter answers OK and Esc answers Cancel through the buttons' DialogResult, with no
            // click handlers.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }
    }
}
