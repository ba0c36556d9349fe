/*
 * Runs Bluetooth inquiries through 32feet.NET and reports devices whose name starts with the
 * search string, connecting to each new one to read its programmed name with AT commands.
 * InitaliseSearch clears the found list and attempt count, requires a radio, and makes the local
 * radio discoverable. Each PerformSearchIteration runs one 5-second inquiry, skips names shaped
 * like MAC addresses and names already reported, and returns the new detectors.
 * DetectorsFoundSoFar persists across iterations, so a device whose name matches an earlier result
 * is not reported twice. The search ends after a non-empty scan with no MAC-shaped names, or after
 * three scans that were empty or contained such names.
 */
using System;
using System.Collections.Generic;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using InTheHand.Net.Ports;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Collections;

namespace Synobex.Comms
{
    /// <summary>
    /// Bluetooth implementation of the ConnectionSearch base class.
    /// </summary>
    class ConnectionSearch_Bluetooth : ConnectionSearch
    {
        /// <summary>
        /// Detectors reported so far in this search. It is cleared only by InitaliseSearch and
        /// CleanupSearch.
        /// </summary>
        private ArrayList DetectorsFoundSoFar = new ArrayList();
        /// <summary>
        /// Three empty scans, or scans containing MAC-shaped names, end the search.
        /// </summary>
        private const int FoundNothingMaxAttempts = 3;
        private int FoundNothingCount;



        //Проверка занесено ли устройство в список найденных
        private bool AlreadyExists(string FriendlyName)
        {
            // Linear scan by exact name. Stored detectors carry the programmed name when it was
            // read and also the scan name, so a device is matched by either.
            for (int i = 0; i < DetectorsFoundSoFar.Count; i++)
            {
                if (((Detector)DetectorsFoundSoFar[i]).FriendlyName == FriendlyName)
                {
                    return (true);
                }
            }

            return (false);
        }

        /// <summary>
        /// Initialser for the Bluetooth search method.
        /// </summary>
        /// <returns>True if the search can proceed, otherwise false.</returns>
        public override bool InitaliseSearch()
        {
            // Reset so each search gets its own three attempts.
            FoundNothingCount = 0;

            // Обнулить массив промежуточных устройств
            DetectorsFoundSoFar.Clear();

            // If there's no radio, it's clearly no use trying to proceed.
            if (BluetoothRadio.IsSupported == false)
            {
                // This throws instead of returning false, so the caller gets an exception rather
                // than a failed start.
                throw new System.IO.IOException("Unsupported or not connected Bluetooth device.");
            }

            // Set the radio to discoverable.
            BluetoothRadio.PrimaryRadio.Mode = RadioMode.Discoverable;

            // Sort out the device list if necessary.
            FixPorts.FixBluetoothDevices(SearchString);

            return (true);
        }

