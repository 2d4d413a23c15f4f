using System.Text.Json.Serialization;
using Dorroza.Json;

namespace Dorroza.Communication.Peer.Eventing
{
    /// <summary>
    /// Summarizes a collection of events summaries for only the specified business date.
    /// </summary>
    public class EventBusinessDateSummary
    {
        /// <summary>
        /// Business date for the summary
        /// </summary>
        private readonly DateOnly _businessDate;

        /// <summary>
        /// Per event type summaries.
        /// </summary>
        private readonly List<EventTypeSummary> _types;

        /// <summary>
        /// Business date for the summary
        /// </summary>
        [JsonConverter(typeof(DateOnlyConverter))]
        public DateOnly BusinessDate => _businessDate;

        /// <summary>
        /// Per event type summaries.
        /// </summary>
        public List<EventTypeSummary> Types => _types;

        /// <summary>
        /// Creates a new <see cref="EventBusinessDateSummary"/>.
        /// </summary>
        /// <param name="businessDate">Business date of the summary</param>
        /// <param name="types">Per event type summaries.</param>
        public EventBusinessDateSummary(DateOnly businessDate, List<EventTypeSummary> types)
        {
            // The list is held by reference and not copied. The parameter names match the
            // properties so System.Text.Json can bind them when deserializing. The business date
            // goes through DateOnlyConverter.
            _businessDate = businessDate;
            _types = types;
        }
    }
}
