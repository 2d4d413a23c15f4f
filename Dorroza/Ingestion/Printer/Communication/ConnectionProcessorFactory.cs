/*
 * Builds a ConnectionProcessor for each accepted client socket. Every processor gets the same
 * command processor, client connection and logger instances supplied at construction, so any state
 * in those objects is shared across connections. The logger uses the PrinterIngestor category.
 */
using Dorroza.Ingestion.Printer.Processing;
using Dorroza.Sockets;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ingestion.Printer.Communication;

internal class ConnectionProcessorFactory : IConnectionProcessorFactory
{
    private readonly IClientConnection _clientConnection;
    private readonly ICommandProcessor _commandProcessor;
    private readonly ILogger _logger;

    public ConnectionProcessorFactory
    (
        ICommandProcessor commandProcessor,
        IClientConnection clientConnection,
        ILogger<PrinterIngestor> logger
    )
    {
        _clientConnection = clientConnection;
        _commandProcessor = commandProcessor;
        _logger = logger;
    }

    public IConnectionProcessor CreateProcessor(ISocket clientSocket) =>
        new ConnectionProcessor(
            clientSocket,
            _commandProcessor,
            _clientConnection,
            _logger
        );
}
