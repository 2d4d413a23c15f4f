/*
 * Owns the printer ingestion services for one run. StartAsync builds a connection listener and a
 * discovery listener wired to a message processor, initializes the repository, then starts the
 * document processor, discovery and listener. StopAsync shuts them down with intake first and
 * storage last. StopAsync uses the listeners created by StartAsync, so it expects a prior start.
 */
using Dorroza.Ingestion.Printer.Communication;
using Dorroza.Communication;
using Dorroza.Ingestion.Printer.Persistence;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Ingestion.Printer.Processing;
using Dorroza.Net.Sockets;
using Dorroza.Sockets;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ingestion.Printer;

internal class Runner : IRunner
{
    private readonly IBackgrounderFactory _backgrounderFactory;
    private readonly IClientConnection _clientConnection;
    private readonly ICommunicationStatus _communicationStatus;
    private readonly IConnectionProcessorFactory _connectionProcessorFactory;
    /// <summary>
    /// Replaced on every StartAsync and stopped by the next StopAsync, as is _listener.
    /// </summary>
    private DiscoveryListener _discovery;
    private readonly IDocumentProcessor _documentProcessor;
    private ConnectionListener _listener;
    private readonly ILogger _logger;
    private readonly IIngestRepository _repository;
    private readonly ISocketFactory _socketFactory;
    private readonly IUdpClientFactory _udpClientFactory;

    public Runner
    (
        IConnectionProcessorFactory connectionProcessorFactory,
        IClientConnection clientConnection,
        ICommunicationStatus communicationStatus,
        IDocumentProcessor documentProcessor,
        ISocketFactory socketFactory,
        IUdpClientFactory udpClientFactory,
        IIngestRepository repository,
        IBackgrounderFactory backgrounderFactory,
        ILogger<PrinterIngestor> logger)
    {
        _backgrounderFactory = backgrounderFactory;
        _clientConnection = clientConnection;
        _communicationStatus = communicationStatus;
        _connectionProcessorFactory = connectionProcessorFactory;
        _documentProcessor = documentProcessor;
        _logger = logger;
        _repository = repository;
        _socketFactory = socketFactory;
        _udpClientFactory = udpClientFactory;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("Printer ingestion starting.");

        // Each start builds new listener instances, replacing those from any previous run.
        _listener = new ConnectionListener(_socketFactory, _connectionProcessorFactory, _backgrounderFactory, _logger);
        var messageProcessor = new MessageProcessor(_clientConnection, _communicationStatus, _logger);
        _discovery = new DiscoveryListener(_udpClientFactory, messageProcessor, _backgrounderFactory, _logger);

        // The repository is initialized and awaited before anything that receives or processes
        // documents starts; if it throws, none of the three services is started.
        await _repository.InitializeAsync(cancellationToken);
        _documentProcessor.Start();
        _discovery.Start();
        _listener.Start();
    }

    public async Task StopAsync()
    {
        _logger.LogInformation("Printer ingestion stopping.");

        // Intake stops first, with the listener and discovery ahead of the document processor, and
        // the repository is terminated last, after processing has stopped.
        _listener.Stop();
        _discovery.Stop();

        _documentProcessor.Stop();
        await _repository.TerminateAsync();
    }
}
