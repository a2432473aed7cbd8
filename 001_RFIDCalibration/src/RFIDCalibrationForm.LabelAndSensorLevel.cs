/*
 * Handles three controls on a printer calibration form, plus the form's disposal. The label-length
 * button and the sensor-gain combo box follow the same path. Each reads its value and asks for
 * confirmation, with the message text chosen by which prefix CommonClass.LabelSoftLanguage starts
 * with. It then encodes a command with Encoding.Default, sends it over USB when usbPath is set or
 * else over the network when netAddress is set, and reports the result. The gain handler keeps the
 * accepted value in sensorGain, which it reads back when the user declines a change.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using dTAca9wpnoQ6gAK728;

namespace RFIDCalibration
{
  public partial class RFIDCalibrationForm : Form
  {
    /// <summary>
    /// Sends the label length typed in labelLengthTextBox to the printer after the user confirms
    /// it. The try covers parsing, encoding and sending. For example, a text of "12.5" or an empty
    /// box makes int.Parse throw, and the catch shows the exception message before anything is
    /// sent.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void btnPrintAdj_Click(object sender, EventArgs e)
    {
      // GetPrinterStatus must return true before any parsing or sending happens.
      if (!this.GetPrinterStatus())
        return;
      try
      {
        int count = int.Parse(this.labelLengthTextBox.Text);
        string message;
        // The language prefixes are tested in turn with StartsWith, so the first match wins. A
        // language matching none of them falls through to the last branch's text.
        if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
          message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(28766) + count.ToString() + DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26962);
        else if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
          message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(28794) + count.ToString() + DGMV4bMhMPCwIDqekF.JpFhAV4OD2(26962);
        else if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
          message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(28822) + count.ToString() + DGMV4bMhMPCwIDqekF.JpFhAV4OD2(27016);
        else
          message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(28840) + count.ToString() + DGMV4bMhMPCwIDqekF.JpFhAV4OD2(28920);
        // Any answer other than Yes, including closing the dialog, leaves the method before a
        // command is built or sent.
        if (MessageBox.Show(message, DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
          return;
        string command = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(28930) + count.ToString(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(28946)) + DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1004);
        bool sent = false;
        byte[] bytes = Encoding.Default.GetBytes(command);
        // usbPath takes precedence over netAddress. When both are null or empty, sent stays false
        // and the not-connected path runs.
        if (!string.IsNullOrEmpty(this.usbPath))
          sent = PrinterClass.SendBytestoPrinterNoDriver(this.usbPath, bytes, false);
        else if (!string.IsNullOrEmpty(this.netAddress))
          sent = new ZMNetClass().SendBytestoPrinterByNet(this.netAddress, bytes, 5000);
        // A send that returns false reports through ShowPrinterNotConnected and skips the success message.
        if (!sent)
        {
          this.ShowPrinterNotConnected();
          return;
        }
        // The same prefix test picks the success text, shown only once the send has returned true.
        if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
          message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10028);
        else if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
          message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10106);
        else if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
          message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10184);
        else
          message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10312);
        MessageBox.Show(message, DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10574), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, DGMV4bMhMPCwIDqekF.JpFhAV4OD2(9170), MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Asks the user to confirm a newly selected sensor gain and sends it to the printer on Yes. It
    /// keeps sensorGain in step with the last gain the printer accepted.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void sensorGainComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Every item in the gain list must parse as an integer; a null SelectedItem or a
      // non-numeric entry throws here, and this handler has no catch.
      int gain = int.Parse(this.sensorGainComboBox.SelectedItem.ToString());
      string message;
      if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
        message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(28958) + gain.ToString(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6908)) + DGMV4bMhMPCwIDqekF.JpFhAV4OD2(28982);
      else if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
        message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(28990) + gain.ToString(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6908)) + DGMV4bMhMPCwIDqekF.JpFhAV4OD2(28982);
      else if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
        message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29014) + gain.ToString(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6908)) + DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29036);
      else
        message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29058) + gain.ToString(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6908)) + DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29122);
      // Only Yes sends the gain command; the else branch puts the previous selection back.
      if (MessageBox.Show(message, DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7254), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
      {
        string command = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29128) + gain.ToString(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6908)) + DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1004);
        byte[] bytes = Encoding.Default.GetBytes(command);
        bool sent = false;
        // Uses the same transport order as the label-length button: USB first, network second, and
        // no send when neither target is set.
        if (!string.IsNullOrEmpty(this.usbPath))
          sent = PrinterClass.SendBytestoPrinterNoDriver(this.usbPath, bytes, false);
        else if (!string.IsNullOrEmpty(this.netAddress))
          sent = new ZMNetClass().SendBytestoPrinterByNet(this.netAddress, bytes, 5000);
        // On a failed send, the method shows an error and leaves sensorGain as it was. The combo
        // box keeps the new item selected.
        if (!sent)
        {
          if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
            message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29144);
          else if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
            message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29172);
          else if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
            message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29200);
          else
            message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29252);
          MessageBox.Show(message, DGMV4bMhMPCwIDqekF.JpFhAV4OD2(9170), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        else
        {
          // sensorGain is written only after a successful send. The revert branch below depends on
          // it holding the last accepted value.
          this.sensorGain = gain;
          if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
            message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29324);
          else if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
            message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29370);
          else if (CommonClass.LabelSoftLanguage.StartsWith(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
            message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29416);
          else
            message = DGMV4bMhMPCwIDqekF.JpFhAV4OD2(29486);
          MessageBox.Show(message, DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10574), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
      }
      else
      {
        // Unhooking the handler before setting SelectedItem stops the programmatic revert from
        // raising SelectedIndexChanged into this method again, which would show a second
        // confirmation. The handler is hooked back right after.
        this.sensorGainComboBox.SelectedIndexChanged -= new EventHandler(this.sensorGainComboBox_SelectedIndexChanged);
        // Reverts the combo box to the stored gain so the display matches what the printer was
        // last told. If that string is not among the items, SelectedItem is left unchanged.
        this.sensorGainComboBox.SelectedItem = this.sensorGain.ToString(DGMV4bMhMPCwIDqekF.JpFhAV4OD2(6908));
        this.sensorGainComboBox.SelectedIndexChanged += new EventHandler(this.sensorGainComboBox_SelectedIndexChanged);
      }
    }

    /// <summary>
    /// Shows optionLabel and optionComboBox only when typeComboBox has index 0 selected. Any other
    /// index, including -1 when nothing is selected, hides both.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void cbbPrintType_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.typeComboBox.SelectedIndex == 0)
      {
        this.optionLabel.Visible = true;
        this.optionComboBox.Visible = true;
      }
      else if (this.typeComboBox.SelectedIndex == 1)
      {
        this.optionLabel.Visible = false;
        this.optionComboBox.Visible = false;
      }
      else
      {
        this.optionLabel.Visible = false;
        this.optionComboBox.Visible = false;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Dispose(bool disposing)
    {
      // components is disposed only on an explicit Dispose, not from the finalizer path, and only
      // when it was created.
      if (disposing && this.components != null)
        this.components.Dispose();
      // base.Dispose runs whether or not disposing is true, so the Form base class releases its
      // own resources in both cases.
      base.Dispose(disposing);
    }
  }
}
