/*
 * Builds DeviceStatus snapshots for the non-deleted devices and for the host device. It turns
 * changes from the network, device, leader and peer services into two notification events.
 * Initialize attaches the handlers and Terminate detaches them, so the events fire only between
 * those two calls. Statuses are computed from current service state on each request, not cached.
 * The events only tell subscribers to read again, and their handlers run on the thread pool.
 */
using Dorroza.Application;
using Dorroza.Communication;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using PublicDeviceStatus = Dorroza.Devices.Peering.DeviceStatus;
using ConnectionStatus = Dorroza.Communication.Peer.Peering.ConnectionStatus;

namespace Dorroza.Devices.Peering;

internal class DeviceStatusService : IDeviceStatusService
{
    private readonly ICommunicationStatus _communicationStatus;
    private readonly IDeviceHostRuntimeProperties _deviceInfo;
    private readonly IDeviceService _deviceService;
    /// <summary>
    /// Configured number of this host's device, compared with device numbers to choose the host
    /// branch and to filter device changes.
    /// </summary>
    private readonly int _hostDevice;
    private readonly ILeaderService _leaderService;
    private readonly ILogger<DeviceStatusService> _logger;
    private readonly IPeerService _peerService;

    public DeviceStatusService(IPeerService peerService, ILeaderService leaderService, IDeviceService deviceService, IDeviceHostConfigProperties hostConfig, ICommunicationStatus communicationStatus, IDeviceHostRuntimeProperties hostRuntime, ILogger<DeviceStatusService> logger)
    {
        _communicationStatus = communicationStatus;
        _deviceInfo = hostRuntime;
        _deviceService = deviceService;
        _hostDevice = hostConfig.Number;
        _leaderService = leaderService;
        _logger = logger;
        _peerService = peerService;
    }

    public event EventHandler? DeviceStatusesChanged;
    public event EventHandler? HostDeviceStatusChanged;

    /// <summary>
    /// Deleted devices are left out; the rest keep the order in which the device service returns
    /// them.
    /// </summary>
    public List<PublicDeviceStatus> GetDeviceStatuses()
    {
        var deviceStatuses = new List<PublicDeviceStatus>();

        foreach (var device in _deviceService.GetDevices().Where(i => !i.IsDeleted))
        {
            var status = GetDeviceStatus(device);
            deviceStatuses.Add(status);
        }

        return deviceStatuses;
    }

    /// <summary>
    /// No IsDeleted check here, so the host's status is returned even if its record is marked
    /// deleted.
    /// </summary>
    public PublicDeviceStatus GetHostDeviceStatus()
    {
        var device = _deviceService.GetDevice(_hostDevice);
        return GetDeviceStatus(device);
    }

    public void Initialize()
    {
        _communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;
        _deviceService.DeviceChanged += DeviceService_DeviceChanged;
        _leaderService.IsLeaderChanged += LeaderService_IsLeaderChanged;
        _leaderService.LeaderChanged += LeaderService_LeaderChanged;
        _peerService.PeerConnected += PeerService_PeerConnected;
        _peerService.PeerDisconnected += PeerService_PeerDisconnected;
    }

    public void Terminate()
    {
        _communicationStatus.NetworkAvailabilityChanged -= CommunicationStatus_NetworkAvailabilityChanged;
        _deviceService.DeviceChanged -= DeviceService_DeviceChanged;
        _leaderService.IsLeaderChanged -= LeaderService_IsLeaderChanged;
        _leaderService.LeaderChanged -= LeaderService_LeaderChanged;
        _peerService.PeerConnected -= PeerService_PeerConnected;
        _peerService.PeerDisconnected -= PeerService_PeerDisconnected;
    }

    private void CommunicationStatus_NetworkAvailabilityChanged(bool isAvailable)
    {
        // Network availability feeds the host's connection flag and address, and the host also
        // appears in the full list, so both events are raised.
        RaiseDeviceStatusesChanged();
        RaiseHostDeviceStatusChanged();
    }

