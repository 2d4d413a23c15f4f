namespace Dorroza.Device.Services.Refresh
{
    /// <summary>
    /// Issues a peer connection change.
    /// </summary>
    public class PeerConnectionChange
    {
        /// <summary>
        /// Values are fixed at construction, so one notice always describes a single device and one
        /// connected state.
        /// </summary>
        private readonly bool _connected;
        private readonly int _device;

        /// <summary>
        /// Indicates whether the device is connected.
        /// </summary>
        public bool Connected => _connected;

        /// <summary>
        /// Indicates the connected device.
        /// </summary>
        public int Device => _device;

        /// <summary>
        /// Creates a new PeerConnectionChange.
        /// </summary>
        public PeerConnectionChange(int device, bool connected)
        {
            _connected = connected;
            _device = device;
        }
    }
}
