using System;
using System.Windows.Forms;
using RFIDLabel.Commands;

namespace RFIDLabel
{
    internal static class Program
    {
        /// <summary>
        /// Loads the language file and opens the main window.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            LocalMsgManager.Instance.LoadLanguage("English.json");
            Appconfig.LocalLanguage = "en-US";
            Application.Run(new MainForm());
        }
    }
}
