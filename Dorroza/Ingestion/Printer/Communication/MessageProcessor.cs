using System.Buffers.Binary;
using System.Net;
using Dorroza.Communication;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ingestion.Printer.Communication;

/// <summary>
/// Answers the point of sale's discovery packets as the printer that it prints into. A packet is
/// "EPSON", its type ('Q' query or 'C' command), device type 3, device number 0, a 2-byte function,
/// a 2-byte result (0 in a request), a 2-byte length and that many bytes of data, numbers high byte
/// first. The reply repeats the header with the type in lower case and carries the result and the
/// reply data: basic information is this device's address, status whether a point of sale holds
/// the ticket connection and its address. Other functions get "not supported".
/// </summary>
internal class MessageProcessor(IClientConnection clientConnection, ICommunicationStatus communicationStatus, ILogger logger) : IMessageProcessor
{
    private const int HeaderLength = 14;
    private const byte DeviceType = 0x03;
    private const byte DeviceNumber = 0x00;
    private const ushort BasicInformation = 0x0000;
    private const ushort Status = 0x0010;
    private const ushort NormalEnd = 0x0000;
    private const ushort NotSupported = 0xFFFF;

    private readonly IClientConnection _clientConnection = clientConnection;
    private readonly ICommunicationStatus _communicationStatus = communicationStatus;
    private readonly ILogger _logger = logger;

    public byte[] Process(byte[] message)
    {
        if (!IsPacket(message))
        {
            _logger.LogDebug("Printer ingestion discovery message of {Length} bytes is no discovery packet; not answered.", message.Length);
            return [];
        }

        var type = (char)message[5];
        var function = BinaryPrimitives.ReadUInt16BigEndian(message.AsSpan(8));
        var data = type == 'Q' ? Answer(function) : null;
        var result = data is null ? NotSupported : NormalEnd;
        data ??= [];

        _logger.LogDebug("Printer ingestion discovery {Type} {Function}h answered with {Result}h.", type, function.ToString("X4"), result.ToString("X4"));

        var reply = new byte[HeaderLength + data.Length];
        message.AsSpan(0, 10).CopyTo(reply);
        reply[5] = (byte)char.ToLowerInvariant(type);
        BinaryPrimitives.WriteUInt16BigEndian(reply.AsSpan(10), result);
        BinaryPrimitives.WriteUInt16BigEndian(reply.AsSpan(12), (ushort)data.Length);
        data.CopyTo(reply, HeaderLength);
        return reply;
    }

    private static bool IsPacket(byte[] message) =>
        message.Length >= HeaderLength
        && message.AsSpan(0, 5).SequenceEqual("EPSON"u8)
        && message[5] is ((byte)'Q' or (byte)'C')
        && message[6] == DeviceType
        && message[7] == DeviceNumber
        && BinaryPrimitives.ReadUInt16BigEndian(message.AsSpan(10)) == 0
        && BinaryPrimitives.ReadUInt16BigEndian(message.AsSpan(12)) == message.Length - HeaderLength;

    /// <summary>
    /// The reply data of a query, or null for a function that this device can't serve.
    /// </summary>
    private byte[]? Answer(ushort function)
    {
        switch (function)
        {
            case BasicInformation:
                var address = _communicationStatus.IsNetworkAvailable ? _communicationStatus.LocalIPAddresses.FirstOrDefault() : null;
                return (address ?? IPAddress.Any).GetAddressBytes();

            case Status:
                var client = _clientConnection.IPAddress;
                return [client is null ? (byte)0 : (byte)1, .. (client ?? IPAddress.Any).MapToIPv4().GetAddressBytes()];

            default:
                return null;
        }
    }
}
