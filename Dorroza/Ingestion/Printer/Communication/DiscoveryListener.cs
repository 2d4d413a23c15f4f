/*
 * Answers UDP datagrams on a fixed port from a background task: each received datagram goes to the
 * message processor, and any non-empty response is sent back to the sender's endpoint. Start and
 * Stop only drive the backgrounder built around RunAsync. Failing to bind the port is logged as
 * critical and ends RunAsync without retrying. Receive and send errors are logged per datagram,
 * and the loop keeps running. Cancellation ends the loop silently, any other exception is logged
 * and reported, and the client is disposed in every case.
 */
using Dorroza.Logging;
using Dorroza.Net.Sockets;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using System.Net.Sockets;

namespace Dorroza.Ingestion.Printer.Communication;

internal class DiscoveryListener : IDiscoveryListener
{
    private const int Port = 3289;

    private readonly IBackgrounder _backgrounder;
    private readonly ILogger _logger;
    private readonly IMessageProcessor _messageProcessor;
    private readonly IUdpClientFactory _udpClientFactory;

    public DiscoveryListener
    (
        IUdpClientFactory udpClientFactory,
        IMessageProcessor messageProcessor,
        IBackgrounderFactory backgrounderFactory,
        ILogger logger
    )
    {
        _backgrounder = backgrounderFactory.Create(RunAsync, logger);
        _logger = logger;
        _messageProcessor = messageProcessor;
        _udpClientFactory = udpClientFactory;
    }

    public void Start() =>
        _backgrounder.Start();

    public void Stop() =>
        _backgrounder.Stop();

    internal async Task RunAsync(CancellationToken cancellationToken)
    {
        // Declared outside the try so the finally can dispose it; it stays null when creation
        // fails.
        IUdpClient? client = null;

        try
        {
            try
            {
                client = _udpClientFactory.CreateUdpClient(Port);
            }
            catch(SocketException exception)
            {
                _logger.LogCritical(
                    "Failed binding to printer ingestion discovery port {Port}: {Message}.",
                    Port,
                    exception.Message
                );

                return;
            }

            _logger.LogInformation(
                "Listening for printer ingestion discovery broadcasts on {Port}.",
                Port
            );

            // The loop runs until cancellation, and the same token is passed to each receive and
            // send.
            while(!cancellationToken.IsCancellationRequested)
            {
                UdpReceiveResult result;
                try
                {
                    result = await client.ReceiveAsync(
                        cancellationToken
                    );
                }
                catch(SocketException exception)
                {
                    _logger.LogError(
                        "Communication error receiving printer ingestion discovery broadcast: {Message}.",
                        exception.Message
                    );

                    // A receive error skips only this datagram; the loop keeps listening until
                    // cancelled.
                    continue;
                }

                byte[] response = _messageProcessor.Process(result.Buffer);
                // A null or empty response means the datagram needs no reply.
                if(response is not null && response.Length > 0)
                {
                    try
                    {
                        await client.SendAsync(
                            response,
                            result.RemoteEndPoint,
                            cancellationToken
                        );
                    }
                    catch(SocketException exception)
                    {
                        // A failed reply is logged but not retried, and the next datagram is still
                        // received.
                        _logger.LogError(
                            "Communication error sending printer ingestion udp response: {Message}.",
                            exception.Message
                        );
                    }
                }
            }
        }
        catch(OperationCanceledException)
        {}
        catch(Exception exception)
        {
            _logger.LogAndReportCritical(
                exception,
                "Unexpected exception in printer ingestion listening for udp broadcasts."
            );
        }
        finally
        {
            client?.Dispose();
        }
    }
}
