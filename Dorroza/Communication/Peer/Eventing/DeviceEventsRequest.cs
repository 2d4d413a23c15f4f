using System.Text.Json.Serialization;
using Dorroza.Json;

namespace Dorroza.Communication.Peer.Eventing
{
    /// <summary>
    ///Describes an event request needed by a device.
    /// </summary>
    public class DeviceEventsRequest
    {
        /// <summary>
        /// Business date of events requested.
        /// </summary>
        private readonly DateOnly _businessDate;

        /// <summary>
        /// Device that is the source of the events requests.
        /// </summary>
        private readonly byte _device;

        /// <summary>
        /// Event information about which events are needed.
        /// </summary>
        private readonly List<DeviceEventTypeInfo> _neededEvents;

        /// <summary>
        /// Business date of events requested. 
        /// </summary>
        [JsonConverter(typeof(DateOnlyConverter))]
        public DateOnly BusinessDate => _businessDate;

        /// <summary>
        /// Device that owns the events requested.
        /// </summary>
        public byte Device => _device;

        /// <summary>
        /// Collection of event type information describing the next event needed per type.
        /// </summary>
        public List<DeviceEventTypeInfo> NeededEvents => _neededEvents;

        /// <summary>
        /// Creates a new <see cref="DeviceEventsRequest"/>.
        /// </summary>
        /// <param name="businessDate">Business date of requested events.</param>
        /// <param name="device">Device requesting events.</param>
        /// <param name="neededEvents">Event information describing the needed event information.</param>
        public DeviceEventsRequest(DateOnly businessDate, byte device, List<DeviceEventTypeInfo> neededEvents)
        {
            // Values are kept as given. The list is held by reference and not copied, so later
            // changes by the caller show through NeededEvents. The constructor parameters match
            // the property names, so System.Text.Json can deserialize through this constructor.
            // DateOnly needs the converter because .NET 6 serialization has no built-in support
            // for it.
            _businessDate = businessDate;
            _device = device;
            _neededEvents = neededEvents;
        }
    }
}
