/*
 * Queues newly connected peers and, on each leadership pass, asks each queued peer which device it
 * thinks leads, then moves it into the connected peers set. Connect and disconnect events carry
 * timestamps, and per-device last-activity times discard events that are not newer than those
 * already seen. A pass returns true only when the host has no leader and some peer names a device
 * other than the host. When the host leads, peers that name no leader or a weaker claimant are
 * told that the host leads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Dorroza.Application;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Peer.Peering.Clients;
using Dorroza.Devices;

namespace Dorroza.Communication.Peer.Leadership;

using Device = Dorroza.Devices.Device;
internal class PeerEvaluator : IPeerEvaluator
{
    private readonly IConnectedPeers _connectedPeers;
    private readonly IDeviceService _deviceService;
    private readonly int _hostDevice;
    private readonly ILeaderServiceClient _leaderServiceClient;
    /// <summary>
    /// Guards the queue and the activity map against the event handlers and the evaluation loop
    /// running concurrently.
    /// </summary>
    private readonly Lock _lockObject;
    private readonly ILogger _logger;
    /// <summary>
    /// Latest accepted connect or disconnect time per device; entries are only added or updated,
    /// and RemoveAll leaves them.
    /// </summary>
    private readonly Dictionary<int, DateTimeOffset> _peerLastActivity;
    private readonly IPeerNotifier _peerNotifier;
    /// <summary>
    /// Peers in arrival order awaiting a leader query; the loop always takes the head.
    /// </summary>
    private readonly List<ConnectedPeer> _toEvaluate;

    public PeerEvaluator(
        IConnectedPeers connectedPeers,
        ILeaderServiceClient leaderServiceClient,
        IPeerNotifier peerNotifier,
        IDeviceService deviceService,
        IDeviceHostConfigProperties hostDevice,
        ILogger<LeaderService> logger
        )
    {
        _connectedPeers = connectedPeers;
        _deviceService = deviceService;
        _hostDevice = hostDevice.Number;
        _leaderServiceClient = leaderServiceClient;
        _lockObject = new();
        _logger = logger;
        _peerLastActivity = [];
        _peerNotifier = peerNotifier;
        _toEvaluate = [];
    }

     internal int PeersToEvaluateCount
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                return _toEvaluate.Count;
            }
        }
    }

    /// <summary>
    /// Peeks at the head under the lock, queries it without the lock during the network call, then
    /// removes it only if it is still the same object. A peer dropped by a disconnect or RemoveAll
    /// in the meantime has its result discarded and is not added. The loop runs until the queue is
    /// empty, so peers queued mid-loop are handled too.
    /// </summary>
    public async Task<bool> EvaluateAsync(int? leaderDevice, CancellationToken cancellationToken)
    {
        int connectedPeerCount;
        using (_lockObject.EnterScope())
        {
            connectedPeerCount = _toEvaluate.Count;
        }
        if(connectedPeerCount > 0)
        {
            _logger.LogDebug("Evaluating {Count} newly connected peer(s).", connectedPeerCount);
        }

        bool peersHaveOtherLeader = false;
        ConnectedPeer? peer;
        do
        {
            using (_lockObject.EnterScope())
            {
                peer = _toEvaluate.FirstOrDefault();
            }
            if (peer != null)
            {
                bool hasOtherLeader = await EvaluateAsync(peer.Device, leaderDevice, cancellationToken);
                using (_lockObject.EnterScope())
                {
                    if (peer == _toEvaluate.FirstOrDefault())
                    {
                        _toEvaluate.RemoveAt(0);
                        // A duplicate entry is only logged; the peer is still added.
                        ConnectedPeer? existingPeer = _connectedPeers.Get(peer.Device);
                        if(existingPeer != null)
                        {
                            _logger.LogWarning(
                                "peer {Device} already in ConnectedPeers. Existing: {ExistingVersion}, New: {NewVersion}",
                                peer.Device, existingPeer.Version, peer.Version);
                        }
                        _connectedPeers.Add(peer);
                        peersHaveOtherLeader |= hasOtherLeader;
                    }
                }
            }
        } while (peer != null);

        return peersHaveOtherLeader;
    }

    public void OnConnected(int device, DateTimeOffset time, Version version)
    {
        using (_lockObject.EnterScope())
        {
            // Read before the check updates it, so the log shows the previous time.
            DateTimeOffset? lastActivity = GetLastActivity(device);
            if (!CheckLastPeerActivity(device, time))
            {
                _logger.LogDebug(
                    "OnConnected peer {Device} ignored (stale timestamp: {Time} <= {LastActivity})",
                    device, time, lastActivity);
                return;
            }

            bool inToEvaluate = _toEvaluate.Any(i => i.Device == device);
            bool inConnectedPeers = _connectedPeers.Get(device) != null;
            // A duplicate is only logged and the peer is queued again.
            if (inToEvaluate || inConnectedPeers)
            {
                _logger.LogWarning(
                    "OnConnected peer {Device} already exists (ToEvaluate: {InToEvaluate}, ConnectedPeers: {InConnectedPeers})",
                    device, inToEvaluate, inConnectedPeers);
            }

            _toEvaluate.Add(new ConnectedPeer(device, version));
        }
    }

    public void OnDisconnected(int device, DateTimeOffset time)
    {
        bool removedFromToEvaluate;
        DateTimeOffset? lastActivity;
        using (_lockObject.EnterScope())
        {
            lastActivity = GetLastActivity(device);
            // Short-circuit: a stale disconnect leaves the queue and timestamp untouched, but the
            // device is still removed from the connected peers below. Example: a connect at t=5
            // and a late disconnect at t=3 keep the queued entry.
            removedFromToEvaluate = CheckLastPeerActivity(device, time)
                && _toEvaluate.RemoveAll(i => i.Device == device) > 0;
        }

        bool wasInConnectedPeers = _connectedPeers.Get(device) != null;
        _connectedPeers.Remove(device);

        _logger.LogDebug(
            "OnDisconnected peer {Device} (Time: {Time}, LastActivity: {LastActivity}, RemovedFromToEvaluate: {RemovedFromToEvaluate}, WasInConnectedPeers: {WasInConnectedPeers})",
            device, time, lastActivity, removedFromToEvaluate, wasInConnectedPeers);
    }

    /// <summary>
    /// Clears only the queue; activity times stay, so later events are still compared against them.
    /// </summary>
    public void RemoveAll()
    {
        using (_lockObject.EnterScope())
        {
            _toEvaluate.Clear();
        }
    }

    private DateTimeOffset? GetLastActivity(int device)
    {
        if (!_peerLastActivity.TryGetValue(device, out DateTimeOffset lastActivity))
        {
            return null;
        }
        return lastActivity;
    }

    /// <summary>
    /// Records the time when it is the first time seen or strictly newer. An equal time is
    /// rejected, for example a last time of 10:00:05 against an event at 10:00:05.
    /// </summary>
    private bool CheckLastPeerActivity(int device, DateTimeOffset time)
    {
        if (_peerLastActivity.TryGetValue(device, out DateTimeOffset lastActivity))
        {
            if (time <= lastActivity)
            {
                return false;
            }
            _peerLastActivity[device] = time;
        }
        else
        {
            _peerLastActivity.Add(device, time);
        }
        return true;
    }

    /// <summary>
    /// Skips the query when another device leads. Communication failures return false, so an
    /// unreachable peer never postpones election. Same opinion returns false. With no local leader,
    /// it returns true only if the peer names a device other than the host. With the host leading,
    /// the peer is notified if it names no leader or one with a weaker claim.
    /// </summary>
    private async Task<bool> EvaluateAsync(int device, int? leaderDevice, CancellationToken cancellationToken)
    {
        if (leaderDevice.HasValue && _hostDevice != leaderDevice)
            return false;
        int? peerLeader;
        try
        {
            peerLeader = await _leaderServiceClient.GetLeaderAsync(device, cancellationToken);
        }
        catch(PeerCommunicationException ex)
        {
            if (ex.Result == PeerResult.NotAvailable)
            {
                _logger.LogWarning(
                    "Communication issue obtaining leader from Peer {Peer}.",
                    device);
            }
            else
            {
                _logger.LogError(
                    "Unexpected error obtaining leader from Peer {Peer}.",
                    device);
            }
            return false;
        }

        if (peerLeader == leaderDevice)
            return false;

        if(!leaderDevice.HasValue)
        {
            if(peerLeader.HasValue)
            {
                _logger.LogDebug(
                    "Peer {Peer} believes that leader is Device {Leader}.",
                    device, peerLeader.Value);
            }

            return peerLeader != _hostDevice;
        }

        if (!peerLeader.HasValue)
        {
            _logger.LogInformation("Letting Peer {Peer} know that we're the leader.", device);
            await _peerNotifier.NotifyPeerAsync(
                device,
                _hostDevice,
                cancellationToken
                );
            return false;
        }

        if (HaveBetterClaim(peerLeader.Value))
        {
            _logger.LogWarning("Notifying Peer {Peer} of our better claim to leader.", device);
            await _peerNotifier.NotifyPeerAsync(
                device,
                _hostDevice,
                cancellationToken
                );
            return false;
        }

        if (leaderDevice.HasValue && peerLeader.HasValue)
        {
            _logger.LogWarning(
                "Peer {Peer} believes that Device {Leader} is leader.",
                device, peerLeader.Value);
        }
        return false;
    }

    /// <summary>
    /// A leader-preferred flag on only one side decides the claim. Otherwise the lower device
    /// number wins: with hosts 3 and 8 both unpreferred, host 3 has the better claim.
    /// </summary>
    private bool HaveBetterClaim(int peerLeader)
    {
        Device host = _deviceService.GetDevice(_hostDevice);
        Device peer = _deviceService.GetDevice(peerLeader);

        if (host.LeaderPreferred && !peer.LeaderPreferred)
            return true;
        if (peer.LeaderPreferred && !host.LeaderPreferred)
            return false;

        return _hostDevice < peerLeader;
    }
}
