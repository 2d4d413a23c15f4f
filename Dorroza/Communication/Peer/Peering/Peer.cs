/*
 * Tracks one remote device's connection through the statuses Disconnected, Connecting, Connected
 * and Disconnecting. The status changes only under _lockObject, while network work runs outside
 * it. A connection reaches Connected either outbound through ConnectAsync or inbound through
 * AssociateConnection, and both reset the attempt counter. Transport work goes to the
 * IPeerConnection, whose lost-connection callback runs DisconnectAsync, so detected failures and
 * explicit disconnects share one path. DisconnectAsync closes the connection and schedules the
 * next attempt. It raises Disconnected only if the peer had been connected.
 */
using System.Net;
using System.Net.Sockets;
using Dorroza.Application;
using Dorroza.Communication.Peer.Authentication;
using Dorroza.Communication.Peer.Logging;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Devices;

namespace Dorroza.Communication.Peer.Peering;

using Device = Dorroza.Devices.Device;

internal class Peer : IPeerInternal
{
    /// <summary>
    /// Upper bound for the reconnect delay, also used directly for reasons that call for a long
    /// wait.
    /// </summary>
    private const int ReconnectDelayMaxSeconds = 5;
    /// <summary>
    /// Base delay after failures while not connected; CalculateNextConnectionAttempt multiplies it
    /// by the attempt count.
    /// </summary>
    internal const int ReconnectDelaySeconds = 1;

    private readonly IPeerConnection _connection;
    private readonly Lock _lockObject = new();
    /// <summary>
    /// Consecutive unsuccessful attempts: only disconnects that happen before Connected increment
    /// it, and any successful connection resets it to 0.
    /// </summary>
    private int _connectionAttempts;
    private ConnectionStatus _connectionStatus;
    private Device _device;
    private readonly IDeviceHost _deviceHost;
    private readonly ILogScopeProvider _logScopeProvider;
    private readonly ILogger _logger;
    private DateTimeOffset _nextConnectionAttempt;
    private readonly ISystemInfo _systemInfo;
    private readonly ITimeProvider _timeProvider;

    internal Peer(
        Device device,
        IPeerConnection connection,
        IDeviceHost deviceHost,
        ISystemInfo systemInfo,
        ITimeProvider timeProvider,
        ILogScopeProvider logScopeProvider,
        ILogger logger)
    {
        // Falls back to the last known address; CanConnect is false only when both are null, or
        // the status is not Disconnected.
        Address = device.IPAddress ?? device.LastIPAddress;
        _connection = connection;
        _device = device;
        _deviceHost = deviceHost;
        _logScopeProvider = logScopeProvider;
        _logger = logger;
        // Starting at the current time makes the first connection attempt due immediately.
        _nextConnectionAttempt = timeProvider.GetLocalNow();
        Port = device.Port;
        _systemInfo = systemInfo;
        _timeProvider = timeProvider;
        // Routes losses detected by the connection into DisconnectAsync.
        connection.OnConnectionLostAsync = Connection_LostAsync;
    }

    public event Action<IPeerInternal, DateTimeOffset>? Disconnected;

    public IPAddress? Address { get; set; }
    public int? IPAddressSettings => _device.IPEndpoint;
    public bool CanConnect => Address != null &&
        _connectionStatus == ConnectionStatus.Disconnected;
    /// <summary>
    /// Only outbound connections with at least one recorded communication are heartbeated; the
    /// socket is expected to exist whenever the status is Connected.
    /// </summary>
    public bool CanHeartbeat => _connectionStatus == ConnectionStatus.Connected &&
        LastCommunication.HasValue && _connection.Socket!.IsOutbound;
    public DateTimeOffset? Connected => _connection.Connected;
    public int ConnectionAttempts => _connectionAttempts;
    public ConnectionStatus ConnectionStatus => _connectionStatus;
    public int Device => _device.Number;
    public bool? IsOutboundConnection => _connection.Socket?.IsOutbound;
    public DateTimeOffset? LastCommunication => _connection.LastCommunication;
    public DateTimeOffset NextConnectionAttempt => _nextConnectionAttempt;
    public string? Platform => _connection.Platform;
    public int? Port { get; set; }
    public string? SessionToken { get; set; }
    public string? SystemName => _connection.SystemName;
    public Version? Version => _connection.Version;

