using Dorroza.Communication;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ingestion.Printer.Communication;

/// <summary>
/// Stand-in for the discovery answer of the printer that the point of sale prints into: the
/// discovery protocol's replies are not rebuilt here, so a broadcast is logged and gets no reply,
/// and the point of sale is set up with this device's address instead.
/// </summary>
internal class MessageProcessor(IClientConnection clientConnection, ICommunicationStatus communicationStatus, ILogger logger) : IMessageProcessor
{
    private readonly IClientConnection _clientConnection = clientConnection;
    private readonly ICommunicationStatus _communicationStatus = communicationStatus;
    private readonly ILogger _logger = logger;

    public byte[] Process(byte[] message)
    {
        _logger.LogDebug(
            "Printer ingestion discovery message of {Length} bytes received (network available: {Available}, client: {Client}); not answered.",
            message.Length,
            _communicationStatus.IsNetworkAvailable,
            _clientConnection.IPAddress);

        return [];
    }
}
