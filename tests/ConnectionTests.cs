/*
 * Tests Connection's receive rules against a loopback TCP server that the Bluetooth stub discovers
 * as the device SCRIPT. ConnectToScript starts a one-connection server thread, points
 * SYNOBEX_BLUETOOTH at its port only while discovering, and wraps the found address in a
 * ConnectionBluetooth. Each reply is written in timed pieces, so the tests see whether Connection
 * joins partial text lines, skips lines it was not waiting for and times out. They also see
 * whether, in binary mode, it gathers raw bytes across reads without producing text lines.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using InTheHand.Net.Sockets;
using Synobex.Comms;
using Xunit;

namespace Synobex.Tests
{
    /// <summary>
    /// The receive and wait rules of Connection, against a scripted device that writes its replies
    /// in pieces.
    /// </summary>
    public class ConnectionTests
    {
        /// <summary>
        /// Serves one connection: for each command line received, writes the scripted pieces with a
        /// pause between them.
        /// </summary>
        private static Connection ConnectToScript(Func<string, byte[][]> script)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(delegate ()
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string command = "";
                    int c;
                    // A command ends at '\r' alone, and every other character, '\n' included, is
                    // added to the command, so the tests send each command with a bare '\r'.
                    while ((c = reader.Read()) >= 0)
                    {
                        if (c != '\r')
                        {
                            command += (char)c;
                            continue;
                        }
                        foreach (byte[] piece in script(command))
                        {
                            stream.Write(piece, 0, piece.Length);
                            // The 60 ms pause makes each piece arrive in its own read, so the
                            // client has to join partial lines or blocks.
                            Thread.Sleep(60);
                        }
                        command = "";
                    }
                }
                // The listener serves a single connection and stops once that client closes.
                listener.Stop();
            }) { IsBackground = true }.Start();

            string devices = Environment.GetEnvironmentVariable("SYNOBEX_BLUETOOTH");
            // The previous value is restored in finally so other tests keep their device list; the
            // Bluetooth stub re-reads the variable on each discovery and connect.
            Environment.SetEnvironmentVariable("SYNOBEX_BLUETOOTH", "SCRIPT=127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                // Up to 255 devices, paired or not, are asked for, so the single scripted device
                // is at [0] whatever its pairing state.
                BluetoothDeviceInfo device = new BluetoothClient().DiscoverDevices(255, true, true, true)[0];
                return new ConnectionBluetooth(new Detector("SCRIPT", device.DeviceAddress, ConnectionTypes.Bluetooth));
            }
            finally
            {
                Environment.SetEnvironmentVariable("SYNOBEX_BLUETOOTH", devices);
            }
        }

        private static byte[] Ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        [Fact]
        public void WaitForCommandJoinsSplitLinesSkipsOthersAndTimesOut()
        {
            // PING gets a stray "noise" line and then "PONG 1" split across two writes ("...PO"
            // and "NG 1\r\n"). WaitForCommand must skip "noise" and join the halves into the line
            // it returns. Any other command gets no reply.
            Connection con = ConnectToScript(command => command == "PING"
                ? new byte[][] { Ascii("noise\r\nPO"), Ascii("NG 1\r\n") }
                : new byte[0][]);
            Assert.Equal("PONG 1", con.WaitForCommand("PING\r", "PONG"));

            Stopwatch watch = Stopwatch.StartNew();
            // SILENT is never answered, so the call must give null after its 300 ms wait; the 250
            // to 2000 ms range allows for timer slack.
            Assert.Null(con.WaitForCommand("SILENT\r", "PONG", 300));
            Assert.InRange(watch.ElapsedMilliseconds, 250, 2000);
            con.Close();
        }

        [Fact]
        public void BinaryModeCollectsBytesAcrossReadsAndTextModeSplitsLinesAgain()
        {
            byte[] block = new byte[600];
            // i * 7 wraps modulo 256 (i = 40 gives 280, stored as 24), so the bytes vary and any
            // shifted or lost byte shows in the comparison.
            for (int i = 0; i < block.Length; i++)
                block[i] = (byte)(i * 7);
            // BLOCK gets the 600 bytes as writes of 250 and 350; any other command is echoed back
            // as "ECHO <command>".
            Connection con = ConnectToScript(command => command == "BLOCK"
                ? new byte[][] { SubArray(block, 0, 250), SubArray(block, 250, 350) }
                : new byte[][] { Ascii("ECHO " + command + "\r\n") });

            con.CurrentReceiveMode = Connection.ReceiveMode.Binary;
            // Flushed after the switch to binary so the byte position counts this block from zero.
            con.FlushReceiveBuffers();
            con.Send("BLOCK\r");
            // Polls for up to about 2 s (200 rounds of 10 ms) until both pieces have been
            // collected.
            for (int i = 0; i < 200 && con.BufferBytesCurrentPosition < block.Length; i++)
                Thread.Sleep(10);
            Assert.Equal(block.Length, con.BufferBytesCurrentPosition);
            Assert.Equal(block, SubArray(con.BufferBytes, 0, block.Length));
            // Binary data must not be cut into text lines.
            Assert.Empty(con.BufferCommands);

            con.CurrentReceiveMode = Connection.ReceiveMode.Text;
            // Back in text mode, lines are split again: "X\r" comes back as "ECHO X".
            Assert.Equal("ECHO X", con.WaitForCommand("X\r", "ECHO"));
            con.Close();
        }

        private static byte[] SubArray(byte[] data, int start, int length)
        {
            byte[] part = new byte[length];
            Buffer.BlockCopy(data, start, part, 0, length);
            return part;
        }
    }
}
