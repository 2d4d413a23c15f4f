using System.Text.Json.Serialization;
using Dorroza.Json;

namespace Dorroza.Communication.Peer.Eventing
{
    /// <summary>
    /// Details for sending events across the communication layer.
    /// </summary>
    public class EventInfo
    {
        /// <summary>
        /// Business Date of the event.
        /// </summary>
        [JsonConverter(typeof(DateOnlyConverter))]
        public DateOnly BusinessDate { get; set; }

        /// <summary>
        /// Data associated with the command.
        /// </summary>
        public string CommandData { get; set; }

        /// <summary>
        /// Qualified name of command associated with event.
        /// </summary>
        public string CommandType { get; set; }

        /// <summary>
        /// Qualified type name describing the type of event.
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// Device the reported the event.
        /// </summary>
        public byte Device { get; set; }

        /// <summary>
        /// Sequence of the event.
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// Time the event was reported.
        /// </summary>
        public DateTimeOffset Time { get; set; }

        /// <summary>
        /// Version identifier of business rules in place when the event was raised.
        /// </summary>
        public int Version { get; set; }
    }
}
