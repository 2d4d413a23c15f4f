/*
 * Coordinates peering for the host device. Start fills the peer list with every registered,
 * enabled and undeleted device except the host, then subscribes to device, settings, discovery and
 * connecting events. It then starts the message router, hosting, outgoing connecting, monitoring
 * and notifications. Later device or endpoint changes go through OnDeviceChanged, which updates,
 * adds or invalidates peers and informs the connecting service. SendMessageAsync forwards only to
 * peers whose status is Connected, and connection and discovery events from the inner services are
 * raised again as this service's events.
 */
using System.Net;
using Dorroza.Communication.Peer.Discovery;
using Dorroza.Communication.Peer.Hosting;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Devices;
using Dorroza.Application;
using Dorroza.Notification.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Peering;

using Device = Dorroza.Devices.Device;

internal class PeerService : IPeerServiceInternal
{
    private readonly IConnectingService _connecting;
    private IDeviceSettingsProvider _deviceSettingsProvider;
    private readonly IDeviceService _devices;
    private readonly IDiscoveryService _discovery;
    private readonly IDeviceHostConfigProperties _hostDevice;
    private readonly IHostService _hosting;
    private readonly ILogger<PeerService> _logger;
    private readonly ILoggerFactory _loggerFactory;
    private readonly IMonitoringService _monitoring;
    private readonly INotificationServiceInternal _notifications;
    private readonly IMessageRouter _messageRouter;
    private readonly IPeerFactory _peerFactory;
    private readonly IPeerList _peerList;
    private readonly PeeringSettings _settings;
    /// <summary>
    /// Null until Start completes; Stop does not reset it.
    /// </summary>
    private DateTimeOffset? _activeSince;

    public PeerService(IPeerList peerList, IPeerFactory peerFactory, IDeviceService devices, IHostService hosting, IDiscoveryService discovery, IMessageRouter messageRouter, IConnectingService connecting, IMonitoringService monitoring, INotificationServiceInternal notifications, IDeviceHostConfigProperties hostDevice, IDeviceSettingsProvider deviceSettingsProvider, PeeringSettings settings, ILoggerFactory loggerFactory, ILogger<PeerService> logger)
    {
        _deviceSettingsProvider = deviceSettingsProvider;
        _connecting = connecting;
        _devices = devices;
        _discovery = discovery;
        _hostDevice = hostDevice;
        _hosting = hosting;
        _logger = logger;
        _loggerFactory = loggerFactory;
        _messageRouter = messageRouter;
        _monitoring = monitoring;
        _notifications = notifications;
        _peerFactory = peerFactory;
        _peerList = peerList;
        _settings = settings;
    }

    public DateTimeOffset? ActiveSince => _activeSince;

    public IPAddress? HostingIPAddress => _hosting.IPAddress;

    public int HostingPort => _hosting.Port;

    public bool AllPeersConnected => _peerList.AreAllConnected;

    public event Action<DiscoveryStatus>? DiscoveryStatusChanged;

    /// <summary>
    /// Handlers are attached directly to the hosting service's event and are held there, not in
    /// this class.
    /// </summary>
    public event Action<HostingStatus>? HostingStatusChanged
    {
        add => _hosting.StatusChanged += value;
        remove => _hosting.StatusChanged -= value;
    }

    public event Action<int>? PeerConnected;
    public event Action<int, DateTimeOffset>? PeerConnectedInternal;
    public event Action<int>? PeerDisconnected;
    public event Action<int, DateTimeOffset>? PeerDisconnectedInternal;

    public async Task<bool> AssociateConnectionAsync(int device, IPeerSocket connection, Version applicationVersion, string platform, string systemName, CancellationToken cancellationToken)
        => await _connecting.AssociateConnectionAsync(device, connection, applicationVersion, platform, systemName, cancellationToken);

    public async Task DisconnectPeerAsync(IPeerSocket connection) => await _connecting.DisconnectPeerAsync(connection);

