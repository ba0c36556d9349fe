/*
 * Stand-in for the members of 32feet.NET 3.x (InTheHand.Net.Personal) that Synobex.Comms calls.
 * There is no Bluetooth radio here: the radio exists when the environment variable
 * SYNOBEX_BLUETOOTH names devices as "NAME=host:port" pairs separated by ';'. Discovery returns
 * those devices, pairing only remembers them in this process, and a serial-port connection to a
 * device is a TCP connection to its endpoint.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace InTheHand.Net
{
    public class BluetoothAddress
    {
        internal readonly int Index;

        internal BluetoothAddress(int index)
        {
            Index = index;
        }

        public override bool Equals(object obj)
        {
            BluetoothAddress other = obj as BluetoothAddress;
            return other != null && other.Index == Index;
        }

        public override int GetHashCode()
        {
            return Index;
        }

        public override string ToString()
        {
            return Index.ToString("X12");
        }
    }
}

namespace InTheHand.Net.Bluetooth
{
    public enum RadioMode
    {
        PowerOff,
        Connectable,
        Discoverable
    }

    public class BluetoothRadio
    {
        /// <summary>
        /// Devices named by SYNOBEX_BLUETOOTH, in order: name and "host:port".
        /// </summary>
        internal static List<string[]> Devices
        {
            get
            {
                List<string[]> devices = new List<string[]>();
                string list = Environment.GetEnvironmentVariable("SYNOBEX_BLUETOOTH") ?? "";
                foreach (string entry in list.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = entry.Split('=');
                    if (parts.Length == 2)
                        devices.Add(parts);
                }
                return devices;
            }
        }

        internal static readonly List<BluetoothAddress> Remembered = new List<BluetoothAddress>();

        public static bool IsSupported
        {
            get { return Devices.Count > 0; }
        }

        public static BluetoothRadio PrimaryRadio
        {
            get { return IsSupported ? new BluetoothRadio() : null; }
        }

        /// <summary>
        /// Setting Mode only stores the value here; in 32feet it changes the radio's mode.
        /// </summary>
        public RadioMode Mode { get; set; }
    }

    public static class BluetoothService
    {
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }

    public static class BluetoothSecurity
    {
        /// <summary>
        /// The pin is ignored and true is always returned; the 32feet call really pairs and can
        /// return false.
        /// </summary>
        public static bool PairRequest(BluetoothAddress device, string pin)
        {
            lock (BluetoothRadio.Remembered)
            {
                if (!BluetoothRadio.Remembered.Contains(device))
                    BluetoothRadio.Remembered.Add(device);
            }
            return true;
        }

        public static bool RemoveDevice(BluetoothAddress device)
        {
            lock (BluetoothRadio.Remembered)
            {
                return BluetoothRadio.Remembered.Remove(device);
            }
        }
    }
}

namespace InTheHand.Net.Sockets
{
    using InTheHand.Net.Bluetooth;

    public class BluetoothDeviceInfo
    {
        private readonly string _DeviceName;
        private readonly BluetoothAddress _DeviceAddress;

        internal BluetoothDeviceInfo(string name, BluetoothAddress address)
        {
            _DeviceName = name;
            _DeviceAddress = address;
        }

        public string DeviceName
        {
            get { return _DeviceName; }
        }

        public BluetoothAddress DeviceAddress
        {
            get { return _DeviceAddress; }
        }

        /// <summary>
        /// Refresh and Update do nothing here, so the name stays the one from the environment
        /// variable; in 32feet they re-read the device's details.
        /// </summary>
        public void Refresh()
        {
        }

        public void Update()
        {
        }
    }

    public class BluetoothClient : IDisposable
    {
        private TcpClient client;

        /// <summary>
        /// InquiryLength is only stored; DiscoverDevices returns at once without waiting for an
        /// inquiry.
        /// </summary>
        public TimeSpan InquiryLength { get; set; }

        /// <summary>
        /// Returns the named devices: remembered (paired) ones when remembered or authenticated is
        /// asked for, the others when unknown is asked for.
        /// </summary>
        public BluetoothDeviceInfo[] DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown)
        {
            List<BluetoothDeviceInfo> found = new List<BluetoothDeviceInfo>();
            List<string[]> devices = BluetoothRadio.Devices;
            for (int i = 0; i < devices.Count && found.Count < maxDevices; i++)
            {
                BluetoothAddress address = new BluetoothAddress(i + 1);
                bool paired;
                lock (BluetoothRadio.Remembered)
                {
                    paired = BluetoothRadio.Remembered.Contains(address);
                }
                if (paired ? (authenticated || remembered) : unknown)
                    found.Add(new BluetoothDeviceInfo(devices[i][0], address));
            }
            return found.ToArray();
        }

        /// <summary>
        /// The service guid is ignored: any listed address gets a TCP connection to its endpoint.
        /// </summary>
        public void Connect(BluetoothAddress address, Guid service)
        {
            List<string[]> devices = BluetoothRadio.Devices;
            if (address.Index < 1 || address.Index > devices.Count)
                throw new SocketException((int)SocketError.HostNotFound);
            string[] endpoint = devices[address.Index - 1][1].Split(':');
            client = new TcpClient();
            client.Connect(endpoint[0], int.Parse(endpoint[1]));
        }

        public bool Connected
        {
            get { return client != null && client.Connected; }
        }

        public NetworkStream GetStream()
        {
            return client.GetStream();
        }

        public void Close()
        {
            if (client != null)
                client.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }
}

namespace InTheHand.Net.Ports
{
    // Namespace imported by ConnectionSearch_Bluetooth; none of its members are called.
    internal static class NamespaceHolder
    {
    }
}

namespace InTheHand.Windows.Forms
{
    // Namespace imported by ConnectionBluetooth; none of its members are called.
    internal static class NamespaceHolder
    {
    }
}
