/*
 * Packs an event's command data, type and version into a JSON envelope string and unpacks it
 * again. Unpack parses the string twice: once into the envelope and once as a JsonDocument to look
 * for a top-level Time property, which overrides the version read from the envelope.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dorroza.Json;

namespace Dorroza.State.Services.Synchronization
{
    internal static class ServerEventPacker
    {
        internal static string Pack(Eventing.EventInfo localEvent)
        {
            var envelope = new EventEnvelope
            {
                Data = localEvent.CommandData,
                Type = localEvent.CommandType,
                Version = localEvent.CommandVersion
            };

            // Both directions use default serializer options, so properties are written as Data,
            // Type and Version and matched case-sensitively on read.
            return JsonSerializer.Serialize(envelope);
        }

        internal static Eventing.EventInfo Unpack(string data)
        {
            var envelope = JsonSerializer.Deserialize<EventEnvelope>(data);
            var eventInfo = new Eventing.EventInfo
            {
                CommandData = envelope!.Data,
                CommandType = envelope.Type,
                CommandVersion = envelope.Version
            };
            // Payloads with a top-level Time property get command version 0.
            using var document = JsonDocument.Parse(data);
            if (document.RootElement.TryGetProperty("Time", out _))
            {
                // This has the old Time and no Version -- ignore it.
                eventInfo.CommandVersion = 0;
            }
            return eventInfo;
        }

        private class EventEnvelope
        {
            /// <summary>
            /// Data is read and written through RawJsonConverter rather than plain string
            /// serialization.
            /// </summary>
            [JsonConverter(typeof(RawJsonConverter))]
            public string Data { get; set; }
            public string Type { get; set; }
            public int Version { get; set; }
        }
    }
}
