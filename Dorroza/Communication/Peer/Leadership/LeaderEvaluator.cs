/*
 * Decides whether the current leader should be abandoned, returning true to abandon it and
 * otherwise an optional recheck delay. A leader is dropped when the network is gone or when it
 * does not run the highest version known among this host and its connected peers. A remote leader
 * is also dropped when its connection is lost. Otherwise only a leader-preferred device acts: it
 * ousts a non-preferred leader if it is the lowest-numbered preferred device on the highest
 * version, after a grace period counted from when the leader was set.
 */
using Dorroza.Application;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Devices;
using Dorroza.Upgrade;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Leadership;

using Device = Dorroza.Devices.Device;

internal class LeaderEvaluator(
            IConnectedPeers connectPeers,
            LeadershipSettings settings,
            IDeviceService deviceService,
            IDeviceHostConfigProperties hostConfig,
            IDeviceHostRuntimeProperties hostRuntime,
            ICommunicationStatus communicationStatus,
            ITimeProvider timeProvider,
            ILogger<LeaderService> logger)
        : ILeaderEvaluator
{
    private readonly ICommunicationStatus _communicationStatus = communicationStatus;
    private readonly IDeviceService _deviceService = deviceService;
    private readonly IConnectedPeers _connectPeers = connectPeers;
    private readonly ILogger _logger = logger;
    private readonly LeadershipSettings _settings = settings;
    private readonly int _thisDevice = hostConfig.Number;
    private readonly ITimeProvider _timeProvider = timeProvider;
    private readonly Version _version = hostRuntime.Version;

    public (bool Operable, int? RecheckMilliseconds) EvaluateLeader(int leaderDevice, DateTimeOffset setTime)
    {
        _logger.LogDebug("Evaluating leader.");

        if (!_communicationStatus.IsNetworkAvailable)
        {
            _logger.LogDebug("Abandoning leader due to no network.");
            return (true, null);
        }

        var maxVersion = GetMaxVersion();
        var thisLeader = leaderDevice == _thisDevice;

        if (thisLeader)
        {
            // Yield if we're running in an old version.
            if (_version != maxVersion)
            {
                _logger.LogDebug("Abandoning ourselves as leader since we're running an older version.");
                return (true, null);
            }
        }
        else
        {
            // Yield if the leader is running an old version.
            var peer = _connectPeers.Get(leaderDevice);
            if (peer != null)
            {
                 if (peer.Version != maxVersion)
                {
                    _logger.LogDebug("Abandoning leader since it's running an older version.");
                    return (true, null);
                }
            }
            else
            {
                // Yield if the connection is lost.
                _logger.LogDebug("Abandoning leader due to connection lost.");
                return (true, null);
            }
        }

        // Perform preferred device evaluation.
     
        var thisDeviceEntity = _deviceService.GetDevice(_thisDevice);
        // Only a leader-preferred device may challenge, and it keeps the leader if it already
        // leads or if the leader is itself preferred.
        if (!thisDeviceEntity.LeaderPreferred)
        {
            return (false, null);
        }

        if (thisLeader && thisDeviceEntity.LeaderPreferred)
        {
            return (false, null);
        }

        if (!thisLeader && (_deviceService.GetDevice(leaderDevice)?.LeaderPreferred ?? false))
        {
            return (false, null);
        }

        // Get possible preferred evaluators, ordered by device number.
        // The first will be the one that gets evaluated.

        int? preferredDevice = GetValidDevices()
            .Where(i => i.LeaderPreferred &&
                ((i.Number == _thisDevice && _version == maxVersion) || _connectPeers.Get(i.Number)?.Version == maxVersion))
            .Select(i => i.Number)
            .OrderBy(i => i)
            .FirstOrDefault();
        // The lowest-numbered preferred device on the maximum version does the evaluating. This
        // device counts when its own version is the maximum; other devices count only when
        // connected at that version.
        if (preferredDevice == _thisDevice)
        {
            // Allow the other device a significant chance to evaluate first.
            var waitTime = _settings.ProclaimWaitTimeMilliseconds -
                (int)(_timeProvider.GetLocalNow() - setTime).TotalMilliseconds;
            // Example: a ProclaimWaitTimeMilliseconds of 5000 with the leader set 1200 ms ago
            // gives a 3800 ms recheck; once the wait is used up, the leader is abandoned.
            if (waitTime > 0)
            {
                return (false, waitTime);
            }

            _logger.LogDebug("Abandoning leader since we're preferred and it's not.");
            return (true, null);
        }

        // Another preferred device comes first in line, so this one leaves the decision to it.
        return (false, null);
    }

    private Version GetMaxVersion()
    {
        var maxPeerVersion = _connectPeers.MaxVersion;
        // A null MaxVersion with no peers compares as smaller, so this host's version wins.
        return _version > maxPeerVersion ? _version : maxPeerVersion;
    }

    private IEnumerable<Device> GetValidDevices() => _deviceService
            .GetDevices()
            .Where(i => i.IsRegistered && !i.IsDisabled && !i.IsDeleted);
}
