/*
 * Reports the status of devices to the server while this host is the leader. Peer connect and
 * disconnect events add device numbers to a pending set and schedule a report ReportDelaySeconds
 * later. Becoming leader or the server reconnecting schedules an immediate full report instead. A
 * backgrounder calls ProcessAsync, which returns how many milliseconds to wait before it runs
 * again, with Timeout.Infinite when nothing is due. The pending set, due time and full-report flag
 * are shared between event handlers and ProcessAsync under one lock: a snapshot is taken under the
 * lock, sent outside it, and merged back if the send fails.
 */
using System.Net;
using Dorroza.Application;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server;
using Dorroza.Communication.Site;
using Dorroza.Devices;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Status;

internal class DeviceStatusService : IDeviceStatusService
{
    /// <summary>
    /// Sets the batching window. For example, if device 3 changes at 10:00:00 and device 4 at
    /// 10:00:02, both go into one report due at 10:00:05, because the first change fixes the due
    /// time.
    /// </summary>
    internal static int ReportDelaySeconds = 5;
    /// <summary>
    /// Sets how long to wait after a failed send before retrying the same devices.
    /// </summary>
    internal static int RetryIntervalMilliseconds = 15000;

    private readonly IBackgrounder _backgrounder;
    /// <summary>
    /// Holds the device numbers awaiting a report; the set removes duplicates, so repeated changes
    /// to one device are reported once.
    /// </summary>
    private readonly HashSet<int> _devicesToReport = new();
    private readonly Lock _lockObject = new();
    /// <summary>
    /// Null means nothing is scheduled; otherwise it is the earliest time the next report may be
    /// sent.
    /// </summary>
    private DateTimeOffset? _dueTime;
    private readonly ICommunicationStatus _communicationStatus;
    private readonly IDeviceService _deviceService;
    private readonly int _hostDevice;
    private readonly IDeviceHostRuntimeProperties _hostDeviceRuntime;
    private readonly ILeaderServiceInternal _leaderService;
    private readonly ILogger<DeviceStatusService> _logger;
    private readonly IPeerServiceInternal _peerService;
    /// <summary>
    /// When true, the pending set is ignored and every eligible device is reported.
    /// </summary>
    private bool _reportAll;
    private readonly IServerCommunication _serverCommunication;
    private readonly IServerConnectionStatus _serverConnectionStatus;
    private readonly ISystemInfo _systemInfo;
    private readonly ITimeProvider _timeProvider;

    /// <summary>
    /// Returns a copy, so callers never see the set change under them.
    /// </summary>
    internal IReadOnlyList<int> DevicesToReport => [.. _devicesToReport];

    internal DateTimeOffset? DueTime => _dueTime;

    internal bool ReportAll => _reportAll;

    public DeviceStatusService(IPeerServiceInternal peerService,
                               IDeviceService deviceService,
                               IServerCommunication serverCommunication,
                               IDeviceHostConfigProperties hostDevice,
                               ILeaderServiceInternal leaderService,
                               ICommunicationStatus communicationStatus,
                               IBackgrounderFactory backgrounderFactory,
                               ITimeProvider timeProvider,
                               IDeviceHostRuntimeProperties deviceHostRuntime,
                               ISystemInfo systemInfo,
                               IServerConnectionStatus serverConnectionStatus,
                               ILogger<DeviceStatusService> logger)
    {
        // The backgrounder is created here but does nothing until StartCore starts it.
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _communicationStatus = communicationStatus;
        _deviceService = deviceService;
        _hostDevice = hostDevice.Number;
        _hostDeviceRuntime = deviceHostRuntime;
        _leaderService = leaderService;
        _logger = logger;
        _peerService = peerService;
        _serverCommunication = serverCommunication;
        _serverConnectionStatus = serverConnectionStatus;
        _systemInfo = systemInfo;
        _timeProvider = timeProvider;
    }

    /// <summary>
    /// Reporting begins only if leadership is already known to be true; a false or unknown state
    /// waits for the change event.
    /// </summary>
    public void Start()
    {
        _leaderService.IsLeaderChanged += LeaderService_IsLeaderChanged;

        if (_leaderService.IsLeader == true)
            StartCore();
    }

