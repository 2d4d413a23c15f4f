using Dorroza.State.Eventing;

namespace Dorroza.Communication.Peer.Eventing
{
    /// <summary>
    /// Represents one or many <see cref="EventIdentifier"/>s from a business date that the
    /// identifiers describe.
    /// </summary>
    public class EventTypeIdentifiers
    {
        /// <summary>
        /// Identifiers describing a location in the event store.
        /// </summary>
        private readonly List<EventIdentifier> _events;

        /// <summary>
        /// Type of events described by all of the contained identifiers.
        /// </summary>
        private readonly string _type;

        /// <summary>
        /// Identifiers describing a location in the event store.
        /// </summary>
        public List<EventIdentifier> Events => _events;

        /// <summary>
        /// Type of events described by all of the contained identifiers.
        /// </summary>
        public string Type => _type;

        /// <summary>
        /// Creates a new <see cref="EventTypeIdentifiers"/>.
        /// </summary>
        /// <param name="type">Type of events described by all of the contained identifiers.</param>
        /// <param name="events">Identifiers describing a location in the event store.</param>
        public EventTypeIdentifiers(string type, List<EventIdentifier> events)
        {
            // The list is held by reference and not copied. The parameter names match the
            // properties so System.Text.Json can deserialize through this constructor. Type is
            // expected to match the short event type name used to key the stores.
            _events = events;
            _type = type;
        }
    }
}
