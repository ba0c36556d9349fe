/*
 * Runs a device search on a background thread and creates connections to the detectors it finds.
 * SearchStart resets the result list and starts SearchThreadMethod, which picks a ConnectionSearch
 * implementation for ConnectionType and initialises it. It then calls PerformSearchIteration
 * repeatedly, appending each batch to Detectors and raising OnSearchFound per device, until the
 * search reports completion or SearchEnd clears the running flag. All search events are raised on
 * the search thread. Connect builds the serial or Bluetooth connection for the same
 * ConnectionType.
 */
using System;
using System.Threading;

namespace Synobex.Comms
{
    /// <summary>
    /// Main Connection Initaliser used to search and create connections
    /// For detectors
    /// </summary>
    public class ConnectionInitaliser
    {
        public delegate void SearchFound_EventHandler(Detector NewDetector);
        public delegate void SearchComplete_EventHandler();
        public delegate void SearchError_EventHandler(Exception e);
        public delegate void SearchStopped_EventHandler();


        private ConnectionTypes _ConnectionType;
        /// <summary>
        /// Array.Resize replaces this array for each batch, so an array obtained from Detectors
        /// earlier does not see later additions.
        /// </summary>
        Detector[] _Detectors = new Detector[0];
        /// <summary>
        /// Set true on the search thread once its search class exists. It is cleared on completion,
        /// on failure to start, or by SearchEnd.
        /// </summary>
        private bool _SearchRunning = false;

        protected bool _SearchTerminateAfterFirstResult = false;
        /// <summary>
        /// Passed only to the serial search; defaults to 1.
        /// </summary>
        private int SearchTimeout = 1;

        public Thread SearchThread;

        private ConnectionSearch SearchClass;

        #region Public

        #region Properties

        public ConnectionTypes ConnectionType
        {
            get { return _ConnectionType; }
            set { _ConnectionType = value; }

        }
        public bool SearchRunning
        {
            get { return _SearchRunning; }
        }

        public Detector[] Detectors
        {
            get { return _Detectors; }
        }

        public bool SearchTerminateAfterFirstResult
        {
            get
            {
                return _SearchTerminateAfterFirstResult;
            }
            set
            {
                _SearchTerminateAfterFirstResult = value;
            }
        }

        public int SearchTimeoutInSeconds
        {
            get
            {
                return SearchTimeout;
            }
            set
            {
                SearchTimeout = value;
            }
        }

        #endregion

        #region Events
        public event SearchFound_EventHandler OnSearchFound;

        public event SearchComplete_EventHandler OnSearchComplete;

        public event SearchError_EventHandler OnSearchError;

        public event SearchStopped_EventHandler OnSearchStopped;
        #endregion

        #endregion

        #region Search Methods

        public void SearchStart(string SearchString)
        {
            // Throws if a search is already running. The running flag itself is set on the new
            // thread, after its search class is created.
            if (_SearchRunning)
            {
                throw new ApplicationException("Search already running");
            }

            // Reset Search DetectorList
            _Detectors = new Detector[0];

            SearchThread = new Thread(new ParameterizedThreadStart(SearchThreadMethod));
            SearchThread.IsBackground = true;
            SearchThread.Start(SearchString);


        }

        public void SearchEnd()
        {
            // Clearing the flag lets the loop exit after its current iteration. The method then
            // waits up to 2 s; only if the thread is still running does it abort it, raise
            // OnSearchComplete and clean up the search class, ignoring cleanup errors.
            if (_SearchRunning)
            {
                _SearchRunning = false;
                // waits upto 2 seconds for thread to end
                for (int i = 0; i < 20; i++)
                {
                    Thread.Sleep(100);
                    if (!SearchThread.IsAlive)
                        break;
                }
                // A thread that left its loop has raised OnSearchComplete and cleaned up itself.
                if (!SearchThread.IsAlive)
                    return;
                SearchThread.Abort();

                if (OnSearchComplete != null)
                {
                    OnSearchComplete();
                }
                try
                {
                    SearchClass.CleanupSearch();
                }
                catch { }
                
            }
            else
            {
                // When no search is marked running, only a still-alive thread is aborted, and no
                // events are raised.
                if ((SearchThread != null) && SearchThread.IsAlive)
                    SearchThread.Abort();
       
            }

        }

        private void SearchThreadMethod(object SearchStringObject)
        {
            #region Initiailse Search
            // Only Bluetooth and Serial are handled, and the first-result option is passed only to
            // the serial search.
            switch (ConnectionType)
            {
                case ConnectionTypes.Bluetooth:
                    SearchClass = new ConnectionSearch_Bluetooth();
                    break;

                case ConnectionTypes.Serial:
                    SearchClass = new ConnectionSearch_Serial(SearchTimeoutInSeconds);
                    SearchClass.SearchTerminateAfterFirstResult = SearchTerminateAfterFirstResult;
                    break;

                default:
                    throw new ApplicationException("Invalid Search on Connection Type");
            }
            SearchClass.SearchString = (string)SearchStringObject;
            _SearchRunning = true;
            try
            {
                // A false result means the search did not start, so OnSearchStopped is raised
                // instead of OnSearchComplete; an exception raises OnSearchError. In both cases
                // CleanupSearch is not called.
                if (!SearchClass.InitaliseSearch())
                {
                    _SearchRunning = false;
                    if (OnSearchStopped != null)
                    {
                        OnSearchStopped();
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                _SearchRunning = false;
                if (OnSearchError != null)
                {
                    OnSearchError(e);
                }
                return;

            }
            #endregion

            #region Search Loop
            while (_SearchRunning)
            {
                Detector[] NewDetectors = SearchClass.PerformSearchIteration();
                if ((NewDetectors != null) && (NewDetectors.Length > 0))
                {
                    int OldLengthOfArray = Detectors.Length;
                    // With 2 stored and 3 new detectors, the array grows to 5 and the new ones are
                    // written at indexes 2, 3 and 4, each announced as it is stored.
                    Array.Resize(ref _Detectors, Detectors.Length + NewDetectors.Length);
                    foreach (Detector Dev in NewDetectors)
                    {
                        Detectors[OldLengthOfArray] = Dev;
                        if (OnSearchFound != null)
                        {
                            OnSearchFound(Dev);
                        }

                        OldLengthOfArray++;
                    }

                }
                // The search class decides when it is done; otherwise only SearchEnd stops this
                // loop.
                if (SearchClass.SearchComplete)
                {
                    _SearchRunning = false;
                }

            }
            if (OnSearchComplete != null)
            {
                OnSearchComplete();
            }
            // Reached only on the normal exit from the loop, after OnSearchComplete.
            SearchClass.CleanupSearch();
            #endregion
        }
        #endregion


        /// <summary>
        /// Uses this object's ConnectionType, not the detector's, and each constructor throws if
        /// the two disagree. Returns null for other types, and connection failures propagate from
        /// the constructors.
        /// </summary>
        public Connection Connect(Detector Device)
        {
            // Connect to a device and return an connection object
            switch (ConnectionType)
            {
                case ConnectionTypes.Bluetooth:

                    return new ConnectionBluetooth(Device);


                case ConnectionTypes.Serial:

                    return new ConnectionSerial(Device);
                    

                default:
                    break;

            }
            return null;
        }
    }

}
