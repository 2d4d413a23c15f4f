using System.Text.Json.Serialization;
using Dorroza.Json;

namespace Dorroza.Communication.Peer.Eventing
{
    /// <summary>
    /// Requests the target to ignore the referenced event identifiers.
    /// </summary>
    public class IgnoreEventsRequest
    {
        /// <summary>
        /// Business date of the events to ignore.
        /// </summary>
        private readonly DateOnly _businessDate;

        /// <summary>
        /// Event identifiers to ignore.
        /// </summary>
        private readonly List<EventTypeIdentifiers> _events;

        /// <summary>
        /// Business date of the events to ignore.
        /// </summary>
        [JsonConverter(typeof(DateOnlyConverter))]
        public DateOnly BusinessDate => _businessDate;

        /// <summary>
        /// Event identifiers to ignore.
        /// </summary>
        public List<EventTypeIdentifiers> Events => _events;

        /// <summary>
        /// Creates a new <see cref="IgnoreEventsRequest"/>.
        /// </summary>
        /// <param name="businessDate">Business date of the events to ignore.</param>
        /// <param name="events">Event identifiers to ignore.</param>
        public IgnoreEventsRequest(DateOnly businessDate, List<EventTypeIdentifiers> events)
        {
            // The list is held by reference and not copied. The parameter names match the
            // properties for System.Text.Json constructor binding, and the business date is read
            // through DateOnlyConverter.
            _businessDate = businessDate;
            _events = events;
        }
    }
}
