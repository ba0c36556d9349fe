/*
 * Tidies the machine's remembered links before a search: a saved default serial port that no
 * longer exists is forgotten, and the radio's remembered pairings of matching Bluetooth detectors
 * are removed so that the inquiry finds and pairs them afresh.
 */
using System;
using System.IO.Ports;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace Synobex.Comms
{
    public static class FixPorts
    {
        public static void FixSerialPorts()
        {
            Settings settings = new Settings();
            string DefaultComPort = settings.GetSetting("Default_Com_Port");
            if (!string.IsNullOrEmpty(DefaultComPort) && Array.IndexOf(SerialPort.GetPortNames(), DefaultComPort) < 0)
            {
                settings.SetSetting("Default_Com_Port", "");
            }
        }

        public static void FixBluetoothDevices(string SearchString)
        {
            using (BluetoothClient client = new BluetoothClient())
            {
                foreach (BluetoothDeviceInfo device in client.DiscoverDevices(255, false, true, false))
                {
                    if (device.DeviceName != null && device.DeviceName.StartsWith(SearchString))
                    {
                        BluetoothSecurity.RemoveDevice(device.DeviceAddress);
                    }
                }
            }
        }
    }
}
