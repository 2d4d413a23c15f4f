/*
 * Listens for discovery datagrams on a UDP port in a background loop run by the backgrounder. It
 * drops datagrams from this machine's own addresses, checks the 18-byte layout, and raises
 * PeerFound with the sender address, site and device number. Start validates the port, subscribes
 * to network changes and starts the loop, and Stop stops it, unsubscribes and resets the address
 * cache. The cache of local addresses is reloaded only when it is marked stale, which happens at
 * construction, after any network availability change, and after Stop. Status is raised only when
 * it changes.
 */
using Dorroza.Communication.Peer.Status;
using Dorroza.Logging;
using Dorroza.Net.Sockets;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Discovery;

/// <summary>
/// A service that listens for peer broadcasts but does not broadcast itself.
/// </summary>
internal class ListenerService : IListenerService, IDisposable
{
    private readonly IBackgrounder _backgrounder;
    private readonly ICommunicationStatus _communicationStatus;
    private readonly ILogger<ListenerService> _logger;

    /// <summary>
    /// This set is filled and cleared in place and shared by the receive loop and Stop.
    /// </summary>
    private readonly HashSet<IPAddress> _localIPAddresses = [];
    private bool _refreshLocalIPAddresses = true;

    private DiscoveryStatus _status = DiscoveryStatus.Stopped;

    private readonly ListenerSettings _settings;
    private readonly IUdpClientFactory _udpClientFactory;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="settings">Settings.</param>
    /// <param name="communicationStatus">Communication status.</param>
    /// <param name="udpClientFactory">UDP client factory.</param>
    /// <param name="backgrounderFactory">Background task factory.</param>
    /// <param name="logger">Logger.</param>
    public ListenerService(
        ListenerSettings settings,
        ICommunicationStatus communicationStatus,
        IUdpClientFactory udpClientFactory,
        IBackgrounderFactory backgrounderFactory,
        ILogger<ListenerService> logger)
    {
        // The backgrounder is created once, and Start and Stop reuse it on every cycle.
        _backgrounder = backgrounderFactory.Create(RunAsync, logger);
        _communicationStatus = communicationStatus;
        _logger = logger;
        _settings = settings;
        _udpClientFactory = udpClientFactory;
    }

    /// <inheritdoc/>
    public event Action<DiscoveryStatus>? StatusChanged;

    /// <inheritdoc/>
    public event Action<DiscoveredPeer>? PeerFound;

    /// <summary>
    /// Current discovery status.
    /// </summary>
    internal DiscoveryStatus Status => _status;

    /// <inheritdoc/>
    public void Dispose() => _backgrounder.Dispose();

    /// <inheritdoc/>
    public void Start()
    {
        // The port is checked before anything else, so an invalid port leaves no subscription
        // behind and starts no loop.
        if (_settings.Port <= 0 || _settings.Port > 65535)
            throw new ArgumentException("Invalid port value.");

        _communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;
        _backgrounder.Start();
    }

    /// <inheritdoc/>
    public void Stop()
    {
        _backgrounder.Stop();

        _communicationStatus.NetworkAvailabilityChanged -= CommunicationStatus_NetworkAvailabilityChanged;
        // Marking the cache stale makes the next run reload the addresses, which may have changed
        // while stopped.
        _refreshLocalIPAddresses = true;
        _localIPAddresses.Clear();
    }

    /// <summary>
    /// Listen for UDP broadcasts.
    /// </summary>
    internal async Task RunAsync(CancellationToken cancellationToken)
    {
        IUdpClient? client = null;
        try
        {
            _logger.LogTrace("In ListenAsync");

            try
            {
                // The client is bound to the listening port. A bind failure returns early, and the
                // finally block then follows ListenPortFailure with Stopped, so subscribers see
                // both.
                client = _udpClientFactory.CreateUdpClient(_settings.Port);
            }
            catch (SocketException exception)
            {
                _logger.LogCritical(
                    "Failed binding to discovery listening port {Port}: {Message}.", _settings.Port, exception.Message);
                SetStatus(DiscoveryStatus.ListenPortFailure);
                return;
            }

            _logger.LogTrace("Entering loop");
            _logger.LogDebug("Listening for broadcasts.");
            SetStatus(DiscoveryStatus.Running);
            while (!cancellationToken.IsCancellationRequested)
            {
                // Receiving takes the token, so a Stop during the wait ends here with
                // OperationCanceledException.
                var result = await client.ReceiveAsync(cancellationToken);

                // Ignore our own broadcast messages.
                if (!GetLocalIPAddresses().Contains(result.RemoteEndPoint.Address))
                    ProcessReceivedMessage(result.Buffer, result.RemoteEndPoint);
            }
            _logger.LogTrace("Exited loop");
            client.Close();
        }
        catch (OperationCanceledException)
        {
            // Cancellation is the normal way out of the loop, and the finally block still disposes
            // the client and reports Stopped.
            return;
        }
        catch (Exception exception)
        {
            _logger.LogAndReportError(exception, "Unexpected exception during peer discovery listening.");
            // As with a bind failure, UnknownFailure is raised and then replaced by Stopped in the
            // finally block.
            SetStatus(DiscoveryStatus.UnknownFailure);
        }
        finally
        {
            client?.Dispose();
            SetStatus(DiscoveryStatus.Stopped);
        }
    }

    /// <summary>
    /// The availability value is ignored, because any change can alter the local addresses.
    /// </summary>
    private void CommunicationStatus_NetworkAvailabilityChanged(bool isAvailable)
        => _refreshLocalIPAddresses = true;

    /// <summary>
    /// Returns the same cached set instance, reloading it first only when it is marked stale.
    /// </summary>
    private HashSet<IPAddress> GetLocalIPAddresses()
    {
        if (_refreshLocalIPAddresses)
        {
            _refreshLocalIPAddresses = false;
            _localIPAddresses.Clear();
            foreach (var address in _communicationStatus.LocalIPAddresses)
                _localIPAddresses.Add(address);
        }

        return _localIPAddresses;
    }

    private void ProcessReceivedMessage(byte[] message, IPEndPoint remoteEndPoint)
    {
        // Only an exact 18-byte datagram whose first byte is 0x02 is accepted; anything else is
        // logged and dropped.
        if (message.Length != 18 || message[0] != 0x02)
        {
            _logger.LogWarning("Invalid message received from {EndPoint}.", remoteEndPoint);
            return;
        }

        _logger.LogDebug("Peer {EndPoint} found.", remoteEndPoint);
        var site = new Guid(message.AsSpan(1, 16));
        // The device number is one byte, so peers report 0 to 255.
        var device = message[^1];
        var discoveredPeer = new DiscoveredPeer(remoteEndPoint.Address, site, device);
        PeerFound?.Invoke(discoveredPeer);
    }

    /// <summary>
    /// Repeated statuses are dropped, so each transition raises StatusChanged once.
    /// </summary>
    private void SetStatus(DiscoveryStatus status)
    {
        if (_status != status)
        {
            _status = status;
            StatusChanged?.Invoke(status);
        }
    }
}
