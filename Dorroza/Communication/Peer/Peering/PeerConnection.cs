/*
 * Owns the socket for one device and turns socket operations and failures into results for its
 * owner. Outbound, ConnectAsync creates or reuses a socket, connects it and sends an authenticate
 * request. It accepts the peer only if the returned AuthCode and SystemId match the expected
 * device. Inbound sockets are adopted through Associate. Every message goes through the private
 * RequestAsync, which maps reply codes and exceptions to PeerResult values. Failures go to
 * TriggerDisconnectAsync, which calls OnConnectionLostAsync at most once per current socket. In
 * Peer that callback runs DisconnectAsync, which closes and clears the socket.
 */
using System.Net;
using System.Net.Sockets;
using Dorroza.Communication.Peer.Authentication;
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Communication.Peer.Sockets.Messaging;
using Dorroza.Devices;
using Dorroza.Logging;
using Dorroza.Threading.Tasks;

namespace Dorroza.Communication.Peer.Peering;

using Device = Dorroza.Devices.Device;

/// <summary>
/// device is this peer's device number; port is the default used when ConnectAsync gets no port.
/// </summary>
internal class PeerConnection(int device, int port,
    IPeerSocketFactory socketFactory, ITaskStatics taskStatics,
    ILogger logger) : IPeerConnection
{
    private readonly int _device = device;
    /// <summary>
    /// Set once a loss has been reported for the current socket. Only Associate and ConnectAsync
    /// clear it, so each socket reports at most one loss.
    /// </summary>
    private bool _disconnectRequested;
    /// <summary>
    /// Serializes DisconnectAsync only; no other method takes it.
    /// </summary>
    private readonly SemaphoreSlim _lockSemaphore = new(1, 1);
    private readonly ILogger _logger = logger;
    private readonly int _port = port;
    private IPeerSocket? _socket;
    private readonly IPeerSocketFactory _socketFactory = socketFactory;
    private readonly ITaskStatics _taskStatics = taskStatics;

    public Func<DisconnectReason, Task>? OnConnectionLostAsync { get; set; }

    public DateTimeOffset? Connected => _socket?.Connected;
    public DateTimeOffset? LastCommunication => _socket?.LastCommunication;
    public string? Platform => _socket?.Platform;
    public IPeerSocket? Socket => _socket;
    public string? SystemName => _socket?.SystemName;
    public Version? Version => _socket?.Version;

    public void Associate(IPeerSocket socket,
        Version? applicationVersion, string? platform, string? systemName)
    {
        // An old socket that is no longer connected is unsubscribed and disposed before the new
        // one replaces it.
        if (_socket != null)
        {
            if (_socket.IsConnected)
            {
                throw new InvalidOperationException("Already connected.");
            }

            ClearSocket();
        }

        _socket = socket;
        // Cleared so losses on the new socket can be reported.
        _disconnectRequested = false;
        AssociateSocketWithPeer(applicationVersion, platform, systemName);
    }

    public async Task<bool> ConnectAsync(IPAddress address, int? port,
        Device device, AuthenticationInfo authenticationInfo,
        bool throwExceptions, CancellationToken cancellationToken)
    {
        // A socket kept from an earlier failed attempt is reused; a new one is created only when
        // none is held.
        if (_socket == null)
        {
            _socket = _socketFactory.CreateSocket(_device);
        }

        _disconnectRequested = false;
        if (!await ConnectCoreAsync(address, port, cancellationToken))
        {
            if (throwExceptions)
            {
                throw new PeerCommunicationException("Connection failed");
            }

            return false;
        }

        return await AuthenticateAsync(authenticationInfo, device,
            throwExceptions, cancellationToken);
    }

    public async Task DisconnectAsync(bool notifyPeer)
    {
        // When called from Peer.DisconnectAsync, the status is already Disconnecting. A loss
        // reported by the disconnect request therefore ends in that method's early return instead
        // of waiting on this semaphore again.
        await _lockSemaphore.WaitAsync();
        try
        {
            if (_socket != null)
            {
                if (notifyPeer && _socket.IsConnected)
                {
                    // Tell peer.
                    await RequestAsync<NoRequest, NoReply>("disconnect",
                        null!, false, false, _socket, CancellationToken.None);
                }

                _socket.Close();
                ClearSocket();
            }
        }
        finally
        {
            _lockSemaphore.Release();
        }
    }

    public void Dispose()
    {
        _socket?.Dispose();
        _lockSemaphore.Dispose();
        GC.SuppressFinalize(this);
    }

    public async Task HeartbeatAsync(CancellationToken cancellationToken)
    {
        // Waits for the reply, and a missing reply is reported as a Timeout loss. The result is
        // discarded, so failures surface only through OnConnectionLostAsync.
        await RequestAsync<NoRequest, NoReply>("ping",
            null!, true, true, _socket, cancellationToken);
    }

    public async Task NotifyAsync(List<Dorroza.Communication.Peer.Notifications.NotificationInfo> notifications,
        bool wait, CancellationToken cancellationToken)
    {
        // The caller decides whether to wait; a timeout never disconnects here.
        await RequestAsync<List<Dorroza.Communication.Peer.Notifications.NotificationInfo>, NoReply>(
            "notify", notifications, wait, false, _socket, cancellationToken);
    }

    public async Task<SendMessageResult<TReply>> RequestAsync<TRequest, TReply>(
        string type, TRequest payload = default!,
        CancellationToken cancellationToken = default)
    {
        // General requests wait for a reply but never disconnect on timeout; the caller decides
        // from the returned result.
        return await RequestAsync<TRequest, TReply>(
            type, payload, true, false, _socket, cancellationToken);
    }

    private async Task<bool> AuthenticateAsync(AuthenticationInfo authenticationInfo,
        Device device, bool throwExceptions, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Authenticating with peer");
        // Captured so the failure handlers act on the socket that was used, even if _socket is
        // cleared while the request is pending.
        var socket = _socket;

        // An unanswered authenticate request reports a Timeout loss.
        var result = await RequestAsync<AuthenticationInfo,
            AuthenticationResult>("authenticate", authenticationInfo, true,
            true, socket, cancellationToken);

        // Check for communication failure.
        if (result.Result != PeerResult.Success)
        {
            return await ProcessAuthenticationCommunicationFailureAsync(result.Result,
                throwExceptions, socket!);
        }

        // Evaluate authentication.
        var authenticationResult = result.Reply!;
        if (authenticationResult.Code == AuthenticationResultCode.Success)
        {
            return await ProcessAuthenticationSuccessAsync(
                authenticationResult, device, socket!);
        }

        return await ProcessAuthenticationFailureAsync(authenticationResult.Code,
            throwExceptions, socket!);
    }

    private async Task<bool> ConnectCoreAsync(IPAddress address,
        int? port, CancellationToken cancellationToken)
    {
        if (!port.HasValue)
        {
            _logger.LogInformation("Connecting to peer on {IPAddress}", address);
        }
        else
        {
            _logger.LogInformation("Connecting to peer on {IPEndPoint}",
                new IPEndPoint(address, port.Value));
        }

        var socket = _socket;
        try
        {
            // Without an explicit port, the default from the constructor is used.
            await socket!.ConnectAsync(address, port ?? _port, cancellationToken);
            return true;
        }
        catch (SocketException exception)
        {
            _logger.LogWarning(
                "Failed connecting to peer: {Message}",
                exception.Message);

            // Inform peer list that we could not connect, but don't inform availability
            // engine.
            await TriggerDisconnectAsync(DisconnectReason.TransportError, socket);

            // Only a timed-out socket is discarded here. After other socket errors it stays in
            // _socket, and the next ConnectAsync reuses it.
            if (exception.SocketErrorCode == SocketError.TimedOut)
            {
                ClearSocket();
            }
        }
        catch (ObjectDisposedException)
        {
            _logger.LogDebug(
                "Socket was disposed during connection attempt to peer {Device}.",
                _device);
            // Disposed and cancelled attempts clear the socket and return false without reporting
            // a loss.
            ClearSocket();
            return false;
        }
        catch (OperationCanceledException)
        {
            ClearSocket();
            return false;
        }
        catch (Exception exception)
        {
            _logger.LogAndReportError(exception,
                "Unexpected exception connecting to peer {Device}.",
                _device);

            await TriggerDisconnectAsync(DisconnectReason.UnknownFailure, socket);
        }

        return false;
    }

    private async Task<bool> ProcessAuthenticationCommunicationFailureAsync(
        PeerResult result, bool throwExceptions, IPeerSocket socket)
    {
        // If socket is gone, then peer sent peer_mismatch.
        if (_socket?.IsConnected ?? false)
        {
            // A failed request on a still-connected socket counts as a transport loss. It never
            // throws here, even when throwExceptions is set.
            await TriggerDisconnectAsync(DisconnectReason.TransportError, socket);
        }
        else
        {
            _logger.LogWarning(
                "Received {Result} when attempting to authenticate.",
                result);

            if (throwExceptions)
            {
                throw new PeerCommunicationException("Authentication request failed.");
            }
        }

        return false;
    }

    private async Task<bool> ProcessAuthenticationFailureAsync(
        AuthenticationResultCode result, bool throwExceptions, IPeerSocket socket)
    {
        // Only Mismatch maps to PeerMismatch; every other failure code becomes HandshakeFailure.
        var reason = (result == AuthenticationResultCode.Mismatch) ?
            DisconnectReason.PeerMismatch : DisconnectReason.HandshakeFailure;

        _logger.LogWarning(
            "Received {Result} when attempting to authenticate.",
            result);

        // The loss is reported before any exception is thrown, so the owner is told either way.
        await TriggerDisconnectAsync(reason, socket);
        if (throwExceptions)
        {
            throw new PeerCommunicationException(
                $"Authentication reply of {result}.");
        }

        return false;
    }

    private async Task<bool> ProcessAuthenticationSuccessAsync(
        AuthenticationResult result, Device device, IPeerSocket socket)
    {
        // Both values must equal those stored for the expected device; the socket is bound to the
        // peer only after this check passes.
        if (result.AuthCode == device.AuthCode &&
            result.SystemId == device.SystemId)
        {
            AssociateSocketWithPeer(result.ApplicationVersion,
                result.Platform, result.SystemName);
            return true;
        }

        // Not our host; another device is using this IP address.
        _logger.LogError("Peer {Peer} is not who we expect.", device.Number);
        await TriggerDisconnectAsync(DisconnectReason.PeerMismatch, socket);
        return false;
    }

    private void AssociateSocketWithPeer(Version? applicationVersion,
        string? platform, string? systemName)
    {
        // Paired with the unsubscription in ClearSocket, so a discarded socket cannot raise
        // disconnects here.
        _socket!.DisconnectRequested += Socket_DisconnectRequested;
        _socket!.Associate(_device, applicationVersion, platform, systemName);
    }

    private void ClearSocket()
    {
        if (_socket != null)
        {
            _socket.DisconnectRequested -= Socket_DisconnectRequested;
            _socket.Dispose();
            _socket = null;
        }
    }

    private async Task<SendMessageResult<TReply>> RequestAsync<TRequest, TReply>(
        string type, TRequest payload, bool wait, bool disconnectOnTimeout,
        IPeerSocket? socket, CancellationToken cancellationToken)
    {
        // A missing socket yields NotAvailable without sending.
        if (socket == null)
        {
            return new(PeerResult.NotAvailable);
        }

        try
        {
            if (wait)
            {
                var result = await socket.SendAndReceiveAsync<TRequest, TReply>(
                    type, payload, cancellationToken);
                if (result.Code == WaitForReplyResultCode.Success)
                {
                    return new(PeerResult.Success, result.Reply);
                }

                if (result.Code == WaitForReplyResultCode.Error)
                {
                    // Error replies are passed through with their reply and do not disconnect.
                    return new(PeerResult.Error, result.Reply);
                }

                // Timeout.
                _logger.LogError("Timeout waiting for reply from peer {Device} for {Type} request.", _device, type);
                if (disconnectOnTimeout)
                {
                    await TriggerDisconnectAsync(DisconnectReason.Timeout, socket);
                }

                // Timeouts return NotAvailable. The loss is reported only for requests that ask
                // for it, such as ping and authenticate.
                return new(PeerResult.NotAvailable, result.Reply);
            }

            await socket.SendAsync(type, payload, cancellationToken);
            return new(PeerResult.Success);
        }
        catch (OperationCanceledException)
        {
            // Cancellation is not treated as a connection loss.
            return new(PeerResult.NotAvailable);
        }
        catch (SocketException exception)
        {
            _logger.LogWarning("Failed communicating with peer: {Message}.",
                exception.Message);

            // Inform peer list that the connection is disconnected, but don't inform
            // availability engine.
            await TriggerDisconnectAsync(DisconnectReason.TransportError, socket);
            return new(PeerResult.NotAvailable);
        }
        catch (Exception exception)
        {
            _logger.LogAndReportError(exception,
                "Unexpected exception communicating with peer {Device}.", _device);
            await TriggerDisconnectAsync(DisconnectReason.UnknownFailure, socket);
            // Unexpected failures report an UnknownFailure loss and return Error rather than
            // NotAvailable.
            return new(PeerResult.Error);
        }
    }

    private void Socket_DisconnectRequested(IPeerSocket sender, DisconnectReason reason)
    {
        // Runs the report on a separate task, so the socket's event call returns without awaiting
        // the owner's disconnect. Exceptions are caught inside because the task is not awaited
        // here.
        _taskStatics.Run(async () =>
        {
            try
            {
                await TriggerDisconnectAsync(reason, sender);
            }
            catch (Exception exception)
            {
                _logger.LogAndReportError(exception,
                    "Unexpected exception triggering disconnect.");
            }
        });
    }

    private async Task TriggerDisconnectAsync(DisconnectReason reason,
        IPeerSocket? socket)
    {
        // Ignores reports from a socket that has been replaced or cleared, a null socket, and any
        // repeat after the first report.
        if (_socket != socket || socket == null || _disconnectRequested)
        {
            // Client already cleaned up, or socket was disposed, or we're already
            // requested disconnect. Ignore.
            return;
        }

        // Set before awaiting the callback so reports arriving while it runs are dropped.
        _disconnectRequested = true;
        if (OnConnectionLostAsync != null)
        {
            await OnConnectionLostAsync(reason);
        }
    }
}