    private void DeviceService_DeviceChanged(DeviceChange change)
    {
        RaiseDeviceStatusesChanged();

        // Every device change affects the list, but only a change to the host's own record affects
        // the host status.
        if (change.Device == _hostDevice)
        {
            RaiseHostDeviceStatusChanged();
        }
    }

    private PublicDeviceStatus GetDeviceStatus(Device device)
    {
        // Three cases. Example with host 3: device 3 reads local network state and the runtime
        // version. A registered, enabled device 5 reads the peer service. A disabled or
        // unregistered device 7 is not connected and has no address or version.
        bool isHost = device.Number == _hostDevice;
        bool isConnected;
        IPAddress? address;
        Version? version;

        if (isHost)
        {
            isConnected = _communicationStatus.IsNetworkAvailable;
            address = GetHostIPAddress();
            version = _deviceInfo.Version;
        }
        else if (device.IsRegistered && !device.IsDisabled)
        {
            var peer = _peerService.GetPeer(device.Number);
            isConnected = peer.ConnectionStatus == ConnectionStatus.Connected;
            address = peer.Address;
            version = peer.Version;
        }
        else
        {
            isConnected = false;
            address = null;
            version = null;
        }

        // IsLeader is false for every device while LeaderDevice is null. Port and LastConnected
        // come from the stored record in all three cases.
        var status = new PublicDeviceStatus
        {
            Device = device.Number,
            IPAddress = address,
            IsConnected = isConnected,
            IsDisabled = device.IsDisabled,
            IsHost = isHost,
            IsLeader = device.Number == _leaderService.LeaderDevice,
            IsRegistered = device.IsRegistered,
            LastConnected = device.LastConnectionTo,
            Name = device.Name,
            SystemId = device.SystemId,
            Version = version,
            Port = device.Port
        };

        return status;
    }

    private IPAddress? GetHostIPAddress()
    {
        if (!_communicationStatus.IsNetworkAvailable)
        {
            return null;
        }

        // Only addresses passing IsLocal are kept, and the first in LocalIPAddresses order is
        // returned. The result is null when none qualifies.
        var networkAddresses = _communicationStatus.LocalIPAddresses.Where(i => i.IsLocal()).ToList();

        if (networkAddresses.Count > 0)
        {
            return networkAddresses[0];
        }

        return null;
    }

    /// <summary>
    /// Whether this host leads changes only the host status. The list event for leader changes
    /// comes from LeaderChanged.
    /// </summary>
    private void LeaderService_IsLeaderChanged(bool? nullable)
    {
        RaiseHostDeviceStatusChanged();
    }

    private void LeaderService_LeaderChanged(int? obj)
    {
        _logger.LogDebug("Processing leader change in device status service.");
        RaiseDeviceStatusesChanged();
    }

    private void PeerService_PeerConnected(int device)
    {
        RaiseDeviceStatusesChanged();
    }

    private void PeerService_PeerDisconnected(int device)
    {
        RaiseDeviceStatusesChanged();
    }

    private void RaiseDeviceStatusesChanged()
    {
        // The delegate is copied to a local before the check, so a handler detached afterwards
        // still cannot cause a null call. Exceptions thrown by subscribers are logged and reported
        // on the thread pool and never reach the code that raised the change.
        var handler = DeviceStatusesChanged;

        if (handler != null)
        {
            Task.Run(() =>
            {
                try
                {
                    handler.Invoke(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    _logger.LogAndReportError(ex, "Unexpected exception reporting device statuses changed.");
                }
            });
        }
    }

    private void RaiseHostDeviceStatusChanged()
    {
        var handler = HostDeviceStatusChanged;

        if (handler != null)
        {
            Task.Run(() =>
            {
                try
                {
                    handler?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    _logger.LogAndReportError(ex, "Unexpected exception reporting host device status changed.");
                }
            });
        }
    }
}