    public void Stop()
    {
        _logger.LogDebug("Stopping device status service.");

        // Unsubscribing first stops a late leadership change from restarting reporting after Stop.
        _leaderService.IsLeaderChanged -= LeaderService_IsLeaderChanged;

        StopCore();
    }

    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        // Pending state is kept while the network is down; the network handler wakes the
        // backgrounder once it returns.
        if (!_communicationStatus.IsNetworkAvailable)
        {
            _logger.LogDebug("Network not available, skipping device status processing");
            return Timeout.Infinite;
        }

        bool reportAll;
        List<int> devicesToReport;

        using (_lockObject.EnterScope())
        {
            if (!_dueTime.HasValue)
                return 0;

            // Example: due at 10:00:05 with now at 10:00:02.4 gives 2600, so the backgrounder
            // waits 2.6 seconds and checks again.
            var waitTime = (int)(_dueTime.Value - _timeProvider.GetLocalNow()).TotalMilliseconds;
            if (waitTime > 0)
            {
                _logger.LogDebug("Device status report scheduled in {WaitTime}ms", waitTime);
                return waitTime;
            }

            // A pending full report takes over from the specific list, since it covers every
            // eligible device anyway.
            if (_reportAll)
            {
                reportAll = true;
                devicesToReport = [];
                _logger.LogDebug("Processing full device status report for all devices");
            }
            else
            {
                reportAll = false;
                devicesToReport = _devicesToReport.ToList();
                _logger.LogDebug("Processing device status report for {DeviceCount} specific devices: [{DeviceList}]",
                                 devicesToReport.Count,
                                 string.Join(", ", devicesToReport));
            }

            // The state is cleared before sending, so changes that arrive during the send start a
            // fresh schedule rather than being lost in this snapshot.
            _devicesToReport.Clear();
            _dueTime = null;
            _reportAll = false;
        }

        if (cancellationToken.IsCancellationRequested)
            return Timeout.Infinite;

        var success = await ReportAsync(reportAll, devicesToReport, cancellationToken);

