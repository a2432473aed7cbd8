/*
 * Test helpers that drive the calibration window from outside. Window reads and writes the
 * window's non-public fields and invokes its methods by reflection. Dialogs answers message boxes
 * on a UI timer and records their text. LoopbackPrinter listens on a loopback TCP port, publishes
 * that port through RFIDCAL_USB_PRINTER and replies to every chunk it receives. A test usually
 * opens a LoopbackPrinter, then the form and a Dialogs, and disposes them in reverse order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Tests.Calibration
{
    /// <summary>Reaches the calibration window's private members as its own handlers do.</summary>
    static class Window
    {
        /// <summary>
        /// Public and non-public instance members are both searched, so one lookup finds private
        /// fields and handlers alike; static members are not found.
        /// </summary>
        const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>
        /// GetField returns null for an unknown name, which surfaces as a NullReferenceException. A
        /// value-type field unboxes only to its exact type, so Get&lt;float&gt; must match a float
        /// field.
        /// </summary>
        public static T Get<T>(object form, string name) => (T)form.GetType().GetField(name, Flags).GetValue(form);

        public static void Set(object form, string name, object value) => form.GetType().GetField(name, Flags).SetValue(form, value);

        public static object Call(object form, string name, params object[] args)
        {
            try
            {
                // Invoke wraps anything the method throws in a TargetInvocationException.
                return form.GetType().GetMethod(name, Flags).Invoke(form, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets a test assert on the real exception type;
                // its original stack trace is replaced here.
                throw e.InnerException;
            }
        }

        /// <summary>The token the hidden-string stand-in gives for an id.</summary>
        public static string H(int id) => dTAca9wpnoQ6gAK728.DGMV4bMhMPCwIDqekF.JpFhAV4OD2(id);
    }

    /// <summary>Answers every message box that opens with the given button and keeps its text.</summary>
    sealed class Dialogs : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread whenever messages are pumped, including
        /// inside the loop of a modal message box, which is when a box needs answering.
        /// </summary>
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public Dialogs(DialogResult answer)
        {
            timer.Tick += (s, e) =>
            {
                // ToList copies the matching boxes first, because closing one changes
                // Application.OpenForms while it would still be enumerated.
                foreach (var box in Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                {
                    Texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    // Setting DialogResult on a modal form ends its ShowDialog with that result.
                    box.DialogResult = answer;
                }
            };
            timer.Start();
        }

        public void Dispose() => timer.Dispose();
    }

    /// <summary>
    /// A loopback end of the USB link that the UsbPrinterClass stand-in lists as a printer: it
    /// keeps what it receives and answers each chunk with the given function.
    /// </summary>
    sealed class LoopbackPrinter : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which is read back from LocalEndpoint below.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly StringBuilder received = new StringBuilder();

        public LoopbackPrinter(Func<string, string> answer)
        {
            listener.Start();
            Environment.SetEnvironmentVariable("RFIDCAL_USB_PRINTER", IPAddress.Loopback + ":" + ((IPEndPoint)listener.LocalEndpoint).Port);
            // A background thread does not keep the test process alive after the tests finish.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Only one client is served at a time; the next accept waits until this
                        // connection ends.
                        using (var client = listener.AcceptTcpClient())
                        {
                            // A read that waits longer than 200 ms throws, and the catch below
                            // drops the link, so an idle connection is closed and a new one
                            // accepted.
                            client.ReceiveTimeout = 200;
                            var stream = client.GetStream();
                            var buffer = new byte[65536];
                            try
                            {
                                int n;
                                // The answer function sees each read's chunk on its own, so a
                                // command split across two reads is answered piece by piece.
                                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                                {
                                    string text = Encoding.ASCII.GetString(buffer, 0, n);
                                    lock (received) received.Append(text);
                                    // A null answer writes zero bytes, so the program gets no
                                    // reply.
                                    byte[] reply = Encoding.ASCII.GetBytes(answer(text) ?? "");
                                    stream.Write(reply, 0, reply.Length);
                                }
                            }
                            catch (Exception)
                            {
                                // the program closed the link
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // stopped
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>The device path under which the program's own USB listing finds this printer.</summary>
        public string DevicePath => RFIDCalibration.CommonClass.GetUSBPrinters().Single().printerdevpath;

        /// <summary>
        /// All text from every connection, concatenated in arrival order; it is read under the same
        /// lock the receiving thread takes.
        /// </summary>
        public string Received
        {
            get { lock (received) return received.ToString(); }
        }

        public void Dispose()
        {
            // Stopping the listener makes the blocked AcceptTcpClient throw, which ends the thread
            // through its outer catch.
            listener.Stop();
            // With the variable cleared, later USB listings no longer see this printer.
            Environment.SetEnvironmentVariable("RFIDCAL_USB_PRINTER", null);
        }
    }
}