    public IPeer? GetPeer(int device)
        => GetPeerInternal(device);

    public IPeerInternal? GetPeerInternal(int device)
        => _peerList.Get(device);

    public bool IsPeerConnected(int device)
    {
        var peer = GetPeer(device);

        if (peer == null)
        {
            return false;
        }

        return peer.ConnectionStatus == ConnectionStatus.Connected;
    }

    /// <summary>
    /// When throwExceptions is false, a missing or unconnected peer gives a NotAvailable result
    /// with a default reply, and a failed send returns the peer's result unchanged. When it is
    /// true, both cases throw PeerCommunicationException carrying that result.
    /// </summary>
    public async Task<SendMessageResult<TReply>> SendMessageAsync<TRequest, TReply>(int device, string type,
        TRequest? payload = default, bool throwExceptions = false, CancellationToken cancellationToken = default)
    {
        var peer = GetPeerInternal(device);

        if (peer == null || peer.ConnectionStatus != ConnectionStatus.Connected)
        {
            if (throwExceptions)
            {
                throw new PeerCommunicationException(PeerResult.NotAvailable);
            }

            return new SendMessageResult<TReply>(PeerResult.NotAvailable, default);
        }

        var result = await peer.SendMessageAsync<TRequest, TReply>(type, payload, cancellationToken);

        if (throwExceptions && result.Result != PeerResult.Success)
        {
            throw new PeerCommunicationException(result.Result);
        }

        return result;
    }

    public void Start()
    {
        _logger.LogTrace("Peer Service initializing.");

        // The host device is excluded so that it never peers with itself.
        var devices = _devices.GetDevices().Where(i => i.IsRegistered && !i.IsDisabled && !i.IsDeleted && i.Number != _hostDevice.Number);

        foreach (var device in devices)
        {
            AddPeer(device);
        }

        // Handlers are attached only after the initial peers exist, so OnDeviceChanged finds the
        // starting peers already in the list.
        _connecting.DiscoveryEnabledChanged += Connecting_DiscoveryEnabledChanged;
        _connecting.PeerConnected += Connecting_PeerConnected;
        _connecting.PeerDisconnected += Connecting_PeerDisconnected;
        _devices.DeviceChanged += DeviceService_DeviceChanged;
        _discovery.StatusChanged += DiscoveryService_StatusChanged;
        _deviceSettingsProvider.IPEndpointSettingChanged += DeviceSettingsProvider_IPEndpointSettingChanged;

        // The router starts before hosting is enabled. Outgoing connecting is skipped entirely
        // when DisableOutgoingConnections is set, while incoming hosting still runs.
        _messageRouter.Start();
        _hosting.Enable();
        
        if (!_settings.DisableOutgoingConnections)
        {
            _connecting.Start();
        }

        _monitoring.Start();
        _notifications.Start();

        _activeSince = DateTimeOffset.Now;

        _logger.LogTrace("Peer Service initialized.");
    }

    public void Stop()
    {
        _logger.LogDebug("Stopping peer service.");

        // Stops connecting, monitoring and notifications before disabling hosting and then the
        // router. Event subscriptions, the peer list and ActiveSince are left as they are.
        _connecting.Stop();
        _monitoring.Stop();
        _notifications.Stop();
        _hosting.Disable();
        _messageRouter.Stop();
    }

    private IPeerInternal AddPeer(Device device)
    {
        // Each peer gets its own logger with the Peer category.
        var peer = _peerFactory.CreatePeer(device, _loggerFactory.CreateLogger<Peer>());
        _peerList.Add(peer);
        return peer;
    }

    private void DeviceService_DeviceChanged(DeviceChange change)
        => OnDeviceChanged(change.Device, change.Type);