    /// <summary>
    /// Accepts an inbound socket only when Disconnected. Any other status, including an outbound
    /// attempt in progress, returns null and leaves the existing connection untouched. On success,
    /// returns the connect time read inside the lock.
    /// </summary>
    public DateTimeOffset? AssociateConnection(IPeerSocket connection,
        Version? applicationVersion, string? platform, string? systemName)
    {
        DateTimeOffset now;
        using (_lockObject.EnterScope())
        {
            if (_connectionStatus != ConnectionStatus.Disconnected)
            {
                return null;
            }

            _connection.Associate(connection, applicationVersion,
                platform, systemName);
            _connectionAttempts = 0;
            _connectionStatus = ConnectionStatus.Connected;
            now = _timeProvider.GetLocalNow();
        }

        _logger.LogInformation("Connected from peer {Device} on {IPEndPoint}.",
            _device.Number, connection.RemoteIPEndPoint);

        return now;
    }

    public async Task BroadcastNotificationsAsync(List<NotificationInfo> notifications,
        bool wait, CancellationToken cancellationToken)
    {
        using var scope = CreateLogScope();
        if (_connectionStatus != ConnectionStatus.Connected)
        {
            return;
        }

        _logger.LogDebug("Broadcasting notification to peer {Device}.", _device.Number);
        await _connection.NotifyAsync(notifications, wait, cancellationToken);
    }

    public async Task<DateTimeOffset?> ConnectAsync(
        CancellationToken cancellationToken)
    {
        using var scope = CreateLogScope();
        // The lock covers only the address check and the switch to Connecting; the awaits below
        // run outside it.
        using (_lockObject.EnterScope())
        {
            if (Address == null)
            {
                throw new InvalidOperationException("No address to connect to.");
            }

            if (_connectionStatus == ConnectionStatus.Connected)
            {
                return null;
            }

            _connectionStatus = ConnectionStatus.Connecting;
        }

        var systemId = await _deviceHost.GetSystemIdAsync(cancellationToken);
        var authenticationInfo = new AuthenticationInfo
        {
            ApplicationVersion = _deviceHost.Version,
            AuthCode = _deviceHost.AuthCode,
            DestinationDevice = _device.Number,
            Platform = _systemInfo.Platform,
            ProtocolVersion = 1,
            SourceDevice = _deviceHost.Number,
            SystemId = systemId,
            SystemName = _systemInfo.DeviceName,
        };

        // With throwExceptions false, a failed connect or authentication returns false instead of
        // throwing. The status stays Connecting until the reported loss runs DisconnectAsync,
        // which counts it as a failed attempt.
        if (!await _connection.ConnectAsync(Address, Port,
            _device, authenticationInfo, false, cancellationToken))
        {
            // Intermediary component will trigger the disconnect.
            return null;
        }

        DateTimeOffset now;
        using (_lockObject.EnterScope())
        {
            _connectionAttempts = 0;
            _connectionStatus = ConnectionStatus.Connected;
            now = _timeProvider.GetLocalNow();
        }

        if (!Port.HasValue)
        {
            _logger.LogInformation("Connected to peer at {IPAddress}",
                Address);
        }
        else
        {
            _logger.LogInformation("Connected to peer at {EndPoint}",
                new IPEndPoint(Address, Port.Value));
        }

        return now;
    }

    /// <summary>
    /// Once the status is Disconnecting or Disconnected, repeated calls return at once. A loss
    /// reported back through Connection_LostAsync while the connection closes therefore does not
    /// start a second disconnect.
    /// </summary>
    public async Task DisconnectAsync(DisconnectReason reason)
    {
        using var scope = CreateLogScope();

        bool wasConnected;
        using (_lockObject.EnterScope())
        {
            if (_connectionStatus is ConnectionStatus.Disconnecting or
                ConnectionStatus.Disconnected)
            {
                return;
            }

            wasConnected = _connectionStatus == ConnectionStatus.Connected;
            _connectionStatus = ConnectionStatus.Disconnecting;
        }

        if (wasConnected)
        {
            _logger.LogInformation("Peer disconnecting due to {Reason}.", reason);
        }

        // The peer is told only if a connection existed and the reason leaves it worth notifying.
        var notifyPeer = wasConnected && ShouldNotifyPeerOfDisconnect(reason);
        await _connection.DisconnectAsync(notifyPeer);
        // Runs before the status returns to Disconnected, so the new NextConnectionAttempt is in
        // place before CanConnect can become true.
        CalculateNextConnectionAttempt(reason, wasConnected);

        DateTimeOffset now;
        using (_lockObject.EnterScope())
        {
            _connectionStatus = ConnectionStatus.Disconnected;
            now = _timeProvider.GetLocalNow();
        }

        // Attempts that never reached Connected end without raising the event.
        if (wasConnected)
        {
            _logger.LogInformation("Peer {Device} reporting disconnect.", _device.Number);
            Disconnected?.Invoke(this, now);
        }
    }

