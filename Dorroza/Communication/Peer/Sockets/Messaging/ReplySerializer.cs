/*
 * Converts replies between wire JSON and typed results: Deserialize parses an outer
 * SerializedReply envelope, then its inner payload string into the requested type, and Serialize
 * produces that envelope from a success flag and a payload. Malformed JSON is logged and returned
 * as a failed result instead of being thrown.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Json;

namespace Dorroza.Communication.Peer.Sockets.Messaging
{
    internal class ReplySerializer : IReplySerializer
    {
        private readonly ILogger _logger;

        public ReplySerializer(ILogger<PeerSocket> logger)
        {
            _logger = logger;
        }

        public ReplyResult<TReply> Deserialize<TReply>(string payload)
        {
            try
            {
                var serialized = JsonSerializer.Deserialize<SerializedReply>(payload);

                // An envelope marked unsuccessful falls through to the failure result without
                // logging.
                if (serialized.Success)
                {
                    TReply? reply;

                    // For NoReply the inner payload is never parsed, so its content is ignored.
                    if (typeof(TReply) == typeof(NoReply))
                    {
                        reply = default;
                    }
                    else if (serialized.Payload == null)
                    {
                        reply = default;
                    }
                    else
                    {
                        reply = JsonSerializer.Deserialize<TReply>(serialized.Payload!);
                    }

                    return new(true, reply);
                }
            }
            catch (JsonException)
            {
                _logger.LogError("Reply is not valid JSON.");
            }

            return new(false, default);
        }

        public SerializedReply Serialize(bool success, object? payload)
        {
            // A null payload stays null rather than becoming the text "null", and Deserialize
            // turns that null back into default.
            string? serializedPayload = payload == null ? null : JsonSerializer.Serialize(payload, SerializerOptions.Optimal);

            return new(success, serializedPayload);
        }
    }
}
