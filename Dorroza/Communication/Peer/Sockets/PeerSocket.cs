/*
 * Manages one connection to another peer by pairing an injected sender and receiver with the
 * connection state and the peer's identity details. A non-null device number at construction marks
 * the socket as outbound, and outbound sockets must go through ConnectAsync. Inbound sockets
 * arrive already connected and call Receive instead, and either path ends by starting the
 * receiver. Receiver error events become disconnect handling: once a device number is known,
 * DisconnectRequested is raised with a reason, and otherwise the socket closes itself. Dispose
 * runs the teardown at most once, even when it is called concurrently.
 */
using System.Net;
using System.Net.Sockets;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Peer.Sockets.Messaging;
using Dorroza.Logging;
using Dorroza.Sockets;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Sockets;

internal class PeerSocket : IPeerSocket, IMessageSource, IReplySender
{
    /// <summary>
    /// Bounds each ConnectAsync attempt, in milliseconds, through a linked cancellation source.
    /// </summary>
    private readonly int _communicationTimeoutMilliseconds;
    /// <summary>
    /// Fixed at construction from whether a device number was given; it decides whether
    /// ConnectAsync or Receive may be called.
    /// </summary>
    private readonly bool _isOutbound;
    private readonly ILogger _logger;
    private readonly IMessageReceiver _receiver;
    private readonly IMessageSender _sender;
    private readonly ISocket _socket;
    private Version? _applicationVersion;
    /// <summary>
    /// Either passed to the constructor or set when ConnectAsync succeeds; DisposeCore calls
    /// Shutdown only while this has a value, then clears it.
    /// </summary>
    private DateTimeOffset? _connected;
    private int? _device;
    /// <summary>
    /// Holds 0 or 1 and is changed only through Interlocked in Dispose, so the teardown cannot run
    /// twice.
    /// </summary>
    private int _disposed = 0;
    private string? _platform;
    /// <summary>
    /// Set only by Receive; DisposeCore stops the receiver only while this has a value.
    /// </summary>
    private DateTimeOffset? _receivingSince;
    private IPEndPoint? _remoteIPEndPoint;
    private string? _systemName;

    public DateTimeOffset? Connected => _connected;

    public int? Device => _device;

    public bool IsConnected => _socket.Connected;

    public bool IsOutbound => _isOutbound;

    public DateTimeOffset? LastCommunication => _receiver.LastReceived;

    public string? Platform => _platform;

    public DateTimeOffset? ReceivingSince => _receivingSince;

    public IPEndPoint? RemoteIPEndPoint => _remoteIPEndPoint;

    /// <summary>
    /// Callers through IMessageSource need a device number, either from construction or from
    /// Associate; reading it before then throws InvalidOperationException from the nullable Value.
    /// </summary>
    int IMessageSource.Device => _device!.Value;

    public string? SystemName => _systemName;
    public Version? Version => _applicationVersion;

    public event Action<IPeerSocket, DisconnectReason>? DisconnectRequested;

    internal PeerSocket(ISocket socket,
                        int? device,
                        DateTimeOffset? connected,
                        IMessageSender sender,
                        IMessageReceiver receiver,
                        int communicationTimeoutMilliseconds,
                        ILogger logger)
    {
        _communicationTimeoutMilliseconds = communicationTimeoutMilliseconds;
        _connected = connected;
        _device = device;
        _isOutbound = device != null;
        _logger = logger;
        _receiver = receiver;
        _sender = sender;
        _socket = socket;

        // Handlers are attached here, before either Receive or ConnectAsync starts the receiver,
        // so no early error event is missed.
        _receiver.CommunicationError += Receiver_CommunicationError;
        _receiver.InvalidMessage += Receiver_InvalidMessage;
        _receiver.RemoteDisconnected += Receiver_RemoteDisconnected;
        _receiver.UnexpectedError += Receiver_UnexpectedException;

        // An inbound socket is already connected, so its remote endpoint can be read now; outbound
        // sockets read it only after ConnectAsync succeeds.
        if (!_isOutbound)
            UpdateRemoteIPAddress();
    }

