/*
 * Probes serial ports one at a time for a device that answers a poll with the search string.
 * InitaliseSearch builds the port list, with the default port first and COM ports in numeric
 * order, and starts a background thread that counts elapsed seconds. Each PerformSearchIteration
 * call handles one list entry: it opens the port at 115200 baud, writes up to four polls 250 ms
 * apart, and returns a one-element detector array on a match or null otherwise. After the last
 * entry, the search either ends because the timeout has passed or pauses 10 s and starts over.
 * InitaliseSearch must return true before PerformSearchIteration is called, since the port list is
 * only built there.
 */
using System;
using System.IO.Ports;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace Synobex.Comms
{
    /// <summary>
    /// Serial Port implementation of the ConnectionSearch base class.
    /// </summary>
    class ConnectionSearch_Serial : ConnectionSearch
    {
        /// <summary>
        /// Milliseconds, used both as the serial read and write timeout and as the pause between
        /// writing a poll and reading the reply.
        /// </summary>
        public const int SearchPollDelay = 250;
        /// <summary>
        /// Ports in probe order. Blank entries mark copies of the default port that were blanked
        /// after it moved to the front, and they are skipped.
        /// </summary>
        private string[] PortList;
        /// <summary>
        /// Index of the entry the next PerformSearchIteration call probes. It wraps to 0 after the
        /// last entry until the timeout has passed.
        /// </summary>
        private int CurrentPortListID;                  
        /// <summary>
        /// Polls written per port before giving up. With the 250 ms delay after each one, a silent
        /// port costs about one second.
        /// </summary>
        private int SearchPollAttempts = 4;
        private SerialPort _serialPort;
        /// <summary>
        /// Seconds. It is compared with CurrentSearchTime only when a full pass ends, so the search
        /// can overrun it by up to one pass plus the 10 s pause.
        /// </summary>
        private int SearchTimeout = 1;
        private Thread TimeoutTimer;
        /// <summary>
        /// Whole seconds counted by the timer thread. It is static, so every instance of this class
        /// shares it.
        /// </summary>
        private static int CurrentSearchTime;
        /// <summary>
        /// Loop flag for the timer thread. Once it is cleared, the thread exits after its current
        /// one-second sleep.
        /// </summary>
        private bool TimerRunning = true;

        public int SearchTimeoutInSeconds { get { return SearchTimeout; } set { SearchTimeout = value; } }

        public ConnectionSearch_Serial(int Timeout)
        {
            SearchTimeoutInSeconds = Timeout;
        }

        /// <summary>
        /// Initaliser method for the serial port search.
        /// </summary>
        /// <returns>True if the search can be performed, otherwise false</returns>
        public override bool InitaliseSearch()
        {
            Synobex.Comms.FixPorts.FixSerialPorts();

            // If no names come back, false is returned and no timer thread is started.
            PortList = System.IO.Ports.SerialPort.GetPortNames();
            if (PortList.Length > 0)
            {
                // Sort the ports 'numerically'...
                Array.Sort(PortList,
                    delegate(string strA, string strB)
                    {
                        // Only pairs where both names start with "COM" are compared by number, so
                        // COM10 sorts after COM2 instead of before it as in string order. Any
                        // other pair compares as equal.
                        if (strA.StartsWith("COM") && strB.StartsWith("COM"))
                        {
                            // Example: "COM10" gives 10 and "COM3" gives 3, so COM3 sorts first.
                            int A = int.Parse(strA.Substring(3));
                            int B = int.Parse(strB.Substring(3));
                            return (A.CompareTo(B));
                        }

                        return (0);
                    }
                    );

                // ...unless the user specifies a default COM port, in which case search that one first...
                string DefaultComPort = new Synobex.Comms.Settings().GetSetting("Default_Com_Port");
                // A null or empty setting means there is no default, and the sorted order is kept.
                if (DefaultComPort != null && DefaultComPort != "")
                {
                    // 1st reset all references to the default port
                    for (int i = 0; i < PortList.Length; i++)
                    {
                        // Matches are blanked rather than removed, so the array length stays
                        // fixed; PerformSearchIteration skips blank entries.
                        if (PortList[i] == DefaultComPort)
                        {
                            PortList[i] = ""; // Zap the ref..
                        }
                    }

                    // .. now put it at the front of the list
                    string[] NewPortList = new string[PortList.Length + 1];
                    // The copy shifts every entry up one place, freeing index 0. Example:
                    // ["COM1","COM3"] with default "COM3" becomes ["COM3","COM1",""]. The default
                    // goes first even when it is not among the detected ports; it then fails to
                    // open and counts as not found.
                    Array.Copy(PortList, 0, NewPortList, 1, PortList.Length);
                    NewPortList[0] = DefaultComPort;
                    // Encode a blank reference in the list for the default port.. this prevents duplicate
                    // checks later.
                    PortList = NewPortList;
                }

                // Reset so that a repeated InitaliseSearch starts again from the first entry.
                CurrentPortListID = 0;

                CurrentSearchTime = 0;
                TimeoutTimer = new Thread(TimeoutTimer_Tick);
                // Set true again because an earlier search may have cleared it before the new
                // thread starts reading it.
                TimerRunning = true;
                TimeoutTimer.Start();

                return (true);
            }

            return (false);
        }

        /// <summary>
        /// Запуск таймера отслеживания каналов связи с контроллерами
        /// </summary>
        private void TimeoutTimer_Tick()
        {
            while (TimerRunning)
            {
                Thread.Sleep(1000);
                CurrentSearchTime++;
            }
        }
        /// <summary>
        /// Остановка таймера отслеживания каналов связи с контроллерами 
        /// </summary>
        private void TimeoutTimer_Stop()
        {
            TimerRunning = false;
        }

        /// <summary>
        /// Perform an iteration of the device search.
        /// </summary>
        /// <returns>An array of detected devices.</returns>
        public override Detector[] PerformSearchIteration()
        {
            bool DeviceFound = false;
            Detector SearchedDetector = new Detector();
            // Set on any failure to open, write or read, and also when the port stays silent.
            bool ProbeFailed = false;

            // Blank entries go straight to the index advance below, without opening anything.
            if (PortList[CurrentPortListID] != "")
            {
                // A new port object is created for each probe and is disposed in the finally block
                // whatever happens.
                _serialPort = new SerialPort(PortList[CurrentPortListID], 115200, Parity.None, 8, StopBits.One);
                try
                {
                    // Set read and write timouts.
                    _serialPort.ReadTimeout = SearchPollDelay;
                    _serialPort.WriteTimeout = SearchPollDelay;
                    try
                    {
                        // Attempt to open the port.
                        _serialPort.Open();
                    }
                    catch (IOException)
                    {
                        ProbeFailed = true;
                    }
                    catch (ArgumentException)
                    {
                        ProbeFailed = true;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        ProbeFailed = true;
                    }
                    catch (Exception)
                    {
                        ProbeFailed = true;
                    }

                    if (!ProbeFailed)
                    {
                        int NumberOfPings = SearchPollAttempts;
                        // The loop ends after SearchPollAttempts polls, on any failure, or on the
                        // first match. A continue after a failed write or read skips the
                        // decrement, but the flag is now set, so the loop condition ends it.
                        while ((NumberOfPings > 0) && (!ProbeFailed && !DeviceFound))
                        {
                            // Write the command to the port.
                            try
                            {
                                _serialPort.Write("WELNONEX\r");
                            }
                            catch (IOException)
                            {
                                ProbeFailed = true;
                                continue;
                            }
                            catch (TimeoutException)
                            {
                                ProbeFailed = true; // Serial timeout - bad port number.
                                continue;
                            }
                            catch (Exception)
                            {
                                ProbeFailed = true;
                                break;
                            }

                            // Delay.
                            System.Threading.Thread.Sleep(SearchPollDelay);

                            // Look for a response
                            string SearchResult;
                            try
                            {
                                SearchResult = _serialPort.ReadExisting();
                            }
                            catch (IOException)
                            {
                                ProbeFailed = true;
                                continue;
                            }
                            catch (Exception)
                            {
                                ProbeFailed = true;
                                break;
                            }
                            // A match anywhere in the buffered reply counts, so extra characters
                            // around the search string are tolerated. ReadExisting returns only
                            // what arrived during the sleep above.
                            if (SearchResult != null && SearchResult.Contains(SearchString))
                            {
                                // The detector name joins the port and the search string, e.g.
                                // "COM3 - " followed by SearchString.
                                SearchedDetector = new Detector(PortList[CurrentPortListID] + " - " + SearchString,
                                                                              PortList[CurrentPortListID],
                                                                              ConnectionTypes.Serial);
                                DeviceFound = true;
                            }

                            NumberOfPings--;
                        }

                        if (!DeviceFound)
                        {
                            ProbeFailed = true;
                        }
                    }
                }
                finally
                {
                    // Dispose also closes an open port, so the next probe can open a port again.
                    _serialPort.Dispose();
                }
            }

            // The index advances whether or not this probe succeeded.
            CurrentPortListID++;
            if (CurrentPortListID >= PortList.Length)
            {

                // Зациклили проверку портов - запускаем на новую
                if (CurrentSearchTime >= SearchTimeoutInSeconds)
                {
                    TimeoutTimer_Stop();
                    _SearchComplete = true;
                }
                else
                {
                    // This blocks the calling thread for 10 s. Example: with three silent ports,
                    // each pass takes about 3 s plus this pause, and passes repeat until
                    // CurrentSearchTime reaches the timeout.
                    System.Threading.Thread.Sleep(10000);
                    CurrentPortListID = 0;
                }
            }

            // A device found on the last entry is still returned even if this same call also ended
            // the search on timeout.
            if (DeviceFound)
            {
                // Without this, probing continues through later passes, and the same port can be
                // reported again on every pass, because nothing here remembers earlier results.
                if (_SearchTerminateAfterFirstResult)
                {
                    TimeoutTimer_Stop();
                    _SearchComplete = true;
                }

                return (new Detector[] { SearchedDetector });
            }

            // Null, not an empty array, means nothing was found on this entry.
            return (null);
        }

        public override void CleanupSearch()
        {
            // Stops the timer thread of a search that ended before its timeout.
            TimeoutTimer_Stop();
            // The port is normally already disposed at the end of each iteration. The null check
            // covers cleanup before any iteration has run.
            if (_serialPort != null)
            {
                if (_serialPort.IsOpen)
                {
                    _serialPort.Close();
                }
            }
        }
    }


}