        /// <summary>
        /// Perform an iteration of the device search.
        /// </summary>
        /// <returns>An array of detected devices.</returns>
        //Инициализация процедуры поиска Bluetooth устройств
        public override Detector[] PerformSearchIteration()
        {
            // A new client is created and disposed for every iteration.
            using (BluetoothClient c = new BluetoothClient())
            {
                // Set the discovery probe ('inquiry') length - 5 seconds seems to work well here.
                // Originally set it to 10.24, but some transceivers took too long to wake up from standby so few were
                // ever found.
                
                c.InquiryLength = new TimeSpan(0, 0, 5);

                // Find all the devices...
                // Производим поиск блютуз устройств
                // Сигнатура метода DiscoverDevices(Int32, Boolean, Boolean, Boolean)
                BluetoothDeviceInfo[] DiscoveredDevices = c.DiscoverDevices(255, false, false, true);

                //Если procedure вернула не пустой массив
                if (DiscoveredDevices != null && DiscoveredDevices.Length > 0)
                {
                    // Any MAC-shaped name in this scan makes the scan count toward
                    // FoundNothingMaxAttempts, even when matching devices were also returned.
                    int NumberOfDeviceThatCannotBeConnectTo = 0;
                    // Walk all the found devices and produce a list of the ones that are the required type.
                    ArrayList FixedDeviceList = new ArrayList();

                    //Перебираем массив найденных устройств
                    foreach (BluetoothDeviceInfo device in DiscoveredDevices)
                    {
                        // In OBD mode, names are set to return MAC address - can't connect to these 
                        if (device.DeviceName != null)
                        {
                            // Checks only that the first colon is at index 2 and the next at index
                            // 5, as in a name beginning "AB:CD:EF". Such devices are counted but
                            // never added.
                            if ((device.DeviceName.IndexOf(':') == 2) && (device.DeviceName.IndexOf(':', 3) == 5))
                            {
                                //Если имя устройства содержит буквенные символы XX:XX:XX - нельзя установить соединение, и вероятно мы в режиме диагностики
                                device.Refresh();
                                device.Update();
                                NumberOfDeviceThatCannotBeConnectTo++;
                            }
                            // See if we already know about this one.
                            // Look for a Bluetooth friendly name that starts with the search string.
                            else if (device.DeviceName.StartsWith(SearchString) && (!AlreadyExists(device.DeviceName)))
                            {
                                device.Refresh();
                                device.Update();
                                // A temporary detector with the scan name, used only to connect in
                                // UpdateBluetoothName.
                                Detector SearchedDetector = new Detector(device.DeviceName, device.DeviceAddress, ConnectionTypes.Bluetooth);
                                Detector FixedDetector;
                                try
                                {
                                    // Read the actual programmed BT name to see if we can patch up its name.
                                    string ActualBluetoothName = "";

                                    // This blocks for several seconds (fixed sleeps alone total
                                    // about 3.6 s) and may show dialogs. Any exception it throws
                                    // falls through to the catch below.
                                    ActualBluetoothName = UpdateBluetoothName(SearchedDetector);

                                    // Create a 'Detector' object using the Bluetooth friendly name,
                                    // or the scan name when the user cancelled reading it.
                                    FixedDetector = new Detector(ActualBluetoothName ?? device.DeviceName, device.DeviceAddress,
                                        ConnectionTypes.Bluetooth);
                                }
                                catch
                                {
                                    // We couldn't read the BT name - accept the one given back by the scan.
                                    // Create a 'Detector' object using the Bluetooth friendly name.
                                    FixedDetector = new Detector(device.DeviceName, device.DeviceAddress,
                                        ConnectionTypes.Bluetooth);
                                }

                                // The detector goes into both lists: the one returned by this
                                // iteration and the cumulative one checked by AlreadyExists.
                                FixedDeviceList.Add(FixedDetector);
                                DetectorsFoundSoFar.Add(FixedDetector);
                                // The scan name too, as a programmed name may differ from it.
                                DetectorsFoundSoFar.Add(SearchedDetector);
                            }
                        }
                    }

                    // Return the filtered list of Bluetooth detectors.
                    Detector[] FixedFilteredDeviceList = new Detector[FixedDeviceList.Count];
                    // The result may be an empty array rather than null when devices were seen but
                    // none matched.
                    for (int i = 0; i < FixedDeviceList.Count; i++)
                    {
                        FixedFilteredDeviceList[i] = (Detector)FixedDeviceList[i];
                    }

                    // Example: a scan with two matching devices and no MAC-shaped names ends the
                    // search at once. A scan containing a MAC-shaped name keeps searching until
                    // the third such or empty scan.
                    if (NumberOfDeviceThatCannotBeConnectTo > 0)
                    {
                        FoundNothingCount++;

                        if (FoundNothingCount >= FoundNothingMaxAttempts)
                        {
                            _SearchComplete = true;
                        }
                    }
                    else
                    {
                        // The search also ends here when devices were seen but none matched the
                        // search string.
                        _SearchComplete = true;
                    }

                    return FixedFilteredDeviceList;
                }
                else
                {
                    // An empty or null discovery result counts toward the same limit.
                    FoundNothingCount++;

                    if (FoundNothingCount >= FoundNothingMaxAttempts)
                    {
                        _SearchComplete = true;
                    }
                }
            }

            // Null is returned only when discovery found no devices at all.
            return null;
        }

