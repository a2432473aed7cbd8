/*
 * Declares private delegate types for the calibration form: two take a single string argument and
 * one takes no arguments, all returning void.
 */
namespace RFIDCalibration
{
    using System.Resources;
    using System.Security.Policy;
    using System.Windows.Forms;
    using RFIDCalibration.Properties;
    using System.Runtime.CompilerServices;

    public partial class RFIDCalibrationForm : Form
    {
        private delegate void DetectionHandler(string detectionValue);

        private delegate void RefreshHandler();

        private delegate void RfidDataHandler(string rfidData);
    }
}
