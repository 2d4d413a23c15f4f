/*
 * Runs a TCP accept loop on a background task: RunAsync binds a stream socket to every local IPv4
 * address on a fixed port, then accepts clients and hands each one to a processor from the
 * factory. Each connection is awaited to completion before the next accept, so clients are served
 * one at a time and later callers wait in the listen backlog. Start and Stop only drive the
 * backgrounder that the constructor builds around RunAsync. Bind failures for an address in use or
 * unavailable are logged as critical, cancellation ends the loop silently, and any other failure
 * is logged and reported.
 */
using Dorroza.Logging;
using Dorroza.Sockets;
using Dorroza.Net.Sockets;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using System.Net;
using System.Net.Sockets;

namespace Dorroza.Ingestion.Printer.Communication;

internal class ConnectionListener : IConnectionListener
{
    private const int Port = 9100;

    private readonly IBackgrounder _backgrounder;
    private readonly IConnectionProcessorFactory _connectionProcessorFactory;
    private readonly ILogger _logger;
    private readonly ISocketFactory _socketFactory;

    public ConnectionListener
    (
        ISocketFactory socketFactory,
        IConnectionProcessorFactory connectionProcessorFactory,
        IBackgrounderFactory backgrounderFactory,
        ILogger logger
    )
    {
        _backgrounder = backgrounderFactory.Create(RunAsync, logger);
        _connectionProcessorFactory = connectionProcessorFactory;
        _logger = logger;
        _socketFactory = socketFactory;
    }

    public void Start() =>
        _backgrounder.Start();

    public void Stop() =>
        _backgrounder.Stop();

    internal async Task RunAsync(CancellationToken cancellationToken)
    {
        using ISocket serverSocket = _socketFactory
        .CreateSocket(SocketType.Stream, ProtocolType.Tcp);

        try
        {
            IPEndPoint address = new(IPAddress.Any, Port);

            serverSocket.Bind(address);
            serverSocket.Listen();

            _logger.LogInformation(
                "Listening for printer ingestion connections on {Port}.",
                Port
            );

            // The using on the client socket disposes it at the end of each iteration, after
            // processing finishes or fails.
            while(!cancellationToken.IsCancellationRequested)
            {
                using ISocket clientSocket = await
                serverSocket.AcceptAsync(cancellationToken);

                _logger.LogInformation(
                    "Accepted printer ingestion connection from {EndPoint}.",
                    SocketHelper.GetIP4Address(clientSocket.RemoteEndPoint)
                );

                IConnectionProcessor processor = _connectionProcessorFactory
                .CreateProcessor(clientSocket);

                // Errors from one connection are logged and the loop goes on to accept the next
                // client. Once cancellation is requested, the filter lets the exception escape to
                // the outer handlers instead, which ends the loop.
                try
                {
                    await processor.ProcessAsync(cancellationToken);
                }
                catch(Exception exception) when(!cancellationToken.IsCancellationRequested)
                {
                    _logger.LogError(
                        exception,
                        "Unexpected exception processing printer ingestion connection."
                    );
                }
            }
        }
        catch(SocketException exception) when
        (
            exception.SocketErrorCode == SocketError.AddressAlreadyInUse
        )
        {
            _logger.LogCritical(
                "Address already in use error in printer ingestion listening for socket sockets."
            );
        }
        catch(SocketException exception) when
        (
            exception.SocketErrorCode == SocketError.AddressNotAvailable
        )
        {
            _logger.LogCritical(
                "Address not available error in printer ingestion listening for socket sockets."
            );
        }
        catch(OperationCanceledException)
        {}
        catch(Exception exception)
        {
            _logger.LogAndReportCritical(
                exception,
                "Unexpected exception in printer ingestion listening for socket connections."
            );
        }
    }
}