        public override void CleanupSearch()
        {
            DetectorsFoundSoFar.Clear();
        }
        /// <summary>
        /// Методом можно попытаться получить имя bluetooth модуля непосредственно на самом модуле
        /// </summary>
        private string UpdateBluetoothName(Detector _detector)
        {
            ConnectionBluetooth BT = new ConnectionBluetooth(_detector);
            bool NeedsResetDIAG = false;
            bool NeedsResetDCF = false;

            //Функцию отдаём в цикл событий, чтобы программа продолжала получать обработку в основном цикле - не тормозилась
            Application.DoEvents();

            // The first probe sends a carriage return and waits up to 500 ms for "X". The "-"
            // probe runs only if that returns null, so at most one reset flag is set.
            string Name = BT.WaitForCommand("\r", "X", 500);
            if (Name != null)
            {
                if (Name.Contains("X"))
                {
                    NeedsResetDCF = true;
                }
            }
            else
            {
                Name = BT.WaitForCommand("\r", "-", 500);
                if (Name != null)
                {
                    if (Name.Contains("-"))
                    {
                        NeedsResetDIAG = true;
                    }
                }
            }

            // Bluetooth firmware in diagnostic mode can really mess stuff up, so put it in quiet mode.
            BT.WaitForCommand("QDIAG\r", "QUIET", 1000);

            // Give the Bluetooth a wake up call
            System.Threading.Thread.Sleep(1250);
            
            // Just give it 'a bit more time' in case its just waking up.
            for (int i = 0; i < 3; i++)
            {
                // Three rounds of about 300 ms each, pumping the message loop around each send.
                // Replies to "!" are not read.
                Application.DoEvents();
                System.Threading.Thread.Sleep(150);
                BT.Send("!"); // Just test the radio to avoid modality being out.
                Application.DoEvents();
                System.Threading.Thread.Sleep(150);
            }

            // Enter AT mode to get the current BT name set - note that it must be the REAL name or no connection will be made
            // to the detected device in the first place.
            //Вошли в AT mode, чтобы понять какое имя BT установилось
            System.Threading.Thread.Sleep(1250);
            // Two tries, each using the two-argument WaitForCommand; the cancel path is reached
            // only if both return null.
            Name = BT.WaitForCommand("AT\r", "OK");
            if (Name == null)
            {
                Name = BT.WaitForCommand("AT\r", "OK");
                if (Name == null)
                {
                    // Try to return BT to normal mode...
                    //Попытка сделать возврат Bluetooth в нормальный режим
                    BT.Send("ATO\r");
                    BT.Close();

                    // Retry restarts the whole sequence recursively with a new
                    // ConnectionBluetooth. Each retry adds a stack frame, and only choosing Cancel
                    // stops it.
                    DialogResult Response =
                        MessageBox.Show("Error reading Bluetooth name. Unable to put the Bluetooth into AT mode.", "",
                            MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                    if (Response == DialogResult.Retry)
                    {
                        return UpdateBluetoothName(_detector);
                    }
                    else
                    {
                        // This null goes back to PerformSearchIteration, which then uses the
                        // scan name.
                        return null;
                    }
                }
            }

            //--- Bluetooth в режиме AT ---
            //Пытаемся получить имя Bluetooth драйвера, если что-то не получается снова повторяем
            Name = BT.WaitForCommand("AT+BTN?\r", "\"");
            // The name reply is expected to contain a double quote. A null reply is handled like
            // the AT failure above.
            if (Name == null)
            {
                // Try to return BT to normal mode...
                //Попытка сделать возврат Bluetooth в нормальный режим
                BT.Send("ATO\r");
                BT.Close();

                DialogResult Response =
                    MessageBox.Show("Error reading Bluetooth name. Unable to query Bluetooth name.", "",
                        MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                if (Response == DialogResult.Retry)
                {
                    return UpdateBluetoothName(_detector);
                }
                else
                {
                    return null;
                }
            }

            //Очищаем названия устройства от ковычек вырезанием и как то разбираем в массив по -
            if (Name[0] == '"')
            {
                Name = Name.Substring(1); // Trim leading "
            }
            if (Name[Name.Length - 1] == '"')
            {
                Name = Name.Remove(Name.Length - 1); // Trim trailing "
            }
            // The split yields at most three pieces, so hyphens beyond the second stay in the
            // third. Example: "AB-CD-EF-GH" rebuilds unchanged, "A-B" becomes "A-B-", and a name
            // without a hyphen is left as it is.
            string[] BTid = Name.Split(new char[] {'-'}, 3);
            if (BTid.Length >= 2)
            {
                Name = BTid[0] + "-" + BTid[1] + "-";
            }
            if (BTid.Length >= 3)
            {
                Name += BTid[2];
            }

            // Finished - all kosher - return to data mode.
            // Выходим из режима Bluetooth в режим данных
            BT.Send("ATO\r");
            // Short pauses separate the data-mode command from the two carriage returns.
            System.Threading.Thread.Sleep(100);
            
            // Send a something to bring an exited EasySet back up - don't worry if the connection is lost or anything like
            // that, it's not important...
            BT.Send("\r"); // BT Doesn't allow exit of binary mode with '~CR~' when it's got DC power

            System.Threading.Thread.Sleep(100);

            BT.Send("\r"); // BT Doesn't allow exit of binary mode with '~CR~' when it's got DC power

            // Force back to the correct flags.
            //Переводим bluetooth в нужный режим
            if (NeedsResetDIAG)
            {
                // The flag recorded by the first probes is restored only after returning to data
                // mode; at most one of these two commands is sent.
                BT.Send("ZDIAG\r");
            }
            if (NeedsResetDCF)
            {
                BT.Send("DCFON\r");
            }

            // The failure paths above close the connection before asking.
            BT.Close();

            return (Name);
        }
    }
}
