/*
 * Defines the steps ConnectionInitaliser drives on its search thread: set SearchString, call
 * InitaliseSearch once (false means no search), call PerformSearchIteration until SearchComplete
 * is true or the search is ended, then call CleanupSearch.
 */
namespace Synobex.Comms
{
    internal abstract class ConnectionSearch
    {

        protected bool _SearchComplete = false;
        protected bool _SearchTerminateAfterFirstResult = false;
        public string SearchString;
        
        public bool SearchComplete
        {
            get { return _SearchComplete; }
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

        public abstract bool InitaliseSearch();
        /// <summary>
        /// Returns the detectors found in one pass; ConnectionInitaliser accepts null or an empty
        /// array when nothing new was found.
        /// </summary>
        public abstract Detector[] PerformSearchIteration();
        public abstract void CleanupSearch();
    }
}
