/*
 * Implements a connection over the Bluetooth serial-port service using 32feet.NET. The constructor
 * requests pairing with the address in the detector's ConnectionInfo, connects a BluetoothClient
 * to the SerialPort service, takes its NetworkStream with 1000 ms timeouts, starts a background
 * receive thread and marks the link connected. The receive thread polls DataAvailable and splits
 * or accumulates data the same way the serial class does. Text commands are ASCII-encoded and
 * passed to SendBytes, so both send paths share one write and error path. Close stops the thread,
 * closes the client and disposes the base terminal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;
using InTheHand.Windows.Forms;
using System.Windows.Forms;
using System.IO;

namespace Synobex.Comms
{
    /// <summary>
    /// Bluetooth detector Connection class
    /// </summary>

    public class ConnectionBluetooth : Connection
    {
        /// <summary>
        /// Created with the instance; the constructor connects it, and either Close or the receive
        /// thread closes it.
        /// </summary>
        private BluetoothClient bc = new BluetoothClient();
        private NetworkStream _stream;
        private Thread ReceiveThread;
        /// <summary>
        /// Set true before the receive thread starts; Close clears it to ask the loop to exit.
        /// </summary>
        private volatile bool ReceiveThreadRunning;

        public ConnectionBluetooth(Detector Device)
        {
            // Setup the connection

            if (Device.ConnectionType != ConnectionTypes.Bluetooth)
            {
                // Rejects detectors of other connection types. A SocketException from pairing or
                // connecting propagates, and in that case no receive thread is started.
                throw new Exception("Trying to connect a non bluetooth detector to the bluetooth connection class");
            }
            _ConnectedDetector = Device;

            // Connect Bluetoth and check for errors
            BluetoothAddress TargetAddress = (BluetoothAddress)Device.ConnectionInfo;

            try
            {
                // ConnectionInfo must hold a BluetoothAddress. Pairing is requested before the
                // connection to the SerialPort service is made.
                BluetoothSecurity.PairRequest(TargetAddress, "1452");
                bc.Connect(TargetAddress, BluetoothService.SerialPort);
            }
            catch (SocketException e)
            {
                bc.Close();
                throw e;
            }

            // The stream is used for both reading and writing; its 1000 ms timeouts bound each
            // blocking call.
            _stream = bc.GetStream();
            _stream.ReadTimeout = 1000;
            _stream.WriteTimeout = 1000;

            // Run the Receive Thread
            ReceiveThread = new Thread(new ThreadStart(ReceiveThreadMethod));
            ReceiveThread.IsBackground = true;
            ReceiveThreadRunning = true;
            ReceiveThread.Start();

            // Unlike the serial class, no command is sent on connect.
            _IsConnected = true;

        }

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

            // The client is closed only if it is still connected, since the receive thread may
            // already have closed it.
            if (bc.Connected)
                bc.Close();

            _IsConnected = false;
            base.Close();
        }

        public override void SendBytes(byte[] Data, bool FlushBuffer)
        {
            // Writes only while connected. Timeouts and I/O errors mark the link lost, call Close
            // and are reported without rethrowing; other exceptions are only reported. When not
            // connected, it raises OnConnectionError and also throws.
            if (_IsConnected)
            {
                if (FlushBuffer)
                {
                    FlushReceiveBuffers();
                }
                try
                {
                    _stream.Write(Data, 0, Data.Length);
                }
                catch (TimeoutException e)
                {
                    _IsConnected = false;
                    Close();
                    PerformConnectionError(e);
                }
                catch (IOException e)
                {
                    _IsConnected = false;

                    Close();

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
            byte[] outBytes;
            if (_IsConnected)
            {
                // Encoding.ASCII replaces characters outside ASCII with '?'.
                outBytes = System.Text.Encoding.ASCII.GetBytes(Data);
                try
                {
                    // SendBytes handles flushing and its own write errors; the catches here cover
                    // what it lets out, such as its "Not Connected" IOException. Data is echoed to
                    // the debug terminal afterwards either way.
                    SendBytes(outBytes, FlushBuffer);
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

        #region Receive Thread Method

        /// <summary>
        /// Same loop as the serial receive thread, but reads from the NetworkStream while
        /// DataAvailable is true.
        /// </summary>
        private void ReceiveThreadMethod()
        {
            // Setup Receive Thread as its own function
            // To read from the bluetooth adaptor and distribute data

            byte[] CurrentBuffer = new byte[1024];
            string CurrentString = "";
            int CurrentLength = 0;   //how many chars are in the buffer

            while (ReceiveThreadRunning)
            {
                while (_stream.DataAvailable)
                {
                    try
                    {
                        // Reads up to 1024 bytes. Errors mark the link lost and leave the inner
                        // loop, and the outer loop then exits at the connection check.
                        CurrentLength = _stream.Read(CurrentBuffer, 0, CurrentBuffer.Length);
                    }
                    catch (Exception e)
                    {
                        _IsConnected = false;
                        PerformConnectionError(e);
                        break;
                    }

                    PerformReceivedRawBytes(CurrentBuffer, CurrentLength);

                    if (_CurrentReceiveMode == ReceiveMode.Text)
                    {
                        // Prepare the read data
                        string temp = System.Text.Encoding.ASCII.GetString(CurrentBuffer, 0, CurrentLength);
                        // ASCII chunks are joined in CurrentString so that lines split across
                        // reads are reassembled.
                        CurrentString += temp;
                        AddReceiveText(temp);

                        // Split current string by end character
                        int pos = 0;
                        while ((pos = CurrentString.IndexOf(CommandEndCharacter)) > -1)
                        {
                            string command = CurrentString.Substring(0, pos);
                            CurrentString = CurrentString.Remove(0, pos + 1);

                            command = command.Replace("\r", "");
                            command = command.Replace("\n", "");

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
                            // Same capacity check as the serial class: a read that would pass the
                            // end of BufferBytes is left out and sets the full flag.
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
                        // OnReceivedBytes gets a copy trimmed to the bytes read, whether or not
                        // they fitted in BufferBytes.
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
            // Closes the client on exit, so a lost link is released even if Close is never called.
            if (bc.Connected)
                bc.Close();

        }
        #endregion
    }
}
