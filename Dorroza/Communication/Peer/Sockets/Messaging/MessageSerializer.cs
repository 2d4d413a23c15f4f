/*
 * Frames peer messages as one version byte, a four-byte body length, and an encrypted body of
 * UTF-8 JSON for a SerializedMessage whose Payload is the caller's object already serialized to
 * JSON. A receiver calls Evaluate on its buffer to learn whether a whole frame has arrived and how
 * long it is, then passes exactly that frame to Deserialize. Serialize builds frames in the same
 * layout, and both directions go through one IMessageEncryptor.
 */
using Dorroza.Json;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Text;
using System.Text.Json;

namespace Dorroza.Communication.Peer.Sockets.Messaging
{
    internal class MessageSerializer: IMessageSerializer
    {
        internal const int CurrentVersion = 1;
        internal const int MaxPayloadSize = 5242880;

        public MessageSerializer(IMessageEncryptor encryptor, ILogger<PeerSocket> logger)
        {
            _encryptor = encryptor;
            _logger = logger;
        }

        /// <summary>
        /// Expects count to cover exactly one frame, as Evaluate reports for Full; each failure is
        /// logged and returns null rather than throwing.
        /// </summary>
        public MessageInfo? Deserialize(byte[] data, int index, int count)
        {
            if (count < 5)
            {
                _logger.LogError("{Count} is too short for a message.", count);
                return null;
            }

            byte version = data[index++];
            if (version == 0 || version > 10)
            {
                _logger.LogError("Version {Version} messages not supported.", version);
                return null;
            }

            int size = BitConverter.ToInt32(data, index);
            index += 4;
            // The declared length must equal the bytes after the five-byte header, so a 105-byte
            // frame must declare 100.
            if (size != count - 5)
            {
                _logger.LogError("Unexpected message size {Size}.", size);
                return null;
            }

            var payload = DeserializeBody(data, index, size);
            if (payload == null) return null;

            return new MessageInfo(version, payload);
        }

        /// <summary>
        /// Reads the header without consuming it. Partial means more bytes are needed, and Invalid
        /// means the version is outside 1 to 10 or the length is negative or above MaxPayloadSize.
        /// Example: a header declaring 100 with 50 bytes present is Partial, and with 105 or more
        /// bytes it is Full with length 105.
        /// </summary>
        public EvaluateResult Evaluate(byte[] data, int index, int count)
        {
            if (count < 5) return new EvaluateResult(EvaluateResultCode.Partial);

            byte version = data[index];
            if (version == 0 || version > 10)
            {
                return new EvaluateResult(EvaluateResultCode.Invalid);
            }

            // BitConverter uses the machine's byte order, as SerializeMessage does, so both ends
            // must share that order.
            int size = BitConverter.ToInt32(data, index + 1);
            if (size < 0 || size > MaxPayloadSize)
            {
                return new EvaluateResult(EvaluateResultCode.Invalid);
            }

            if (count < size + 5) return new EvaluateResult(EvaluateResultCode.Partial);

            return new EvaluateResult(EvaluateResultCode.Full, size + 5);
        }

        /// <summary>
        /// Only CurrentVersion is written, though reading accepts versions 1 to 10. The size check
        /// applies to the encrypted body and only logs a critical report.
        /// </summary>
        public byte[] Serialize<T>(byte version, int id, string type, T payload)
        {
            if (version != CurrentVersion)
            {
                throw new InvalidOperationException($"Unknown version {version}.");
            }

            byte[] body = SerializeBody(id, type, payload);
            if (body.Length > MaxPayloadSize)
            {
                _logger.LogAndReportCritical("Maximum message payload size exceeded.");
            }

            return SerializeMessage(version, body);
        }

        private SerializedMessage? DeserializeBody(byte[] data, int index, int count)
        {
            var decryptedData = _encryptor.Decrypt(data, index, count);
            if (decryptedData == null) return null;

            string bodyJson;
            try
            {
                bodyJson = Encoding.UTF8.GetString(decryptedData);
            }
            catch (ArgumentException)
            {
                _logger.LogError("Invalid message.");
                return null;
            }

            try
            {
                return JsonSerializer.Deserialize<SerializedMessage>(bodyJson);
            }
            catch (JsonException)
            {
                _logger.LogError("Message is not valid JSON.");
                return null;
            }
        }

        private byte[] SerializeBody<T>(int id, string type, T? payload)
        {
            // A null payload leaves Payload null instead of serializing it.
            var payloadJson = payload == null ? null : JsonSerializer.Serialize(payload, SerializerOptions.Optimal);

            var bodyJson = JsonSerializer.Serialize(new SerializedMessage(id, type, payloadJson), SerializerOptions.Optimal);
            var bodyBytes = Encoding.UTF8.GetBytes(bodyJson);

            return _encryptor.Encrypt(bodyBytes);
        }

        private static byte[] SerializeMessage(byte version, byte[] body)
        {
            // Example: a 100-byte body gives a 105-byte frame with the version at byte 0, the
            // length 100 in bytes 1 to 4, and the body from byte 5.
            byte[] result = new byte[body.Length + 5]; // version + bytes to store size + body

            result[0] = version;

            Array.Copy(BitConverter.GetBytes(body.Length), 0, result, 1, 4);
            Array.Copy(body, 0, result, 5, body.Length);

            return result;
        }

        private readonly IMessageEncryptor _encryptor;
        private readonly ILogger _logger;
    }
}