    /// <summary>
    /// Both Disabled and NoNetwork are reported as DiscoveryStatus.Disabled; any other status
    /// raises nothing here.
    /// </summary>
    private void Connecting_DiscoveryEnabledChanged(DiscoveryEnabledStatus status)
    {
        if (status == DiscoveryEnabledStatus.Disabled)
        {
            RaiseDiscoveryStatusChanged(DiscoveryStatus.Disabled);
            return;
        }

        if (status == DiscoveryEnabledStatus.NoNetwork)
        {
            RaiseDiscoveryStatusChanged(DiscoveryStatus.Disabled);
            return;
        }
    }

    /// <summary>
    /// The internal event, which carries the time, fires before the public one.
    /// </summary>
    private void Connecting_PeerConnected(int device, DateTimeOffset time)
    {
        PeerConnectedInternal?.Invoke(device, time);
        PeerConnected?.Invoke(device);
    }

    private void Connecting_PeerDisconnected(int device, DateTimeOffset time)
    {
        PeerDisconnectedInternal?.Invoke(device, time);
        PeerDisconnected?.Invoke(device);
    }

    /// <summary>
    /// If the changed setting is the host's own IP endpoint, only the host change is signalled, and
    /// peers that share that setting number are not revisited. Otherwise each peer that uses the
    /// setting is handled as an Updated device change.
    /// </summary>
    private void DeviceSettingsProvider_IPEndpointSettingChanged(int number)
    {
        if (_devices.GetDevice(_hostDevice.Number)?.IPEndpoint == number)
        {
            _connecting.OnHostDeviceChanged();
            return;
        }

        foreach (var peer in _peerList.GetByIPAddressSettings(number))
        {
            OnDeviceChanged(peer.Device, DeviceChangeType.Updated);
        }
    }

    private void DiscoveryService_StatusChanged(DiscoveryStatus status)
        => RaiseDiscoveryStatusChanged(status);

    /// <summary>
    /// A change to the host device goes only to the connecting service and stops here.
    /// </summary>
    private void OnDeviceChanged(int number, DeviceChangeType changeType)
    {
        if (number == _hostDevice.Number)
        {
            _connecting.OnHostDeviceChanged();
            return;
        }

        var shouldPeer = true;

        // Deleted and Disabled stop peering. Registered keeps peering only if the device currently
        // reads as registered, and every other change type keeps peering. For example, an Updated
        // change for a device with no peer adds a new peer.
        if (changeType == DeviceChangeType.Deleted || changeType == DeviceChangeType.Disabled)
        {
            shouldPeer = false;
        }
        else if (changeType == DeviceChangeType.Registered)
        {
            var device = _devices.GetDevice(number);

            if (!device.IsRegistered)
            {
                shouldPeer = false;
            }
        }

        if (shouldPeer)
        {
            var device = _devices.GetDevice(number);
            var peer = _peerList.Get(number);

            // The existing peer is refreshed with the new device data before the connecting
            // service is told, so that service sees the updated peer.
            if (peer != null)
            {
                peer.OnDeviceChanged(device);
                _connecting.OnDeviceChanged(device, peer);
            }
            else
            {
                _logger.LogDebug("Adding newly valid peer {Device}.", number);

                peer = AddPeer(device);
                _connecting.OnDeviceAdded(peer);
            }
        }
        else
        {
            // The peer stays in the list here; only the connecting service is told.
            _connecting.OnDeviceInvalid(number);
        }
    }

    private void RaiseDiscoveryStatusChanged(DiscoveryStatus status)
        => DiscoveryStatusChanged?.Invoke(status);
}

/// <summary>
/// Pairs the outcome of a send with its reply, which is default when none is given.
/// </summary>
public class SendMessageResult<T>
{
    private readonly PeerResult _result;
    private readonly T? _reply;

    public PeerResult Result => _result;
    public T? Reply => _reply;

    public SendMessageResult(PeerResult result, T? reply = default)
    {
        _result = result;
        _reply = reply;
    }
}
