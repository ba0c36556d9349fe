/*
 * Holds the state and helpers shared by the serial and Bluetooth connections. A subclass's receive
 * thread fills either BufferCommands (text lines) or BufferBytes (binary), depending on
 * CurrentReceiveMode, and raises events through the Perform methods. Outgoing data goes through
 * Send, which calls the subclass's SendCommand or SendBytes with the receive buffers flushed and
 * drops any exception. WaitForCommand builds a request and reply exchange on top of this: it
 * sends, then polls BufferCommands on the calling thread while pumping Windows messages. The mode
 * setters use it with a Retry/Cancel prompt, and sent and received text is echoed to a Terminal
 * that Close disposes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Windows.Forms;

namespace Synobex.Comms
{
    /// <summary>
    /// Abstract base connection class.  Gives base members to serial and bluetooth connection derived classes
    /// </summary>
    public abstract class Connection
    {

        /// <summary>
        /// Text splits incoming data into lines queued on BufferCommands, and Binary appends it
        /// into BufferBytes. Off matches neither branch in the receive threads, so in that mode
        /// data only reaches OnReceivedRawBytes.
        /// </summary>
        public enum ReceiveMode { Binary, Text, Off }

        public delegate void ReceivedCommand_EventHandler(string Command);
        public delegate void ReceivedBytes_EventHandler(byte[] Data);
        /// <summary>
        /// Receives the reused read buffer and the count of valid bytes at its start. The array
        /// contents are overwritten by the next read.
        /// </summary>
        public delegate void ReceivedRawBytes_EventHandler(byte[] Data, int count);
        public delegate void ConnectionError_EventHandler(Exception e);


        protected Detector _ConnectedDetector;
        /// <summary>
        /// Debug terminal that echoes sent and received text; this class owns it and disposes it in
        /// Close.
        /// </summary>
        private Terminal term = new Terminal();

        protected bool _IsConnected = false;
        protected ReceiveMode _CurrentReceiveMode = ReceiveMode.Text;
        /// <summary>
        /// Milliseconds the receive threads sleep between polls of the port or stream.
        /// </summary>
        protected int _ReceiveThreadDelay = 10;
        /// <summary>
        /// Milliseconds WaitForCommand waits when no timeout is given. The wait is polled in 10 ms
        /// steps, so 2000 gives 200 polls.
        /// </summary>
        protected int _DefaultTimeout = 2000;
        /// <summary>
        /// Receive threads cut text at this character and strip any remaining CR or LF from each
        /// line. With the default '\r', the input "OK\r\n" yields "OK", and the '\n' is carried
        /// into the next line, where it is removed.
        /// </summary>
        protected char _CommandEndCharacter = '\r';
        /// <summary>
        /// Binary-mode fill state. The position counts bytes written into BufferBytes, and the full
        /// flag is set when a read did not fit and was left out of the buffer.
        /// </summary>
        protected bool _BufferBytesFull = false;
        protected int _BufferBytesCurrentPosition = 0;
        /// <summary>
        /// Completed text lines in arrival order. The receive thread fills this queue and
        /// WaitForCommand dequeues from it on the caller's thread, each under a lock on the queue.
        /// </summary>
        public Queue<string> BufferCommands = new Queue<string>();
        /// <summary>
        /// Binary-mode accumulation buffer, 4096 bytes by default; the receive thread copies each
        /// read in at BufferBytesCurrentPosition.
        /// </summary>
        public byte[] BufferBytes = new byte[4096];


        #region Properties

        public bool DebugTerminalVisible
        {
            get { return term.ConsoleVisible; }
            set { term.ConsoleVisible = value; }
        }


        public Detector ConnectedDetector
        {
            get { return _ConnectedDetector; }
        }

        public ReceiveMode CurrentReceiveMode
        {
            get { return _CurrentReceiveMode; }
            set { _CurrentReceiveMode = value; }
        }

        public int ReceiveThreadDelay
        {
            get { return _ReceiveThreadDelay; }
            set { _ReceiveThreadDelay = value; }
        }

        public int DefaultTimeout
        {
            get { return _DefaultTimeout; }
            set { _DefaultTimeout = value; }
        }

        public char CommandEndCharacter
        {
            get { return _CommandEndCharacter; }
            set { _CommandEndCharacter = value; }

        }

        public bool IsConnected
        {
            get { return _IsConnected; }
        }

        public event ReceivedCommand_EventHandler OnReceivedCommand;

        public event ReceivedBytes_EventHandler OnReceivedBytes;

        public event ReceivedRawBytes_EventHandler OnReceivedRawBytes;

        public event ConnectionError_EventHandler OnConnectionError;

        public int BufferBytesMaxSize
        {
            get { return BufferBytes.Length; }
            // Setting the size replaces the array. Shrinking keeps the first value bytes of the
            // old array, where received bytes start; for example, 4096 to 1024 copies old bytes
            // 0..1023. Growing copies the whole old array to the front and leaves the rest zero.
            // The position and full flag are not changed.
            set
            {
                byte[] newArray = new byte[value];
                int copyStart = 0;
                int copyLength = 0;
                if (value < BufferBytes.Length)
                {
                    copyLength = value;
                    copyStart = 0;

                }
                else
                {
                    copyLength = BufferBytes.Length;
                    copyStart = 0;
                }
                Buffer.BlockCopy(BufferBytes, copyStart, newArray, 0, copyLength);
                BufferBytes = newArray;
            }
        }

        public bool BufferBytesFull
        {
            get { return _BufferBytesFull; }
            set { _BufferBytesFull = value; }
        }

        public int BufferBytesCurrentPosition
        {
            get { return _BufferBytesCurrentPosition; }
            set { _BufferBytesCurrentPosition = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Disposes the debug terminal. Overrides stop their receive thread and close the link
        /// before calling this.
        /// </summary>
        public virtual void Close()
        {
            term.Dispose();
        }

        #region Event Performs
        /// <summary>
        /// Each Perform method raises its event only when a handler is attached. It runs on the
        /// calling thread, which for received data is the subclass's receive thread.
        /// </summary>
        protected void PerformReceivedBytes(byte[] Data)
        {
            if (OnReceivedBytes != null)
            {
                OnReceivedBytes(Data);
            }
        }

        protected void PerformReceivedCommands(string Command)
        {
            if (OnReceivedCommand != null)
            {
                OnReceivedCommand(Command);
            }
        }

        protected void PerformReceivedRawBytes(byte[] Data, int count)
        {
            if (OnReceivedRawBytes != null)
            {
                OnReceivedRawBytes(Data, count);
            }
        }

        protected void PerformConnectionError(Exception e)
        {
            if (OnConnectionError != null)
            {
                OnConnectionError(e);
            }
        }
        #endregion
        #endregion

        #region Communications Wrappers

        /// <summary>
        /// Sends text with the receive buffers flushed first. Every exception from SendCommand,
        /// including its "Not Connected" IOException, is caught and dropped, so failures reach
        /// callers only through OnConnectionError.
        /// </summary>
        public void Send(string Data)
        {
            try
            {
                SendCommand(Data, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Byte counterpart of the text Send: it flushes first and drops any exception from
        /// SendBytes.
        /// </summary>
        public void Send(byte[] Data)
        {
            try
            {
                SendBytes(Data, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Implementations write Data to the link, flushing the receive buffers first when
        /// FlushBuffer is true. When not connected, they raise OnConnectionError and throw an
        /// IOException.
        /// </summary>
        public abstract void SendCommand(string Data, bool FlushBuffer);

        public abstract void SendBytes(byte[] Data, bool FlushBuffer);
        #endregion

        #region Command Wrappers

        /// <summary>
        /// This is only here until a better method for temporal mode can be created
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool SetTemporalMode(bool status)
        {
            string res;
            // Sends TMODE 1 or TMODE 0 and waits for a line containing the same text. On a null or
            // empty result the user is asked; Retry calls this method again, so the prompt repeats
            // until a reply arrives, and Cancel returns false.
            if (status)
            {
                res = WaitForCommand("TMODE 1\r", "TMODE 1");
            }
            else
            {
                res = WaitForCommand("TMODE 0\r", "TMODE 0");
            }
            if (res == null || res == "")
            {
                DialogResult dr = MessageBox.Show("Unable to set Temporal mode.", "", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (dr == DialogResult.Retry)
                    return SetTemporalMode(status);
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// This is only here until a better method for variance mode can be created
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool SetVarianceMode(bool status)
        {
            string res;
            // Same exchange and Retry/Cancel loop as SetTemporalMode, using the VMODE command.
            if (status)
            {
                res = WaitForCommand("VMODE 1\r", "VMODE 1");
            }
            else
            {
                res = WaitForCommand("VMODE 0\r", "VMODE 0");
            }

            if (res == null || res == "")
            {
                DialogResult dr = MessageBox.Show("Unable to set Variance mode.", "", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (dr == DialogResult.Retry)
                    return SetVarianceMode(status);
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// This is only here until a better method for emode can be created
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool SetEMode(bool status)
        {
            string res;
            // Same exchange and Retry/Cancel loop as SetTemporalMode, using the EMODE command.
            if (status)
            {
                res = WaitForCommand("EMODE 1\r", "EMODE 1");
            }
            else
            {
                res = WaitForCommand("EMODE 0\r", "EMODE 0");
            }
            if (res == null || res == "")
            {

                DialogResult dr = MessageBox.Show("Unable to set EMode.", "", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (dr == DialogResult.Retry)
                    return SetEMode(status);
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Uses DefaultTimeout as the wait in milliseconds.
        /// </summary>
        public string WaitForCommand(string Command, string StartOfResponseToWaitFor)
        {
            return WaitForCommand(Command, StartOfResponseToWaitFor, DefaultTimeout);
        }

        /// <summary>
        /// In Text mode, sending flushes BufferCommands, so lines received earlier cannot match.
        /// The method then polls every 10 ms for Timeout/10 passes and returns the first line
        /// containing StartOfResponseToWaitFor if one arrives within those passes, otherwise
        /// null. For example, a Timeout of 2000 allows 200 passes, about 2 s plus the time spent
        /// processing messages.
        /// </summary>
        public string WaitForCommand(string Command, string StartOfResponseToWaitFor, int Timeout)
        {
            string res = "";
            Timeout /= 10;
            try
            {
                SendCommand(Command, true);
            }
            catch (IOException)
            {
                return null;
            }
            // Each pass dequeues at most one line. A non-matching line is discarded, and an empty
            // queue sets res to "" so the loop keeps waiting.
            while ((!res.Contains(StartOfResponseToWaitFor)) && Timeout > 0)
            {
                lock (BufferCommands)
                {
                    if (BufferCommands.Count > 0)
                    {
                        res = BufferCommands.Dequeue();
                    }
                    else
                    {
                        res = "";
                    }
                }
                // DoEvents keeps the UI responsive during the wait, which also lets other UI
                // handlers run before this method returns.
                Application.DoEvents();
                Thread.Sleep(10);
                Timeout--;
            }
            // A link lost during the wait is reported through OnConnectionError before returning.
            if (!_IsConnected)
                PerformConnectionError(new IOException("Disconnected"));
            if (res.Contains(StartOfResponseToWaitFor))
                return res;
            else
                return null;
        }

        /// <summary>
        /// Clears only the store for the current mode. Text empties the queue; Binary swaps in a
        /// zeroed array of the same size and resets the position and full flag; Off does nothing.
        /// </summary>
        public void FlushReceiveBuffers()
        {
            if (_CurrentReceiveMode == ReceiveMode.Text)
            {
                lock (BufferCommands)
                {
                    BufferCommands.Clear();
                }
            }
            else if (_CurrentReceiveMode == ReceiveMode.Binary)
            {
                BufferBytes = new byte[BufferBytes.Length];
                _BufferBytesCurrentPosition = 0;
                _BufferBytesFull = false;
            }
        }
        #endregion

        /// <summary>
        /// Echoes to the debug terminal; subclasses call these for sent commands and decoded
        /// received text.
        /// </summary>
        protected void AddSentText(string data)
        {
            term.SentData(data);
        }

        protected void AddReceiveText(string data)
        {
            term.ReceivedData(data);
        }

    }
}
