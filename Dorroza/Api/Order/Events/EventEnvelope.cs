/*
 * Wraps one event: Type tells which kind it is, and Data holds its body, read and written through
 * RawJsonConverter.
 */
using System.Text.Json.Serialization;
using Dorroza.Json;

namespace Dorroza.Api.Order.Events
{
    public class EventEnvelope
    {
        public Guid Id { get; set; }
        public DateTimeOffset Time { get; set; }
        public EventType Type { get; set; }

        [JsonConverter( typeof( RawJsonConverter ) )]
        public string Data { get; set; }

        public decimal Version { get; set; }
    }
}