        using (_lockObject.EnterScope())
        {
            if (!success)
            {
                // Example: if the report for device 3 fails while device 5 was added during the
                // send, the pending set becomes {3, 5}. Because the due time is set to now, the
                // retry after RetryIntervalMilliseconds finds the report already due.
                _dueTime = _timeProvider.GetLocalNow();
                _reportAll |= reportAll;
                _devicesToReport.UnionWith(devicesToReport);

                _logger.LogWarning("Device status report failed, scheduling retry in {RetryInterval}ms. ReportAll: {ReportAll}, Devices: [{DeviceList}]",
                                   RetryIntervalMilliseconds,
                                   _reportAll,
                                   string.Join(", ", _devicesToReport));
                return RetryIntervalMilliseconds;
            }

            _logger.LogDebug("Device status report completed successfully");

            // Check if more reports are pending
            if (!_dueTime.HasValue)
            {
                _logger.LogDebug("No more pending device status reports");
                return Timeout.Infinite;
            }

            // Changes that arrived during the send set a new due time, so the remaining wait is
            // returned, or 0 if it has already passed.
            var nextWaitTime = (int)(_dueTime.Value - _timeProvider.GetLocalNow()).TotalMilliseconds;
            if (nextWaitTime > 0)
            {
                _logger.LogDebug("Next device status report scheduled in {WaitTime}ms", nextWaitTime);
                return nextWaitTime;
            }

            _logger.LogDebug("Device status report due immediately");
            return 0;
        }
    }

    /// <summary>
    /// For a full report the given list is replaced by every registered device that is neither
    /// deleted nor disabled; otherwise the given numbers are used as they are.
    /// </summary>
    private StatusMessage BuildMessage(bool all, List<int> devicesToReport)
    {
        if (all)
        {
            var devices = _deviceService.GetDevices();
            devicesToReport = [.. devices
                .Where(i => i.IsRegistered && !i.IsDeleted && !i.IsDisabled)
                .Select(d => d.Number)];
            _logger.LogDebug("Building device status message for all devices: found {TotalDevices} total, {EligibleDevices} eligible devices: [{DeviceList}]", devices.Count, devicesToReport.Count, string.Join(", ", devicesToReport));
        }
        else
            _logger.LogDebug("Building device status message for specific devices: [{DeviceList}]", string.Join(", ", devicesToReport));

        var deviceStatuses = new List<DeviceStatus>();
        // One timestamp is shared by every entry that has no better connection time of its own.
        var connectionTime = _timeProvider.GetLocalNow();

        foreach (var deviceNumber in devicesToReport)
        {
            var device = _deviceService.GetDevice(deviceNumber);
            var deviceStatus = new DeviceStatus
            {
                Number = deviceNumber,
                Name = device.Name
            };

            // The host device cannot be a peer of itself, so its entry is filled from local system
            // and runtime details.
            if (deviceNumber == _hostDevice)
            {
                deviceStatus.ConnectionStatus = ConnectionStatus.Leader;
                // The host device is reported as the leader; without an ActiveSince time it falls
                // back to now.
                deviceStatus.ConnectionTime = _peerService.ActiveSince ?? _timeProvider.GetLocalNow();
                deviceStatus.IPAddress = GetHostIPAddress();
                deviceStatus.Platform = _systemInfo.Platform;
                deviceStatus.SystemName = _systemInfo.DeviceName;
                deviceStatus.Version = _hostDeviceRuntime.Version;
                _logger.LogDebug("Reporting device status for device: {DeviceNumber} ({DeviceName}): Host device - Status: {Status}", deviceNumber, device.Name, deviceStatus.ConnectionStatus);
            }
            else
            {
                var peer = _peerService.GetPeerInternal(deviceNumber);

                // A device with no peer object is reported as disconnected, with the current time.
                if (peer == null)
                {
                    deviceStatus.ConnectionStatus = ConnectionStatus.Disconnected;
                    deviceStatus.ConnectionTime = connectionTime;
                    _logger.LogDebug("Reporting device status for device: {DeviceNumber} ({DeviceName}): No peer found - Status: {Status}", deviceNumber, device.Name, deviceStatus.ConnectionStatus);
                }
                else
                {
                    // For a connected peer the time is when it connected; for a disconnected peer
                    // it is the last communication, and both fall back to now.
                    if (peer.ConnectionStatus == Communication.Peer.Peering.ConnectionStatus.Connected)
                    {
                        deviceStatus.ConnectionStatus = ConnectionStatus.Connected;
                        deviceStatus.ConnectionTime = peer.Connected ?? connectionTime;
                    }
                    else
                    {
                        deviceStatus.ConnectionStatus = ConnectionStatus.Disconnected;
                        deviceStatus.ConnectionTime = peer.LastCommunication ?? connectionTime;
                    }

                    deviceStatus.IPAddress = peer.Address;
                    deviceStatus.Platform = peer.Platform;
                    deviceStatus.SystemName = peer.SystemName;
                    deviceStatus.Version = peer.Version;
                    _logger.LogDebug("Reporting device status for device: {DeviceNumber} ({DeviceName}): Peer found - Status: {Status}", deviceNumber, device.Name, deviceStatus.ConnectionStatus);
                }
            }
            deviceStatuses.Add(deviceStatus);
        }

        _logger.LogDebug("Built device status message with {StatusCount} device statuses (All: {All})", deviceStatuses.Count, all);

        return new StatusMessage
        {
            All = all,
            Devices = [.. deviceStatuses]
        };
    }

    /// <summary>
    /// Only the change to available needs action; losing the network is handled by the check at the
    /// start of ProcessAsync.
    /// </summary>
    private void CommunicationStatus_NetworkAvailabilityChanged(bool available)
    {
        _logger.LogDebug("Receiving network availability changed to {NetworkAvailable} on device status reporting", available);

        if (available)
        {
            _logger.LogDebug("Network became available, waking device status backgrounder");
            _backgrounder.Wake();
        }
    }

    private IPAddress? GetHostIPAddress()
    {
        if (!_communicationStatus.IsNetworkAvailable)
            return null;

        var local = _communicationStatus.LocalIPAddresses
            .Where(i => i.IsLocal()).ToList();

        // Returns the first local address, or null when the network is down or no local address
        // exists.
        return local.Count > 0 ? local[0] : null;
    }

    private void LeaderService_IsLeaderChanged(bool? isLeader)
    {
        _logger.LogDebug("Leadership change detected, adjusting device status reporting. IsLeader: {IsLeader}", isLeader);

        // Both false and an unknown (null) leadership state stop reporting.
        if (isLeader == true)
            StartCore();
        else
            StopCore();
    }

    private void OnDeviceChanged(int device)
    {
        using (_lockObject.EnterScope())
        {
            var alreadyPending = _devicesToReport.Contains(device);
            _devicesToReport.Add(device);

            if (alreadyPending)
                _logger.LogDebug("Device {DeviceNumber} already scheduled for device status reporting", device);
            else
                _logger.LogDebug("Device status change detected for device {DeviceNumber}, scheduled for reporting", device);

            // The due time is set only when none is pending, so a burst of changes is batched and
            // later changes never push the report back. Waking the backgrounder lets it recompute
            // its wait from the new due time.
            if (!_dueTime.HasValue)
            {
                _dueTime = _timeProvider.GetLocalNow().AddSeconds(ReportDelaySeconds);
                _logger.LogDebug("Scheduling device status report in {DelaySeconds} seconds at {DueTime}", ReportDelaySeconds, _dueTime);
                _backgrounder.Wake();
            }
            else
                _logger.LogDebug("Device status report already scheduled for {DueTime}", _dueTime);
        }
    }

    private void PeerService_PeerConnected(int device)
    {
        _logger.LogDebug("Peer device {DeviceNumber} connected, triggering device status update", device);
        OnDeviceChanged(device);
    }

    private void PeerService_PeerDisconnected(int device)
    {
        _logger.LogDebug("Peer device {DeviceNumber} disconnected, triggering device status update", device);
        OnDeviceChanged(device);
    }

    /// <summary>
    /// Cancellation is checked both before building the message and before sending it; returning
    /// false sends ProcessAsync down its retry path.
    /// </summary>
    private async Task<bool> ReportAsync(bool all, List<int> devicesToReport, CancellationToken cancellationToken)
    {
        if (cancellationToken.IsCancellationRequested)
            return false;

        var message = BuildMessage(all, devicesToReport);

        if (cancellationToken.IsCancellationRequested)
            return false;

        _logger.LogDebug("Sending device status report to server for devices ({Devices})", all ? "all" : string.Join(",", devicesToReport));
        var success = await _serverCommunication.SendMessageAsync(message, cancellationToken);

        if (success)
            _logger.LogDebug("Device status report sent successfully to server");
        else
            _logger.LogWarning("Failed to send device status report to server");

        return success;
    }

    private void ServerConnectionStatus_StatusChanged(object? sender, bool isConnected)
    {
        _logger.LogDebug("Server connection status changed to {IsConnected}", isConnected);

        // A server disconnect is only logged. A connect forces an immediate full report and
        // replaces any pending due time.
        if (isConnected)
        {
            _logger.LogDebug("Server connected, scheduling full device status report");

            using (_lockObject.EnterScope())
            {
                _dueTime = _timeProvider.GetLocalNow();
                _reportAll = true;
                _backgrounder.Wake();
            }
        }
    }

    /// <summary>
    /// Becoming leader starts with an immediate full report; the backgrounder is started before the
    /// handlers that wake it are attached.
    /// </summary>
    private void StartCore()
    {
        _dueTime = _timeProvider.GetLocalNow();
        _reportAll = true;

        _backgrounder.Start();

        _communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;
        _peerService.PeerConnected += PeerService_PeerConnected;
        _peerService.PeerDisconnected += PeerService_PeerDisconnected;
        _serverConnectionStatus.StatusChanged += ServerConnectionStatus_StatusChanged;
    }

    private void StopCore()
    {
        // Does nothing unless the backgrounder is running. Otherwise pending reports are discarded
        // rather than sent, and every handler added by StartCore is detached.
        if (_backgrounder.IsRunning)
        {
            _logger.LogInformation("Stopping device status service");
            _backgrounder.Stop();

            using (_lockObject.EnterScope())
            {
                var pendingCount = _devicesToReport.Count;
                if (pendingCount > 0)
                    _logger.LogWarning("Stopping device status service with {PendingDevices} devices still pending report: [{DeviceList}]",
                                       pendingCount,
                                       string.Join(", ", _devicesToReport));

                _dueTime = null;
                _reportAll = false;
                _devicesToReport.Clear();
            }

            _communicationStatus.NetworkAvailabilityChanged -= CommunicationStatus_NetworkAvailabilityChanged;
            _peerService.PeerConnected -= PeerService_PeerConnected;
            _peerService.PeerDisconnected -= PeerService_PeerDisconnected;
            _serverConnectionStatus.StatusChanged -= ServerConnectionStatus_StatusChanged;
        }
        else
            _logger.LogDebug("Device status service stop requested but was not running");
    }
}