    /// <summary>
    /// Records identity learned after the connection exists; once a device is set,
    /// TriggerDisconnect raises DisconnectRequested instead of closing the socket itself.
    /// </summary>
    public void Associate(int device, Version? applicationVersion, string? platform, string? systemName)
    {
        _applicationVersion = applicationVersion;
        _device = device;
        _platform = platform;
        _systemName = systemName;
    }

    public void Close() => Dispose();

    public async Task ConnectAsync(IPAddress ipAddress,
                                          int port,
                                          CancellationToken cancellationToken)
    {
        if (!_isOutbound)
            throw new InvalidOperationException("Only for use by outbound connections.");

        if (_socket.Connected)
            throw new InvalidOperationException("Already connected");

        // Linking the token means either the caller's token or the timeout below cancels the
        // connect attempt.
        using var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

        cancellationSource.CancelAfter(_communicationTimeoutMilliseconds);

        try
        {
            await _socket.ConnectAsync(ipAddress, port, cancellationSource.Token);
            _connected = DateTimeOffset.Now;
        }
        catch (OperationCanceledException)
        {
            // The socket is torn down before rethrowing, and an ObjectDisposedException during
            // that teardown is ignored.
            try
            {
                Dispose();
            }
            catch (ObjectDisposedException)
            {
            }

            // Separates the two cancel sources: if the caller cancelled, the
            // OperationCanceledException is rethrown; if only the timeout fired, it is reported as
            // a SocketException with TimedOut.
            if (cancellationToken.IsCancellationRequested)
                throw;

            throw new SocketException((int)SocketError.TimedOut);
        }
        // Covers a caller cancellation that lands after the connect has already completed; the new
        // connection is torn down rather than handed back.
        if (cancellationToken.IsCancellationRequested)
        {
            try
            {
                Dispose();
            }
            catch (ObjectDisposedException)
            {
            }

            throw new OperationCanceledException();
        }

        // The endpoint is read before the receiver starts, so GetPeerId and the logs can use it
        // during receiving.
        UpdateRemoteIPAddress();
        _receiver.Start();
    }

    public void Dispose()
    {
        // CompareExchange returns the previous value, so only the first caller sees 0 and goes on
        // to DisposeCore.
        if (Interlocked.CompareExchange(ref _disposed, 1, 0) == 1)
            return;

        DisposeCore();
        GC.SuppressFinalize(this);
    }

    public string GetPeerId()
    {
        // With no device number, the id falls back to the remote endpoint text, which requires
        // that endpoint to have been read.
        if (_device == null)
            return _remoteIPEndPoint!.ToString();

        return _device.Value.ToString();
    }

    public void Receive()
    {
        if (_isOutbound)
            throw new InvalidOperationException("Only for use by inbound connections");

        _receiver.Start();
        _receivingSince = DateTimeOffset.Now;
    }

    public async Task<WaitForReplyResult<TReply?>> SendAndReceiveAsync<TRequest, TReply>(string? type,
                                                                                                     TRequest? payload,
                                                                                                     CancellationToken cancellationToken)
    {
        // The id returned by the sender is the key the receiver uses to match the reply to this
        // request.
        var id = await _sender.SendAsync(type, payload, cancellationToken: cancellationToken);

        return await _receiver.WaitForReplyAsync<TReply>(id, cancellationToken);
    }

    public async Task SendAsync<TRequest>(string? type, TRequest? payload, CancellationToken cancellationToken) => await _sender.SendAsync(type, payload, cancellationToken: cancellationToken);

