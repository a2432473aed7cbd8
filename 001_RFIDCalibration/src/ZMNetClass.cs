/*
 * Talks to a network printer over TCP, turning each asynchronous socket call into a blocking wait
 * with a timeout. The connect, send and receive callbacks all signal one shared ManualResetEvent,
 * and received data collects in one shared list through a fixed buffer, so an instance must run
 * one exchange at a time. The status query connects, sends a fixed query, gathers the reply and
 * turns it into an integer or a negative error code. The send method connects the same way and
 * then writes raw bytes synchronously.
 */
namespace RFIDCalibration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;

    public class ZMNetClass
    {
        /// <summary>
        /// Reset before each asynchronous step and set by its callback; a wait that times out
        /// simply continues.
        /// </summary>
        private ManualResetEvent operationDone;
        /// <summary>
        /// Collects the bytes of one reply across chained receives; it is cleared before each
        /// receive starts.
        /// </summary>
        private List<byte> receivedBytes;
        /// <summary>
        /// Receive chunk of 1024 bytes, reused for every receive call.
        /// </summary>
        private byte[] receiveBuffer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetPrinterStatusByNet(string printerip, int timeoutms)
        {
            // -201 means no address was given.
            if (string.IsNullOrEmpty(printerip))
            {
                return -201;
            }
            string str = "";
            Socket socket = null;
            try
            {
                // IPAddress.Parse throws on text that is not an IP literal, such as a host name,
                // which lands in the catch and returns -203.
                IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(printerip), 59100);
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // These timeouts bound only synchronous socket calls; the asynchronous steps below
                // are bounded by WaitOne instead.
                socket.SendTimeout = timeoutms;
                socket.ReceiveTimeout = timeoutms;
                this.operationDone.Reset();
                socket.BeginConnect(remoteEP, new AsyncCallback(this.ConnectCallback), socket);
                // The WaitOne result is ignored; socket.Connected decides, so a timeout and a
                // refused connection both end in -202.
                this.operationDone.WaitOne(timeoutms, false);
                if (socket.Connected)
                {
                    this.operationDone.Reset();
                    byte[] bytes = Encoding.ASCII.GetBytes("~HQES");
                    socket.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, new AsyncCallback(this.SendCallback), socket);
                    // The send wait is not checked; the receive is started whether or not the send
                    // has completed.
                    this.operationDone.WaitOne(timeoutms, false);
                    // The list is cleared before BeginReceive because the callback appends to it.
                    this.receivedBytes.Clear();
                    this.operationDone.Reset();
                    socket.BeginReceive(this.receiveBuffer, 0, this.receiveBuffer.Length, SocketFlags.None, new AsyncCallback(this.ReceiveCallback), socket);
                    this.operationDone.WaitOne(timeoutms, false);
                    if (this.receivedBytes.Count > 0)
                    {
                        // The reply is decoded as UTF-8; any bytes still arriving after the wait
                        // ends are not included.
                        string str2 = Encoding.UTF8.GetString(this.receivedBytes.ToArray());
                        if (!string.IsNullOrEmpty(str2))
                        {
                            str = str2;
                        }
                    }
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                    // -204 remains when the printer connected but returned no usable reply.
                    int num2 = -204;
                    if (!string.IsNullOrEmpty(str))
                    {
                        try
                        {
                            // int.Parse accepts surrounding whitespace and a sign, so a reply of
                            // "12" returns 12.
                            num2 = int.Parse(str);
                        }
                        catch
                        {
                            byte[] buffer = Encoding.ASCII.GetBytes(str);
                            // When the reply is not a number, the result is the code of its first
                            // character: "ABC" gives 65, and a non-ASCII first character is
                            // encoded as '?' and gives 63.
                            num2 = buffer[0];
                        }
                    }
                    return num2;
                }
                // Closing also abandons a connect still pending, so it cannot complete later.
                socket.Close();
                return -202;
            }
            catch(Exception)
            {
                if (socket != null)
                {
                    socket.Close();
                }
                // -203 covers any exception, including a bad address or a socket error during the
                // exchange.
                return -203;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SendBytestoPrinterByNet(string printerip, byte[] data, int timeoutms)
        {
            // A null or empty address fails at once, with no socket created.
            if ((printerip == null) || (printerip.Length == 0))
            {
                return false;
            }
            Socket socket = null;
            try
            {
                // This uses a different fixed port from the status query.
                IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(printerip), 9100);
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.SendTimeout = timeoutms;
                socket.ReceiveTimeout = timeoutms;
                this.operationDone.Reset();
                socket.BeginConnect(remoteEP, new AsyncCallback(this.ConnectCallback), socket);
                this.operationDone.WaitOne(timeoutms, false);
                if (socket.Connected)
                {
                    // The send is synchronous and bounded by SendTimeout; true only means Send
                    // returned without throwing, not that the printer accepted the data.
                    socket.Send(data);
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                    return true;
                }
                socket.Close();
                return false;
            }
            catch(Exception)
            {
                if (socket != null)
                {
                    socket.Close();
                }
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectCallback(IAsyncResult result)
        {
            // EndConnect failures are swallowed; the caller detects failure through
            // socket.Connected, and finally always releases the waiter.
            try
            {
                ((Socket) result.AsyncState).EndConnect(result);
            }
            catch(Exception)
            {
            }
            finally
            {
                this.operationDone.Set();
            }
        }

        /// <summary>
        /// Completes the send and always signals the waiter; any send error is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendCallback(IAsyncResult result)
        {
            try
            {
                ((Socket) result.AsyncState).EndSend(result);
            }
            catch(Exception)
            {
            }
            finally
            {
                this.operationDone.Set();
            }
        }

        /// <summary>
        /// Appends each chunk to receivedBytes and either starts another receive or signals
        /// completion; any exception also signals, so the waiter is never left until timeout by an
        /// error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReceiveCallback(IAsyncResult result)
        {
            try
            {
                Socket asyncState = (Socket) result.AsyncState;
                int num = asyncState.EndReceive(result);
                if (num > 0)
                {
                    for (int i = 0; i < num; i++)
                    {
                        this.receivedBytes.Add(this.receiveBuffer[i]);
                    }
                    // A full buffer means more data may follow, so another receive is chained: a
                    // 1324-byte reply arrives as 1024 then 300, and the shorter chunk ends the
                    // wait.
                    if (num == this.receiveBuffer.Length)
                    {
                        asyncState.BeginReceive(this.receiveBuffer, 0, this.receiveBuffer.Length, SocketFlags.None, new AsyncCallback(this.ReceiveCallback), asyncState);
                    }
                    else
                    {
                        this.operationDone.Set();
                    }
                }
                else
                {
                    // Zero bytes means the printer closed the connection, so the collected bytes
                    // are final.
                    this.operationDone.Set();
                }
            }
            catch(Exception)
            {
                this.operationDone.Set();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZMNetClass()
        {
            // The event starts unsignaled; each operation resets it before starting anyway.
            this.operationDone = new ManualResetEvent(false);
            this.receivedBytes = new List<byte>();
            this.receiveBuffer = new byte[0x400];
        }
    }
}
