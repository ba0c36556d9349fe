using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using InTheHand.Net.Sockets;
using Synobex.Comms;
using Xunit;

namespace Synobex.Tests
{
    /// <summary>
    /// Starts the detector stand-in (one port for the Bluetooth radio, one behind the serial line
    /// /dev/ttyUSB7) and names the Bluetooth device for the radio stand-in.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        public const string Pty = "/dev/ttyUSB7";
        public const string ScanName = "PELNELIO-SITE-01";
        public readonly int BluetoothPort = FreePort();
        public readonly int SerialPort = FreePort();
        private readonly Process detector;
        private readonly Process line;

        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "Synobex.slnx")))
                    dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        public StandIns()
        {
            detector = Start("mono", Path.Combine(Root, "stubs/Detector/bin/Debug/net48/DetectorStandIn.exe") + " --name PELNELIO-TEST-07 " + BluetoothPort + " " + SerialPort);
            for (int i = 0; i < 100 && Ask("WELNONEX\r", "PELNELIO") == null; i++)
                Thread.Sleep(100);
            line = Start("bash", Path.Combine(Root, "stubs/serial-line.sh") + " " + Pty + " " + SerialPort);
            for (int i = 0; i < 100 && !File.Exists(Pty); i++)
                Thread.Sleep(100);
            Environment.SetEnvironmentVariable("SYNOBEX_BLUETOOTH", ScanName + "=127.0.0.1:" + BluetoothPort);
            // The startup window checks for updates when a closing view shows it: keep that local.
            new Settings().SetSetting("Update_Server", "ftp://127.0.0.1:" + FreePort() + "/640/");
        }

        public static Process Start(string file, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process process = Process.Start(info);
            process.BeginOutputReadLine();
            return process;
        }

        /// <summary>
        /// Ends a process with SIGTERM, so socat and the serial line remove their pty links.
        /// </summary>
        public static void Stop(Process process)
        {
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            process.WaitForExit(5000);
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Asks the detector directly, on a connection of its own, and returns the first reply line
        /// containing the expected text, or null.
        /// </summary>
        public string Ask(string command, string expect)
        {
            try
            {
                using (TcpClient client = new TcpClient("127.0.0.1", BluetoothPort))
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 3000;
                    byte[] bytes = Encoding.ASCII.GetBytes(command);
                    stream.Write(bytes, 0, bytes.Length);
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string reply;
                    while ((reply = reader.ReadLine()) != null)
                        if (reply.Contains(expect))
                            return reply;
                }
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
            return null;
        }

        /// <summary>
        /// Opens the Bluetooth link the way the startup window does, through ConnectionInitaliser.
        /// </summary>
        public Connection Connect()
        {
            ConnectionInitaliser initaliser = new ConnectionInitaliser();
            initaliser.ConnectionType = ConnectionTypes.Bluetooth;
            BluetoothDeviceInfo device = new BluetoothClient().DiscoverDevices(255, true, true, true)[0];
            return initaliser.Connect(new Detector(ScanName, device.DeviceAddress, ConnectionTypes.Bluetooth));
        }

        public void Dispose()
        {
            Stop(line);
            detector.Kill();
        }
    }

    [CollectionDefinition("StandIns")]
    public class StandInsCollection : ICollectionFixture<StandIns>
    {
    }

    public static class Reflect
    {
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Any).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, Any).Invoke(target, args);
        }
    }
}