    public async Task SendReplyAsync(int id,
                                     SerializedReply replyResult,
                                     byte protocolVersion,
                                     CancellationToken cancellationToken)
    {
        try
        {
            // The reply carries the request's id and protocol version. A send failure is logged
            // and routed through TriggerDisconnect instead of being thrown to the caller.
            await _sender.SendAsync("reply", replyResult, id, protocolVersion, cancellationToken);
        }
        catch (SocketException exception)
        {
            _logger.LogWarning("Failed sending to peer: {Message}.", exception.Message);

            TriggerDisconnect(DisconnectReason.TransportError);
        }
        catch (OperationCanceledException)
        {
            // Ignore, we're shutting down.
        }
    }

    private void DisposeCore()
    {
        // The name is taken before teardown so that every log line below uses the same label.
        var socketName = GetSocketName();

        if (_connected.HasValue)
        {
            _logger.LogDebug("Shutting down {Socket}.", socketName);
            try
            {
                _socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException exception) when (exception.SocketErrorCode == SocketError.NotConnected)
            {
                // Ignore, we're shutting down.
            }
            catch (SocketException exception)
            {
                _logger.LogDebug("Error shutting down socket: {Message}.", exception.Message);
            }

            _connected = null;
        }

        // Stopping applies only when Receive started the receiver, but the receiver is disposed in
        // every case.
        if (_receivingSince.HasValue)
        {
            _receiver.Stop();
            _receivingSince = null;
        }

        _receiver.Dispose();
        _logger.LogDebug("Closing {Socket}.", socketName);
        try
        {
            _socket.Close();
        }
        catch (SocketException exception)
        {
            _logger.LogDebug("Error disconnecting socket: {Message}.", exception.Message);
        }
    }

    private string GetSocketName()
    {
        if (_device != null)
            return $"Peer {_device.Value} socket";

        // Falls back to a plain label when no remote endpoint is available.
        if (_socket == null || _socket.RemoteEndPoint == null)
            return "socket";

        return $"{_socket.RemoteEndPoint} socket";
    }

    private void Receiver_CommunicationError(SocketException exception)
    {
        _logger.LogWarning("Failed receiving from peer: {Message}.", exception.Message);

        TriggerDisconnect(DisconnectReason.TransportError);
    }

    private void Receiver_InvalidMessage(byte[] message)
    {
        // The raw bytes are logged as comma-separated decimal values before the socket is
        // disconnected as a protocol error.
        _logger.LogError("Bad message received from peer:  {Message}", string.Join(", ", message));

        TriggerDisconnect(DisconnectReason.ProtocolError);
    }

    private void Receiver_RemoteDisconnected()
    {
        _logger.LogWarning("Received 0 bytes, indicating closed connection.");

        TriggerDisconnect(DisconnectReason.PeerDisconnected);
    }

    /// <summary>
    /// Unlike the other receiver events, an unexpected exception is only logged and reported; no
    /// disconnect follows.
    /// </summary>
    private void Receiver_UnexpectedException(Exception exception)
    {
        _logger.LogAndReportError(exception, "Unexpected exception receiving from peer.");
    }

    /// <summary>
    /// An associated socket leaves the decision to DisconnectRequested subscribers, and nothing
    /// happens if there are none. An unassociated socket has no owner to notify, so it closes
    /// itself.
    /// </summary>
    private void TriggerDisconnect(DisconnectReason reason)
    {
        if (_device != null)
            DisconnectRequested?.Invoke(this, reason);
        else
        {
            _logger.LogWarning("Disconnecting unassociated peer socket.");
            Close();
        }
    }

    private void UpdateRemoteIPAddress()
    {
        if (_socket.RemoteEndPoint == null)
        {
            _remoteIPEndPoint = null;
            return;
        }

        // The cast assumes the remote endpoint is an IPEndPoint; the result goes through
        // SocketHelper.GetIP4EndPoint before being stored.
        _remoteIPEndPoint = SocketHelper.GetIP4EndPoint((IPEndPoint)_socket.RemoteEndPoint);
    }
}