    public async Task HeartbeatAsync(CancellationToken cancellationToken)
    {
        using var scope = CreateLogScope();

        // Rechecked because the status can change after the monitor selected this peer.
        if (_connectionStatus != ConnectionStatus.Connected)
        {
            return;
        }

        _logger.LogDebug("Sending heartbeat to peer.");
        await _connection.HeartbeatAsync(cancellationToken);
    }

    /// <summary>
    /// Reference comparison with this peer's current socket.
    /// </summary>
    public bool IsConnection(IPeerSocket socket)
    {
        return _connection.Socket == socket;
    }

    /// <summary>
    /// Only the device record changes; Address and Port keep the values set in the constructor or
    /// through their setters.
    /// </summary>
    public void OnDeviceChanged(Device device)
    {
        _device = device;
    }

    public async Task<SendMessageResult<TReply>> SendMessageAsync<TRequest, TReply>(
        string type, TRequest payload = default!, CancellationToken cancellationToken = default)
    {
        using var scope = CreateLogScope();

        // Returns NotAvailable instead of throwing when not connected.
        if (_connectionStatus != ConnectionStatus.Connected)
        {
            return new(PeerResult.NotAvailable);
        }

        return await _connection.RequestAsync<TRequest, TReply>(type, payload, cancellationToken);
    }

    /// <summary>
    /// Example: three outbound attempts that each end in TransportError before connecting give 3
    /// attempts and a base of 1 second, so the next attempt is due in min(1×3, 5) = 3 seconds.
    /// AlreadyConnected with 2 attempts gives min(5×2, 5) = 5.
    /// </summary>
    private void CalculateNextConnectionAttempt(DisconnectReason reason,
        bool wasConnected)
    {
        if (!wasConnected)
        {
            // Dropping a live connection does not count. The counter is still 0 from the connect,
            // so the delay gets no multiplier.
            _connectionAttempts++;
        }

        // Delay 1 second for very short retry or 5 seconds long retry.
        // Additional delay is added for each attempt, up to max.
        int seconds;
        switch (reason)
        {
            case DisconnectReason.AlreadyConnected:
                seconds = ReconnectDelayMaxSeconds;
                break;

            // Leaves _nextConnectionAttempt unchanged, though the attempt counter may already have
            // been incremented above.
            case DisconnectReason.NoNetwork:
                // Adapter will reconnect when network becomes available.
                return;

            case DisconnectReason.PeerIPChanged:
                // Zero skips the multiplier below, so the next attempt is due immediately.
                seconds = 0;
                break;

            case DisconnectReason.PeerDisconnected:
            case DisconnectReason.PeerDisconnecting:
            case DisconnectReason.PeerTerminating:
                seconds = ReconnectDelayMaxSeconds;
                break;

            case DisconnectReason.HandshakeFailure:
            case DisconnectReason.PeerMismatch:
            case DisconnectReason.ProtocolError:
            case DisconnectReason.Stale:
            case DisconnectReason.Timeout:
            case DisconnectReason.TransportError:
            case DisconnectReason.UnknownFailure:
                seconds = _connectionStatus == ConnectionStatus.Connected ?
                    0 : ReconnectDelaySeconds;
                break;

            default:
                throw new NotSupportedException(
                    $"Unknown disconnect reason {reason}.");
        }

        // Add additional time.
        if (_connectionAttempts > 1 && seconds > 0)
        {
            seconds = Math.Min(seconds * _connectionAttempts,
                ReconnectDelayMaxSeconds);
        }

        _nextConnectionAttempt = _timeProvider.GetLocalNow().AddSeconds(seconds);
    }

    private async Task Connection_LostAsync(DisconnectReason reason)
    {
        await DisconnectAsync(reason);
    }

    /// <summary>
    /// Each public operation opens this scope so its log entries carry the device number; callers
    /// dispose the result, which may be null, with using.
    /// </summary>
    private IDisposable? CreateLogScope()
    {
        return _logScopeProvider.EnsureScope(_logger, "Peer",
            new { Device = _device.Number.ToString() });
    }

    /// <summary>
    /// Reasons not listed, such as Stale, HandshakeFailure or PeerMismatch, send a disconnect
    /// message when the connection was live.
    /// </summary>
    private static bool ShouldNotifyPeerOfDisconnect(DisconnectReason reason)
    {
        switch (reason)
        {
            case DisconnectReason.NoNetwork:
            case DisconnectReason.PeerDisconnected:
            case DisconnectReason.PeerDisconnecting:
            case DisconnectReason.PeerTerminating:
            case DisconnectReason.Timeout:
            case DisconnectReason.TransportError:
                // Peer will disconnect, or cannot be notified.
                return false;

            default:
                return true;
        }
    }
}
