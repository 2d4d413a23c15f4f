/*
 * A reply body with a success flag and a payload held as JSON text. Its get-only properties can be
 * filled by deserialization only through the constructor's matching parameter names.
 */
using Dorroza.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Communication.Peer.Sockets.Messaging
{
    internal class SerializedReply
    {
        [JsonConverter(typeof(RawJsonConverter))]
        public string? Payload => _payload;
        public bool Success => _success;

        public SerializedReply(bool success, string? payload)
        {
            _payload = payload;
            _success = success;
        }

        private readonly string? _payload;
        private readonly bool _success;
    }
}
