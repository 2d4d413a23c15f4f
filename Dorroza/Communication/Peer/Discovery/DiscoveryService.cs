/*
 * Starts peer discovery for the host device, but first checks the device service's configured IP
 * address for the host against this machine's local addresses. On a mismatch it raises
 * AddressMismatch and starts nothing else. Otherwise it broadcasts only when the host has no
 * configured address, then starts the listener in either case. The event accessors forward
 * subscriptions to the listener, so subscribers hear listener statuses, found peers, and the
 * mismatch raised here. Disable undoes only what Enable started.
 */
using Dorroza.Devices;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Net;
using Dorroza.Application;
using Dorroza.Communication.Peer.Hosting.Sockets;

namespace Dorroza.Communication.Peer.Discovery;

/// <summary>
/// A service for peer discovery.
/// </summary>
internal class DiscoveryService(
    IDeviceHostConfigProperties hostDevice,
    IBroadcastService broadcaster,
    IListenerService listener,
    IDeviceService deviceService,
    ICommunicationStatus communicationStatus,
    ILogger<DiscoveryService> logger)
    : IDiscoveryService
{
    private bool _broadcastEnabled;
    private readonly IBroadcastService _broadcaster = broadcaster;
    private readonly ICommunicationStatus _communicationStatus = communicationStatus;
    private readonly IDeviceService _deviceService = deviceService;
    private bool _enabled;
    /// <summary>
    /// The device number is captured once, at construction.
    /// </summary>
    private readonly int _hostDevice = hostDevice.Number;
    private readonly IListenerService _listener = listener;
    private readonly ILogger _logger = logger;

    /// <summary>
    /// This private backing event lets this class raise AddressMismatch itself, since the listener
    /// raises all other statuses.
    /// </summary>
    private event Action<DiscoveryStatus>? _statusChanged;

    /// <inheritdoc/>
    public event Action<DiscoveryStatus>? StatusChanged
    {
        add
        {
            _listener.StatusChanged += value;
            _statusChanged += value;
        }
        remove
        {
            _listener.StatusChanged -= value;
            _statusChanged -= value;
        }
    }

    /// <inheritdoc/>
    public event Action<DiscoveredPeer>? PeerFound
    {
        add => _listener.PeerFound += value;
        remove => _listener.PeerFound -= value;
    }

    /// <inheritdoc/>
    public void Disable()
    {
        if (_enabled)
        {
            _enabled = false;

            // The broadcaster is disabled only if this instance enabled it, since it was skipped
            // when an address was configured.
            if (_broadcastEnabled)
            {
                _logger.LogDebug("Disabling broadcast.");
                _broadcaster.Disable();
                _broadcastEnabled = false;
            }

            _listener.Stop();
        }
    }

    /// <inheritdoc/>
    public void Enable()
    {
        if (_enabled)
            throw new InvalidOperationException("Already enabled.");

        // This is set before the mismatch check, so after a mismatch a second Enable still throws
        // and Disable still calls Stop on the listener.
        _enabled = true;
        if (TryReportDiscoveryAddressMismatch())
            return;

        if (ShouldBroadcast())
        {
            _logger.LogDebug("Enabling broadcast.");
            _broadcaster.Enable();
            _broadcastEnabled = true;
        }

        _listener.Start();
    }

    /// <summary>
    /// Like the lookup below, this one is null-conditional, so a host device missing from the
    /// device service is treated as having no configured address.
    /// </summary>
    private bool ShouldBroadcast()
        => _deviceService.GetDevice(_hostDevice)?.IPAddress is null;

    private bool TryReportDiscoveryAddressMismatch()
    {
        var settingsIPAddress = _deviceService.GetDevice(_hostDevice)?.IPAddress;
        if (settingsIPAddress is null)
            return false;

        if (IPAddress.IsLoopback(settingsIPAddress))
            return false;

        var localIPAddresses = _communicationStatus.LocalIPAddresses;
        if (localIPAddresses.Contains(settingsIPAddress))
            return false;

        // This address, which may be null, is only used in the log message.
        IPAddress? defaultIPAddress = localIPAddresses.FirstOrDefault(i => i.IsLocal());
        _logger.LogCritical(
            "IP address in settings {SettingsIPAddress} does not match the IP address of this device {DeviceIPAddress}.",
            settingsIPAddress,
            defaultIPAddress);
        _statusChanged?.Invoke(DiscoveryStatus.AddressMismatch);
        return true;
    }
}
