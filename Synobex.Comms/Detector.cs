/*
 * Describes one detector found by a search: the name shown to the user, the link details needed to
 * connect (a serial port name, or a Bluetooth address) and the kind of link.
 */
namespace Synobex.Comms
{
    /// <summary>
    /// Kinds of link a detector can be reached over.
    /// </summary>
    public enum ConnectionTypes
    {
        Bluetooth,
        Serial
    }

    /// <summary>
    /// A detector found by ConnectionInitaliser; ConnectionSerial expects ConnectionInfo to hold the
    /// port name and ConnectionBluetooth a BluetoothAddress.
    /// </summary>
    public class Detector
    {
        private string _FriendlyName;
        private object _ConnectionInfo;
        private ConnectionTypes _ConnectionType;

        public Detector()
        {
        }

        public Detector(string FriendlyName, object ConnectionInfo, ConnectionTypes Type)
        {
            _FriendlyName = FriendlyName;
            _ConnectionInfo = ConnectionInfo;
            _ConnectionType = Type;
        }

        public string FriendlyName
        {
            get { return _FriendlyName; }
        }

        public object ConnectionInfo
        {
            get { return _ConnectionInfo; }
        }

        public ConnectionTypes ConnectionType
        {
            get { return _ConnectionType; }
        }

        /// <summary>
        /// The startup list shows detectors by this text.
        /// </summary>
        public override string ToString()
        {
            return _FriendlyName;
        }
    }
}
