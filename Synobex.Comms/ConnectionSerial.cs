/*
 * Implements a connection over a serial port. The constructor opens the port named by the
 * detector's ConnectionInfo at 115200 baud, 8 data bits, no parity, one stop bit and no handshake,
 * saves that port name as Default_Com_Port, starts a background receive thread, marks the link
 * connected and sends QDIAG. The receive thread polls the port, either splits text into lines or
 * accumulates binary in the base class buffers, and raises the events. Sends write straight to the
 * port, and timeouts or I/O errors close the connection and are reported through
 * OnConnectionError. Close stops the thread, closes the port and disposes the base terminal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using System.Windows.Forms;

namespace Synobex.Comms
{
    /// <summary>
    /// Serial detector Connection class
    /// </summary>
    public class ConnectionSerial : Connection
    {


        private System.IO.Ports.SerialPort _serialPort;
        private Thread ReceiveThread;
        /// <summary>
        /// Set true before the receive thread starts; Close clears it to ask the loop to exit.
        /// </summary>
        private volatile bool ReceiveThreadRunning = false;


        #region Public

        #region Constructors

        public ConnectionSerial(Detector Device)
        {

            // Rejects detectors of other connection types. An IOException from opening the port
            // propagates to the caller, and the receive thread is started only after the port is
            // open.
            if (Device.ConnectionType != ConnectionTypes.Serial)
            {
                throw new Exception("Trying to connect a non serial detector to the serial connection class");

            }
            _ConnectedDetector = Device;

            // ConnectionInfo must be a string holding the port name, or this cast fails.
            _serialPort = new System.IO.Ports.SerialPort((string)Device.ConnectionInfo, 115200, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);

            _serialPort.Handshake = System.IO.Ports.Handshake.None;
            // A write that exceeds these 1000 ms timeouts is handled in SendBytes and SendCommand
            // by closing the connection.
            _serialPort.ReadTimeout = 1000;
            _serialPort.WriteTimeout = 1000;

            try
            {
                _serialPort.Open();
                new Settings().SetSetting("Default_Com_Port", (string)(Device.ConnectionInfo));
            }
            catch (IOException e)
            {
                throw e;


            }

            ReceiveThread = new Thread(new ThreadStart(ReceiveThreadMethod));
            ReceiveThread.IsBackground = true;
            ReceiveThreadRunning = true;
            ReceiveThread.Start();

            // Must be true before the Send below; otherwise SendCommand would only raise
            // OnConnectionError.
            _IsConnected = true;


            // Goes through Send, so the receive buffers are flushed and any failure is dropped.
            Send("QDIAG\r");


        }
        #endregion

        #region Communication

        public override void Close()
        {
            // Stop the Receive Thread
            ReceiveThreadRunning = false;
            // Waits up to 20 × 100 ms = 2 s for the receive thread to leave its loop, then aborts
            // it if it is still alive.
            for (int i = 0; i < 20; i++)
            {
                Thread.Sleep(100);
                if (!ReceiveThread.IsAlive)
                    break;
            }
            if (ReceiveThread != null && ReceiveThread.IsAlive)
                ReceiveThread.Abort();
            if (_serialPort.IsOpen)
            {
                _serialPort.Close();
            }
            _IsConnected = false;
            base.Close();
        }

        public override void SendBytes(byte[] Data, bool FlushBuffer)
        {

            // Writes only while connected. Timeouts and I/O errors call Close, which stops the
            // receive thread and the port, and are reported without rethrowing; other exceptions
            // are only reported. When not connected, it raises OnConnectionError and also throws.
            if (_IsConnected)
            {
                if (FlushBuffer)
                {
                    FlushReceiveBuffers();
                }
                try
                {
                    _serialPort.Write(Data, 0, Data.Length);
                }
                catch (TimeoutException e)
                {
                    Close();
                    
                    _IsConnected = false;
                    PerformConnectionError(e);
                }
                catch (IOException e)
                {
                    Close();

                    _IsConnected = false;
                    PerformConnectionError(e);
                }
                catch (Exception e)
                {
                    PerformConnectionError(e);

                }
            }
            else
            {
                IOException e = new IOException("Not Connected");
                PerformConnectionError(e);
                throw e;
            }


        }

        public override void SendCommand(string Data, bool FlushBuffer)
        {
            // Same flow as SendBytes, but writes the string with SerialPort.Write, which uses
            // ASCII by default. Data is echoed to the debug terminal even after a failed write.
            if (_IsConnected)
            {
                if (FlushBuffer)
                {
                    FlushReceiveBuffers();
                }
                try
                {
                    _serialPort.Write(Data);
                }
                catch (TimeoutException e)
                {
                    Close();

                    _IsConnected = false;
                    PerformConnectionError(e);
                }
                catch (IOException e)
                {
                    Close();

                    _IsConnected = false;
                    PerformConnectionError(e);
                }
                catch (Exception e)
                {
                    PerformConnectionError(e);

                }
                AddSentText(Data);
            }
            else
            {
                IOException e = new IOException("Not Connected");
                PerformConnectionError(e);
                throw e;
            }
        }

        #endregion

        #endregion


        /// <summary>
        /// Polls BytesToRead, reads up to 1024 bytes at a time, and hands each read to
        /// OnReceivedRawBytes before the mode-specific handling. CurrentString carries an
        /// incomplete line over to the next read.
        /// </summary>
        private void ReceiveThreadMethod()
        {
            // Setup Receive Thread as its own function
            // To read from the serial port and distribute data

            byte[] CurrentBuffer = new byte[1024];
            string CurrentString = "";
            int CurrentLength = 0;   //how many chars are in the buffer


            while (ReceiveThreadRunning)
            {
                while (PortBytesToRead() > 0)
                {
                    try
                    {
                        // A read failure marks the link lost and leaves the inner loop; the outer
                        // loop then exits at the connection check after its sleep.
                        CurrentLength = _serialPort.Read(CurrentBuffer, 0, CurrentBuffer.Length);
                    }
                    catch (Exception e)
                    {
                        _IsConnected = false;
                        PerformConnectionError(e);
                        break;

                    }
                    PerformReceivedRawBytes(CurrentBuffer, CurrentLength);

                    // Prepare the read data
                    if (_CurrentReceiveMode == ReceiveMode.Text)
                    {
                        // Each chunk is decoded as ASCII and appended, so a line split across
                        // reads is joined here.
                        string temp = System.Text.Encoding.ASCII.GetString(CurrentBuffer, 0, CurrentLength);
                        CurrentString += temp;
                        AddReceiveText(temp);

                        // Split current string by end character
                        int pos = 0;
                        // With '\r' as the end character, "A1\rB2" yields "A1" now and keeps "B2"
                        // for the next read.
                        while ((pos = CurrentString.IndexOf(CommandEndCharacter)) > -1)
                        {
                            string command = CurrentString.Substring(0, pos);
                            CurrentString = CurrentString.Remove(0, pos + 1);

                            command = command.Replace("\r", "");
                            command = command.Replace("\n", "");

                            // Add message to the queue and distribute it
                            lock (BufferCommands)
                            {
                                BufferCommands.Enqueue(command);
                            }

                            PerformReceivedCommands(command);
                        }
                    }
                    else if (_CurrentReceiveMode == ReceiveMode.Binary)
                    {
                        // if data won't fit in remaining buffer space flag buffer as full

                        // if we have enough space in the buffer then add data to it and increment counter

                        if (_BufferBytesCurrentPosition + CurrentLength <= BufferBytesMaxSize)
                        {
                            // A read that fits, up to the last byte of BufferBytes, is appended.
                            // With 4096 bytes and position 4000, a 97-byte read is left out and
                            // the full flag is set. A later smaller read that fits clears it again.
                            _BufferBytesFull = false;

                            Buffer.BlockCopy(CurrentBuffer, 0, BufferBytes, _BufferBytesCurrentPosition, CurrentLength);
                            _BufferBytesCurrentPosition += CurrentLength;
                        }
                        else
                        {
                            _BufferBytesFull = true;
                        }

                        // and preform event with the data
                        byte[] sendData = new byte[CurrentLength];
                        // OnReceivedBytes gets its own copy trimmed to the bytes read, whether or
                        // not they fitted in BufferBytes.
                        Buffer.BlockCopy(CurrentBuffer, 0, sendData, 0, CurrentLength);
                        PerformReceivedBytes(sendData);
                    }

                }
                // Delay thread
                Thread.Sleep(_ReceiveThreadDelay);

                // Stop when the connection has been lost
                if (!_IsConnected)
                    break;
            }

            // The thread closes the port itself on exit, so a lost link is released even if Close
            // is never called.
            if (_serialPort.IsOpen)
            {
                _serialPort.Close();
            }

        }

        /// <summary>
        /// BytesToRead, or 0 with the link marked lost when the port has gone, for example when
        /// the serial device is removed.
        /// </summary>
        private int PortBytesToRead()
        {
            try
            {
                return _serialPort.BytesToRead;
            }
            catch (Exception e)
            {
                _IsConnected = false;
                PerformConnectionError(e);
                return 0;
            }
        }
    }
}
