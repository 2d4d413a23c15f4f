/*
 * The JSON body of each framed peer message: a numeric id, a type string, and a payload that is
 * itself JSON text. Because the properties are get-only, deserialization binds through the
 * constructor parameters by matching names.
 */
using Dorroza.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Communication.Peer.Sockets.Messaging
{
    internal class SerializedMessage
    {
        public int Id => _id;
        [JsonConverter(typeof(RawJsonConverter))]
        public string? Payload => _payload;
        public string Type => _type;

        public SerializedMessage(int id, string type, string? payload)
        {
            _id = id;
            _payload = payload;
            _type = type;
        }

        private readonly int _id;
        private readonly string? _payload;
        private readonly string _type;
    }
}
