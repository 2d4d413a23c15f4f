/*
 * Decides whether this device should become leader, returning whether it won and otherwise an
 * optional recheck delay. It requires the network, an active peer service and no running upgrade.
 * It then waits until enough registered devices are connected, or until a timeout has passed since
 * the latest of network availability, follower disconnect and peer service activation. The winner
 * is the first device, preferred ones first and then by number, that runs the highest known
 * version.
 */
using Dorroza.Application;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Devices;
using Dorroza.Upgrade;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Leadership;

internal class LeaderElector : ILeaderElector
{
    private readonly ICommunicationStatus _communicationStatus;
    private readonly IDeviceService _deviceService;
    private readonly IConnectedPeers _connectPeers;
    private readonly ILogger _logger;
    private DateTimeOffset? _networkAvailableSince;
    /// <summary>
    /// Updated by OnFollowerDisconnected, so a lost follower restarts the connection waiting
    /// period.
    /// </summary>
    private DateTimeOffset? _peerLastDisconnected;
    private readonly IPeerServiceInternal _peerService;
    private readonly LeadershipSettings _settings;
    private readonly ITimeProvider _timeProvider;
    private readonly IUpgradeStatus _upgradeStatus;
    private readonly Version _version;

    public LeaderElector(
            IConnectedPeers connectPeers,
            LeadershipSettings settings,
            IDeviceService deviceService,
            IPeerServiceInternal peerService,
            IDeviceHostRuntimeProperties hostDevice,
            ICommunicationStatus communicationStatus,
            IUpgradeStatus upgradeStatus,
            ITimeProvider timeProvider,
            ILogger<LeaderService> logger)
    {
        _communicationStatus = communicationStatus;
        _deviceService = deviceService;
        _connectPeers = connectPeers;
        _logger = logger;
        _peerService = peerService;
        _settings = settings;
        _timeProvider = timeProvider;
        _upgradeStatus = upgradeStatus;
        _version = hostDevice.Version;
        _communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;
        if (communicationStatus.IsNetworkAvailable)
        {
            _networkAvailableSince = _timeProvider.GetLocalNow();
        }
    }

    public (bool Set, int? RecheckMilliseconds) ElectLeader(int deviceNumber)
    {
        _logger.LogDebug("Attempting to elect leader.");

        if (!_communicationStatus.IsNetworkAvailable)
        {
            return (false, null);
        }

        if (!_peerService.ActiveSince.HasValue)
        {
            // The peer service is not active yet, so a short 50 ms recheck is requested instead of
            // judging peers too early.
            return (false, 50);
        }

        if (_upgradeStatus.Status == UpgradeStatus.Running)
        {
            _logger.LogDebug("Skipping leader election due to upgrade running.");
            return (false, null);
        }

        var devices = GetDevices();
        var eligibleMilliseconds = GetEligibleMilliseconds();

        // If don't have enough devices connected to start electing a leader,
        // wait some more.

        if ((devices.Length > 1) &&
            (eligibleMilliseconds < _settings.PeerConnectionTimeoutMilliseconds) &&
            ((_connectPeers.Count * 100 / (devices.Length - 1)) < _settings.PeerConnectionThreshold))
        {
            // The connected share leaves out this device: with 5 devices and 2 peers, integer
            // division gives 2 * 100 / 4 = 50 percent. Below the threshold and inside the timeout,
            // the recheck is the remaining wait, e.g. 10000 - 3000 = 7000.
            _logger.LogDebug("Waiting for more peers to connect.");
            return (false, _settings.PeerConnectionTimeoutMilliseconds - eligibleMilliseconds);
        }

        // If we don't have any peers and we're expecting peers, wait for
        // them to connect so that we have one preferred device decide the
        // leader.

        if (_connectPeers.Count == 0 &&
            devices.Length > 2 &&
            !_settings.AllowPeerless)
        {
            _logger.LogDebug("Waiting for peers to connect.");
            // With more than two devices and no peers yet, -1 is returned instead of a delay.
            return (false, -1);
        }

        // Elect the leader if we have the highest version.

        var maxVersion = GetMaxVersion();
        // Devices come preferred-first, then by number, so the first one running the maximum
        // version wins. If that device is this one, it is elected. If a connected peer reaches
        // that version first, the loop stops without electing. Disconnected peers have no version
        // and are passed over.
        foreach (var number in devices)
        {
            if (number == deviceNumber)
            {
                if (_version == maxVersion)
                {
                    return (true, null);
                }
            }
            else
            {
                var peer = _connectPeers.Get(number);
                if (peer?.Version == maxVersion)
                {
                    break;
                }
            }
        }

        return (false, null);
    }

    public void OnFollowerDisconnected() => _peerLastDisconnected = _timeProvider.GetLocalNow();

    private int[] GetDevices() => _deviceService
        .GetDevices()
        .Where(i => i.IsRegistered && !i.IsDisabled && !i.IsDeleted)
        .OrderByDescending(i => i.LeaderPreferred)
        .ThenBy(i => i.Number)
        .Select(i => i.Number)
        .ToArray();

    /// <summary>
    /// Uses the latest of three start times. Lifted comparisons are false when either side is null,
    /// so a null network timestamp stays null and yields 0. Example: network up at t, peer service
    /// at t+1500, now t+2250.4 gives Ceiling(750.4) = 751.
    /// </summary>
    private int GetEligibleMilliseconds()
    {
        var timestamp = _networkAvailableSince;
        if (_peerLastDisconnected > timestamp)
        {
            timestamp = _peerLastDisconnected;
        }
        if (_peerService.ActiveSince > timestamp)
        {
            timestamp = _peerService.ActiveSince;
        }
        if (!timestamp.HasValue)
        {
            return 0;
        }
        else
        {
            var milliseconds = _timeProvider.GetLocalNow() - timestamp.Value;
            return (int)Math.Ceiling(milliseconds.TotalMilliseconds);
        }
    }

    private Version GetMaxVersion()
    {
        var maxPeerVersion = _connectPeers.MaxVersion;
        // With no peers MaxVersion is null, and Version comparison treats null as smaller, so this
        // host's version is returned.
        return _version > maxPeerVersion ? _version : maxPeerVersion;
    }

    private void CommunicationStatus_NetworkAvailabilityChanged(bool isAvailable)
    {
        if (isAvailable)
        {
            _networkAvailableSince = _timeProvider.GetLocalNow();
        }
        else
        {
            _networkAvailableSince = null;
        }
    }
}
