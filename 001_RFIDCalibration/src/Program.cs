/*
 * Starts the application: turns on visual styles, selects GDI text rendering, and runs the
 * calibration form's message loop on an STA thread.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using RFIDCalibration;

internal static class Program
{
    [STAThread, MethodImpl(MethodImplOptions.NoInlining)]
    private static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new RFIDCalibrationForm());
    }
}
