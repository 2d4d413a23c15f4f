/*
 * Lets System.Text.Json read and write IEvent values by way of EventInfo: Read deserializes an
 * EventInfo and turns it into an event, and Write does the reverse, both through the static
 * EventConverter.
 */
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Synchronization
{
    internal class EventJsonConverter : System.Text.Json.Serialization.JsonConverter<IEvent>
    {
        public override IEvent? Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
        {
            var info = System.Text.Json.JsonSerializer.Deserialize<Eventing.EventInfo>(ref reader, options);
            return EventConverter.GetEvent(info);
        }

        public override void Write(System.Text.Json.Utf8JsonWriter writer, IEvent value, System.Text.Json.JsonSerializerOptions options)
        {
            var info = EventConverter.GetEventInfo(value);
            System.Text.Json.JsonSerializer.Serialize(writer, info, options);
        }

        /// <summary>
        /// Shared by every instance, so it has to be assigned before any Read or Write.
        /// </summary>
        internal static Eventing.IEventConverter EventConverter { get; set; }
    }
}
