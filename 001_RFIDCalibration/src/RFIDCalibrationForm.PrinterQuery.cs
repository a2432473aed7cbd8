/*
 * Finds the label printers connected to this PC, picks one, and reads its firmware, resolution and
 * RFID settings into the calibration form. USB printers are listed first. Only when there are none
 * are installed drivers used, and only those whose port names a network printer. Both printer
 * combo boxes get the same list, and the chosen index gives either usbPath or netAddress. Each
 * later query goes over whichever of the two is set. Controls start hidden or disabled and are
 * turned back on as replies show support. Each false return follows a message box or a call to
 * ShowPrinterNotConnected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace RFIDCalibration
{
	public partial class RFIDCalibrationForm : Form
	{
		/// <summary>
		/// Builds the printer list, selects a printer and runs up to seven queries against it,
		/// filling the labels, numeric fields and combo boxes from the replies. It returns true
		/// only when every required reply was present and parsed. Replies that are optional, such
		/// as the module details, tag distance and offset direction, only change the form when they
		/// are well formed. The form is disabled for the whole run and re-enabled in the finally
		/// block.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool InitPrinterInfo()
		{
			// Writes an entry to the debug file before any printer work starts.
			CommonClass.saveToDebugFile(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10720));
			// Blocks user input while the queries run. The finally block re-enables the form on
			// every path, including each early return.
			this.Enabled = false;
			// Both flags and the firmware version are cleared here and are set again only when
			// this query shows them. This keeps an earlier printer's result from leaking into
			// this one.
			rfidSupported = false;
			extendedFeatures = false;
			firmwareVersion = 0f;
			try
			{
				// Each control that depends on the printer's reply starts hidden or disabled.
				// Later steps turn each one back on only when its query succeeds, so a failed or
				// skipped query leaves it off.
				typeLabel.Visible = false;
				typeComboBox.Visible = false;
				settingsCheckBox.Visible = false;
				readPowerLabel.Enabled = false;
				readPowerNumeric.Enabled = false;
				readPowerUnitLabel.Enabled = false;
				writePowerLabel.Enabled = false;
				writePowerNumeric.Enabled = false;
				writePowerUnitLabel.Enabled = false;
				powerModeLabel.Enabled = false;
				powerModeNumeric.Enabled = false;
				applyRfidSettingsButton.Enabled = false;
				optionLabel.Visible = false;
				optionComboBox.Visible = false;
				calibrationButton.Enabled = false;
				altPositionLabel.Enabled = false;
				altPositionComboBox.Enabled = false;
				altPositionUnitLabel.Enabled = false;
				altPowerLabel.Enabled = false;
				altPowerComboBox.Enabled = false;
				altApplyButton.Enabled = false;
				readButton.Enabled = false;
				saveButton.Enabled = false;
				applyButton.Enabled = false;
				chipNameLabel.Visible = false;
				advancedLabel.Visible = false;
				advancedNumeric.Visible = false;
				advancedUnitLabel.Visible = false;
				advancedButton.Visible = false;
				tagDistanceLabel.Visible = false;
				tagDistanceUnitLabel.Visible = false;
				tagDistanceTextBox.Visible = false;
				tagDistanceButton.Visible = false;

				// The handlers are detached so that clearing the items and setting SelectedIndex
				// below do not fire comboBoxI2CReg_SelectedIndexChanged while the lists are half
				// built. They are attached again at the end of setup, and also on the early return
				// when no printer is found.
				printerComboBox.SelectedIndexChanged -= new System.EventHandler(comboBoxI2CReg_SelectedIndexChanged);
				calibrationPrinterComboBox.SelectedIndexChanged -= new System.EventHandler(comboBoxI2CReg_SelectedIndexChanged);

				string strMessage = "";

				// The driver list is emptied on each call so that repeated calls do not pile up
				// duplicate entries. usbPrinters is replaced outright by the call below.
				driverPrinters.Clear();

				usbPrinters = CommonClass.GetUSBPrinters();

				if (usbPrinters.Count == 0)
				{
					// Logs that no USB printer was found before falling back to installed drivers.
					CommonClass.saveToDebugFile(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10742));
					List<CommonClass.PrinterDriverINFO> printerslist = CommonClass.GetPrinterDrivers(1);
					if (printerslist.Count > 0)
					{
						for (int i1 = 0; i1 < printerslist.Count; i1++)
						{
							CommonClass.PrinterDriverINFO printerslist_item = printerslist[i1];
							// A driver is kept only if its port starts with one fixed prefix or
							// matches a pattern. Prefixed ports are later stripped to give the
							// address, and pattern ports are resolved through GetPortIPaddress.
							if (printerslist_item.printerport.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(660)) || Regex.IsMatch(printerslist_item.printerport, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10582)))
							{
								driverPrinters.Add(printerslist_item);
							}
						}
					}

					// With no USB printer and no matching driver, the message text is chosen by
					// the prefix of LabelSoftLanguage, with a fallback for any other language. The
					// handlers must be attached again here because this return skips the normal
					// reattachment below.
					if (driverPrinters.Count == 0)
					{
						if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
						{
							strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10770);
						}
						else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
						{
							strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10818);
						}
						else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
						{
							strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10866);
						}
						else
						{
							strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(10934);
						}
						MessageBox.Show(strMessage, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11094), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						printerComboBox.SelectedIndexChanged += new System.EventHandler(comboBoxI2CReg_SelectedIndexChanged);
						calibrationPrinterComboBox.SelectedIndexChanged += new System.EventHandler(comboBoxI2CReg_SelectedIndexChanged);
						return false;
					}
				}

				// Both combo boxes get identical items in the same order. One index therefore
				// selects the same printer in both boxes and in usbPrinters or driverPrinters.
				printerComboBox.Items.Clear();
				calibrationPrinterComboBox.Items.Clear();

				// USB printers take precedence. driverPrinters is filled only when no USB printer
				// was found, so at most one of the two loops adds items.
				if (usbPrinters.Count > 0)
				{
					for (int i1 = 0; i1 < usbPrinters.Count; i1++)
					{
						CommonClass.PrinterUSBINFO pInfo = usbPrinters[i1];
						string pname = pInfo.printername;
						// Names that contain the separator are trimmed to the part after it, or to
						// the only part if there is just one. The same trimming is applied to
						// printerInfo below so that the two names can be compared.
						if (pname.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1096)) != -1)
						{
							string[] pnames = pname.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1096) }, StringSplitOptions.RemoveEmptyEntries);
							if (pnames.Length > 1)
							{
								pname = pnames[1];
							}
							else
							{
								pname = pnames[0];
							}
						}
						// The element is written back so that the list holds the trimmed name,
						// which the match against printerInfo below relies on.
						pInfo.printername = pname;
						usbPrinters[i1] = pInfo;
						// Each item joins the name, port and serial number with the same separator
						// string that later splits the printer's replies.
						printerComboBox.Items.Add(pInfo.printername + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) + pInfo.printerport + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) + pInfo.printermbsn);
						calibrationPrinterComboBox.Items.Add(pInfo.printername + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) + pInfo.printerport + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) + pInfo.printermbsn);
					}
				}
				else if (driverPrinters.Count > 0)
				{
					for (int i1 = 0; i1 < driverPrinters.Count; i1++)
					{
						CommonClass.PrinterDriverINFO pdInfo = driverPrinters[i1];
						printerComboBox.Items.Add(pdInfo.printername + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) + pdInfo.printerport);
						calibrationPrinterComboBox.Items.Add(pdInfo.printername + dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) + pdInfo.printerport);
					}
				}
				// Both transports are cleared, so only the selected printer sets one of them
				// below.
				usbPath = "";
				netAddress = "";

				// An earlier printer is restored only when no index has been chosen yet. The first
				// exact name match wins. USB names are compared after trimming, and driver names
				// are compared untrimmed.
				if (printerInfo != null && selectedPrinterIndex == (-1))
				{
					if (usbPrinters.Count > 0)
					{
						for (int i1 = 0; i1 < usbPrinters.Count; i1++)
						{
							if (printerInfo.printername.Length > 0)
							{
								string lqname = printerInfo.printername;
								if (lqname.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1096)) != -1)
								{
									string[] names = lqname.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1096) }, StringSplitOptions.RemoveEmptyEntries);
									if (names.Length > 1)
									{
										lqname = names[1];
									}
									else
									{
										lqname = names[0];
									}
								}
								if (string.Compare(usbPrinters[i1].printername, lqname) == 0)
								{
									selectedPrinterIndex = i1;
									break;
								}
							}
						}
					}
					else if (driverPrinters.Count > 0)
					{
						for (int i1 = 0; i1 < driverPrinters.Count; i1++)
						{
							if (printerInfo.printername.Length > 0 && string.Compare(driverPrinters[i1].printername, printerInfo.printername) == 0)
							{
								selectedPrinterIndex = i1;
								break;
							}
						}
					}
				}
				// An unset or out-of-range index falls back to the first entry. For example, a
				// stored index of 3 with only 2 printers listed becomes 0. At least one item
				// exists here, because the no-printer case has already returned.
				if (selectedPrinterIndex == (-1) || selectedPrinterIndex >= printerComboBox.Items.Count)
				{
					selectedPrinterIndex = 0;
				}
				printerComboBox.SelectedIndex = selectedPrinterIndex;
				calibrationPrinterComboBox.SelectedIndex = selectedPrinterIndex;

				// A USB printer gives a device path. A driver port with the fixed prefix gives the
				// rest of the port name, trimmed. Any other port is resolved through
				// GetPortIPaddress, and a null or empty result leaves netAddress empty, which
				// makes InitCustomerFunction fail.
				if (usbPrinters.Count > 0)
				{
					usbPath = usbPrinters[selectedPrinterIndex].printerdevpath;
				}
				else if (driverPrinters.Count > 0)
				{
					if (driverPrinters[selectedPrinterIndex].printerport.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(660)))
					{
						netAddress = driverPrinters[selectedPrinterIndex].printerport.Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(660), "").Trim();
					}
					else
					{
						string pp = CommonClass.GetPortIPaddress(driverPrinters[selectedPrinterIndex].printerport);
						if (string.IsNullOrEmpty(pp))
						{
							netAddress = "";
						}
						else
						{
							netAddress = pp;
						}
					}
				}

				printerComboBox.SelectedIndexChanged += new System.EventHandler(comboBoxI2CReg_SelectedIndexChanged);
				calibrationPrinterComboBox.SelectedIndexChanged += new System.EventHandler(comboBoxI2CReg_SelectedIndexChanged);

				// Stops before any query if the selected printer yielded neither a device path nor
				// an address.
				if (!InitCustomerFunction())
				{
					return false;
				}

				// Each query has one command for USB and another for the network, and only one of
				// them is sent, based on which transport is set. If neither is set, res stays
				// empty and the failure branch below runs.
				string res = "";
				if (!string.IsNullOrEmpty(usbPath))
				{
					res = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11130), 256, 3000);
				}
				else if (!string.IsNullOrEmpty(netAddress))
				{
					res = QueryPrinterByNetCallBack(netAddress, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11148), 5000);
				}

				// The first reply must contain the separator. It is split with
				// StringSplitOptions.None so that empty fields keep their positions. Field 1 holds
				// the firmware text and field 3 holds the resolution, so fewer than four fields is
				// rejected.
				if (!string.IsNullOrEmpty(res) && res.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624)) != -1)
				{
					string[] res_array = res.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) }, StringSplitOptions.None);
					if (res_array.Length < 4)
					{
						if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
						{
							strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11166);
						}
						else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
						{
							strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11206);
						}
						else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
						{
							strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11246);
						}
						else
						{
							strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11310);
						}
						MessageBox.Show(strMessage, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11394), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return false;
					}

					// A firmware field with a given prefix marks the printer as RFID capable and
					// asks for a further reply. If that reply's first field matches one token,
					// typeComboBox gets index 0, and another token gives index 2. Anything else
					// gives index 1, and with at least five fields the checkbox then follows field
					// 4.
					if (res_array[1].StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11424)))
					{
						rfidSupported = true;
						extendedFeatures = true;
						string cresult = "";
						if (!string.IsNullOrEmpty(usbPath))
						{
							cresult = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11434), 256, 3000);
						}
						else if (!string.IsNullOrEmpty(netAddress))
						{
							cresult = QueryPrinterByNetCallBack(netAddress, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11454), 5000);
						}

						if (!string.IsNullOrEmpty(cresult))
						{
							string[] cresult_array = cresult.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) }, StringSplitOptions.RemoveEmptyEntries);
							if (cresult_array.Length > 0)
							{
								typeLabel.Visible = true;
								typeComboBox.Visible = true;
								if (cresult_array[0].Equals(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474)))
								{
									typeComboBox.SelectedIndex = 0;
								}
								else if (cresult_array[0].Equals(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11480)))
								{
									typeComboBox.SelectedIndex = 2;
								}
								else
								{
									typeComboBox.SelectedIndex = 1;
									if (cresult_array.Length >= 5)
									{
										settingsCheckBox.Visible = true;
										if (cresult_array[4].Equals(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11486)))
										{
											settingsCheckBox.Checked = false;
										}
										else
										{
											settingsCheckBox.Checked = true;
										}
									}
								}
							}
						}
					}

					// The firmwareLabel2 text set here is tested later with EndsWith to choose
					// between the HF and UHF layouts.
					firmwareLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11492) + res_array[1].Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11516), "").Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11530), "");
					firmwareLabel2.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11492) + res_array[1].Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11516), "").Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11530), "");
					// Convert.ToInt32 throws on non-numeric text. The outer catch then shows the
					// exception message and the method returns false.
					printerDpi = Convert.ToInt32(res_array[3].Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(908), ""));

					// Characters matching one pattern are removed, and the rest must match a
					// second pattern. The first character is then dropped, and the remainder is
					// parsed with the invariant culture, so '.' is the decimal separator whatever
					// the PC's locale.
					string temp = res_array[1];
					temp = Regex.Replace(temp, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11542), "");
					if (Regex.IsMatch(temp, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11562)))
					{
						temp = temp.Substring(1, temp.Length - 1);
						firmwareVersion = float.Parse(temp, CultureInfo.InvariantCulture.NumberFormat);
						// A parsed 2.36 is refined from the suffix of the raw firmware field into
						// 2.364, 2.365 or 2.366. This lets the 2.366 threshold further down tell
						// these builds apart. Any other suffix leaves the value at 2.36.
						if (firmwareVersion == 2.36f)
						{
							if (res_array[1].EndsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11600)))
							{
								firmwareVersion = 2.364f;
							}
							else if (res_array[1].EndsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11608)))
							{
								firmwareVersion = 2.365f;
							}
							else if (res_array[1].EndsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11616)))
							{
								firmwareVersion = 2.366f;
							}
						}
					}

					// firmwareVersion was cleared at the start, so if the version pattern does not
					// match, no earlier printer's version is used.
					if (firmwareVersion > 2.3f)
					{
						advancedLabel.Visible = true;
						advancedNumeric.Visible = true;
						advancedUnitLabel.Visible = true;
						advancedButton.Visible = true;
						// The tag distance query is sent only from firmware 2.38 on. Versions
						// above 2.3 but below that get only the advanced controls.
						if (firmwareVersion >= 2.38f)
						{
							string tcheckresult = "";
							if (!string.IsNullOrEmpty(usbPath))
							{
								tcheckresult = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11624), 256, 5000);
							}
							else if (!string.IsNullOrEmpty(netAddress))
							{
								tcheckresult = QueryPrinterByNetCallBack(netAddress, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11644), 5000);
							}
							if (!string.IsNullOrEmpty(tcheckresult))
							{
								try
								{
									// The printer reports the tag distance in dots and the form
									// shows millimetres, rounded to nearest as the label length is.
									// Example: 300 dpi gives 11.81 dots/mm, so 236 dots (19.98 mm)
									// becomes 20 mm. A reply that will not parse leaves the tag
									// distance controls hidden.
									tagDistanceMm = (int)(float.Parse(tcheckresult) / (printerDpi / 25.4f) + 0.5f);
									tagDistanceTextBox.Text = tagDistanceMm.ToString();
									tagDistanceLabel.Visible = true;
									tagDistanceUnitLabel.Visible = true;
									tagDistanceTextBox.Visible = true;
									tagDistanceButton.Visible = true;
								}
								catch
								{
								}
							}
						}
					}

					// The resolution label shows the raw field 3, not the number parsed into
					// printerDpi. Its prefix is chosen by language.
					if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
					{
						dpiLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11664) + res_array[3];
						dpiLabel2.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11664) + res_array[3];
					}
					else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
					{
						dpiLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11682) + res_array[3];
						dpiLabel2.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11682) + res_array[3];
					}
					else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
					{
						dpiLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11700) + res_array[3];
						dpiLabel2.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11700) + res_array[3];
					}
					else
					{
						dpiLabel.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11722) + res_array[3];
						dpiLabel2.Text = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11722) + res_array[3];
					}
				}
				else
				{
					// The first reply is missing or has no separator. The raw reply is appended to
					// the message so the user can see what came back.
					if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
					{
						strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11748);
					}
					else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
					{
						strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11810);
					}
					else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
					{
						strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11874);
					}
					else
					{
						strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11992);
					}
					MessageBox.Show(strMessage + res, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(9170), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}

				// The second query reads whether the RFID module is installed and what state it is
				// in.
				if (!string.IsNullOrEmpty(usbPath))
				{
					res = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12214), 256, 3000);
				}
				else if (!string.IsNullOrEmpty(netAddress))
				{
					res = QueryPrinterByNetCallBack(netAddress, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12232), 5000);
				}

				if (!string.IsNullOrEmpty(res) && res.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624)) != -1)
				{
					// This split drops empty entries, unlike the first reply's split. int.Parse
					// throws when there are fewer than two fields or field 1 is not a number, and
					// the outer catch ends the method with false.
					string[] res_array = res.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) }, StringSplitOptions.RemoveEmptyEntries);
					rfidModuleState = int.Parse(res_array[1]);
					if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
					{
						// Each label shows one of two texts depending on whether the field equals
						// a fixed token. The token is the same one that selects index 0 in
						// typeComboBox.
						rfidInstalledLabel.Text = res_array[0] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12268) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12250);
						rfidInstalledLabel2.Text = res_array[0] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12268) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12250);
						rfidStateLabel.Text = res_array[1] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12310) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12288);
						rfidStateLabel2.Text = res_array[1] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12310) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12288);
					}
					else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
					{
						rfidInstalledLabel.Text = res_array[0] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12350) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12332);
						rfidInstalledLabel2.Text = res_array[0] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12350) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12332);
						rfidStateLabel.Text = res_array[1] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12392) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12370);
						rfidStateLabel2.Text = res_array[1] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12392) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12370);
					}
					else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
					{
						rfidInstalledLabel.Text = res_array[0] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12438) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12414);
						rfidInstalledLabel2.Text = res_array[0] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12438) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12414);
						rfidStateLabel.Text = res_array[1] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12486) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12460);
						rfidStateLabel2.Text = res_array[1] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12486) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12460);
					}
					else
					{
						rfidInstalledLabel.Text = res_array[0] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12574) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12518);
						rfidInstalledLabel2.Text = res_array[0] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12574) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12518);
						rfidStateLabel.Text = res_array[1] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12690) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12634);
						rfidStateLabel2.Text = res_array[1] == dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474) ? dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12690) : dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12634);
					}
				}
				else
				{
					// A missing second reply is fatal, just like a missing first reply.
					if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
					{
						strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12742);
					}
					else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
					{
						strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12780);
					}
					else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
					{
						strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12818);
					}
					else
					{
						strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12872);
					}
					MessageBox.Show(strMessage + res, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(9170), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}

				if (!string.IsNullOrEmpty(usbPath))
				{
					res = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(12982), 256, 3000);
				}
				else if (!string.IsNullOrEmpty(netAddress))
				{
					res = QueryPrinterByNetCallBack(netAddress, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13000), 5000);
				}

				// The module details need more than four non-empty fields. A shorter or missing
				// reply is not an error: it just leaves these labels as they were.
				if (!string.IsNullOrEmpty(res) && res.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) }, StringSplitOptions.RemoveEmptyEntries).Length > 4)
				{
					string[] res_array = res.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) }, StringSplitOptions.RemoveEmptyEntries);
					rfidModuleTypeLabel.Text = res_array[0];
					rfidModuleVersionLabel.Text = res_array[1];
					rfidRegionLabel.Text = res_array[2];
					// One separator inside the frequency list is replaced by another. A single
					// trailing replacement separator is then removed so the list does not end with
					// one.
					string frequency = res_array[4].Replace(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1096), dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13018));
					if (frequency.EndsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13018)))
					{
						frequency = frequency.Substring(0, frequency.Length - 1);
					}
					rfidFrequencyLabel.Text = frequency;
				}

				if (!string.IsNullOrEmpty(usbPath))
				{
					res = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13024), 256, 3000);
				}
				else if (!string.IsNullOrEmpty(netAddress))
				{
					res = QueryPrinterByNetCallBack(netAddress, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13042), 5000);
				}

				if (!string.IsNullOrEmpty(res) && res.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624)) != -1)
				{
					// A reply to the settings query marks RFID as supported even when the firmware
					// prefix check above did not. This flag later decides whether the UHF power
					// controls are enabled.
					rfidSupported = true;
					string[] res_array = res.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) }, StringSplitOptions.RemoveEmptyEntries);
					// All non-empty fields of the settings reply are kept in settingLines.
					settingLines = res.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) }, StringSplitOptions.RemoveEmptyEntries);
					// A firmware label with a fixed suffix takes the HF path, which uses the
					// alternate position and power combo boxes. Any other label takes the UHF
					// power path.
					if (firmwareLabel2.Text.EndsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13060)))
					{
						// A negative position is clamped to 0. An index at or beyond the item
						// count makes SelectedIndex throw ArgumentOutOfRangeException, which ends
						// in the outer catch.
						int indleft = int.Parse(res_array[1]);
						if (indleft < 0)
						{
							indleft = 0;
						}
						altPositionComboBox.SelectedIndex = indleft;
						altPowerComboBox.SelectedIndex = 0;
						if (!string.IsNullOrEmpty(usbPath))
						{
							res = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13068), 256, 3000);
						}
						else if (!string.IsNullOrEmpty(netAddress))
						{
							// The address and the raw reply are logged around this network query.
							CommonClass.saveToDebugFile(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13086) + netAddress);
							res = QueryPrinterByNetCallBack(netAddress, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13146), 5000);
							CommonClass.saveToDebugFile(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13164) + res);
						}

						if (!string.IsNullOrEmpty(res) && res.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624)) != -1)
						{
							res_array = res.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) }, StringSplitOptions.RemoveEmptyEntries);
							altPowerComboBox.SelectedIndex = int.Parse(res_array[1]);
						}
						else
						{
							// On the HF path a missing power reply is fatal. On the UHF path, the
							// optional offset query that follows is not.
							if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(482)))
							{
								strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13238);
							}
							else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7000)))
							{
								strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13274);
							}
							else if (CommonClass.LabelSoftLanguage.StartsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7078)))
							{
								strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13310);
							}
							else
							{
								strMessage = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13370);
							}
							MessageBox.Show(strMessage + res, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(9170), MessageBoxButtons.OK, MessageBoxIcon.Hand);
							return false;
						}
					}
					else
					{
						// The UHF power values come from the settings fields: write power from
						// field 1, read power from field 4 and the mode from field 7. In mode 2,
						// fields 5 and 6 replace both powers. For example, fields [a, 20, b, c,
						// 18, 25, 27, 2] give read 25, write 27 and mode 2. Negative values from
						// fields 1 and 4 are raised to 0.
						readPower = 0;
						writePower = int.Parse(res_array[1]);
						if (writePower < 0)
						{
							writePower = 0;
						}
						writePowerNumeric.Value = writePower;
						if (res_array.Length > 4)
						{
							readPower = int.Parse(res_array[4]);
							if (readPower < 0)
							{
								readPower = 0;
							}
						}
						if (res_array.Length > 7)
						{
							// With seven or fewer fields, powerMode keeps whatever value it
							// already had.
							powerMode = int.Parse(res_array[7]);
							if (powerMode == 2)
							{
								readPower = int.Parse(res_array[5]);
								writePower = int.Parse(res_array[6]);
							}
						}
						readPowerNumeric.Value = readPower;
						writePowerNumeric.Value = writePower;
						powerModeNumeric.Value = powerMode;

						// The offset direction query is sent only from firmware 2.366 on, using
						// the same commands as the RFID type query above.
						if (firmwareVersion >= 2.366f)
						{
							if (!string.IsNullOrEmpty(usbPath))
							{
								res = PrinterClass.ReadFeedbackFromUSBNoDriver(usbPath, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11434), 256, 3000);
							}
							else if (!string.IsNullOrEmpty(netAddress))
							{
								res = QueryPrinterByNetCallBack(netAddress, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11454), 5000);
							}

							if (!string.IsNullOrEmpty(res) && res.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624)) != -1)
							{
								try
								{
									// Two reply shapes are accepted. With exactly two fields, the
									// direction is field 0. With five fields and field 0 equal to
									// the fixed token, the direction is field 1.
									res_array = res.Split(new string[] { dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624) }, StringSplitOptions.RemoveEmptyEntries);
									if (res.IndexOf(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(1624)) != -1)
									{
										if (res_array.Length == 2)
										{
											optionLabel.Visible = true;
											optionComboBox.Visible = true;
											offsetDirection = int.Parse(res_array[0]);
										}
										else if (res_array.Length == 5 && res_array[0].Equals(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(11474)))
										{
											optionLabel.Visible = true;
											optionComboBox.Visible = true;
											offsetDirection = int.Parse(res_array[1]);
										}
										else
										{
											optionLabel.Visible = false;
											optionComboBox.Visible = false;
										}
										// offsetDirection is not reset first, so when the reply shape
										// is not accepted, the selection is made from the previous
										// value.
										if (offsetDirection == 1)
										{
											optionComboBox.SelectedItem = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7152);
										}
										else
										{
											optionComboBox.SelectedItem = dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(7166);
										}
									}
								}
								catch (Exception)
								{
									// An unparsable direction hides the option controls instead of
									// failing the whole method.
									optionLabel.Visible = false;
									optionComboBox.Visible = false;
								}
							}
						}
					}
				}

				// Read, save and apply are enabled only after all required queries have passed.
				readButton.Enabled = true;
				saveButton.Enabled = true;
				applyButton.Enabled = true;
				// rfidModuleKind and rfidModuleComboBox.SelectedIndex are set to the same value: 1
				// for HF and 0 for UHF. Only the matching panel is enabled.
				if (firmwareLabel2.Text.EndsWith(dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(13060)))
				{
					rfidModuleKind = 1;
					rfidModuleComboBox.SelectedIndex = 1;
					uhfPanel.Enabled = false;
					hfPanel.Enabled = true;
					chipNameLabel.Visible = false;
					altPositionLabel.Enabled = true;
					altPositionComboBox.Enabled = true;
					altPositionUnitLabel.Enabled = true;
					altPowerLabel.Enabled = true;
					altPowerComboBox.Enabled = true;
					altApplyButton.Enabled = true;
				}
				else
				{
					rfidModuleKind = 0;
					rfidModuleComboBox.SelectedIndex = 0;
					uhfPanel.Enabled = true;
					hfPanel.Enabled = false;
					// The UHF power controls and calibration are enabled only when some reply
					// marked RFID as supported. Otherwise apply is turned off again.
					if (rfidSupported)
					{
						readPowerLabel.Enabled = true;
						readPowerNumeric.Enabled = true;
						readPowerUnitLabel.Enabled = true;
						writePowerLabel.Enabled = true;
						writePowerNumeric.Enabled = true;
						writePowerUnitLabel.Enabled = true;
						powerModeLabel.Enabled = true;
						powerModeNumeric.Enabled = true;
						applyRfidSettingsButton.Enabled = true;
						calibrationButton.Enabled = true;
						// The chip name label follows the shared rfidshowchipname setting.
						if (!CommonClass.rfidshowchipname)
						{
							chipNameLabel.Visible = false;
						}
						else
						{
							chipNameLabel.Visible = true;
						}
					}
					else
					{
						applyButton.Enabled = false;
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				// Any exception in the steps above ends here. This includes failed number parsing,
				// a reply with too few fields, or an out-of-range combo selection. The exception
				// text is shown and the method returns false.
				MessageBox.Show(ex.Message, dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(9170), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			finally
			{
				// Runs after every return inside the try block as well, so the form is never left
				// disabled.
				this.Enabled = true;
			}
		}
	
		/// <summary>
		/// Checked once the printer lists are built and before any query: a printer must have been
		/// found on USB or on the network, else the user is told and nothing is sent.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool InitCustomerFunction()
		{
			// InitPrinterInfo sets at most one of the two fields. This check therefore passes
			// exactly when the selected printer yielded a device path or a non-empty network
			// address.
			if (!string.IsNullOrEmpty(usbPath) || !string.IsNullOrEmpty(netAddress))
			{
				return true;
			}
			ShowPrinterNotConnected();
			return false;
		}
	}
}
