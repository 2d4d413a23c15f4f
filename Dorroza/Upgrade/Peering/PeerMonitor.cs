/*
 * Watches peer connections and marks an upgrade as required when a newly connected peer reports a
 * higher version than this device. The device version is captured once at construction. Initialize
 * stores the upgrade service and subscribes to PeerConnected, so the handler can call into it.
 */
using Dorroza.Application;
using Dorroza.Communication.Peer.Peering;
using Microsoft.Extensions.Logging;

namespace Dorroza.Upgrade.Peering;

internal class PeerMonitor : IPeerMonitor {
    private readonly Version _currentVersion;
    private readonly ILogger _logger;
    private readonly IPeerService _peerService;
    /// <summary>
    /// Assigned in Initialize; null! only suppresses the nullable warning until then.
    /// </summary>
    private IUpgradeServiceInternal _upgradeService = null!;

    public PeerMonitor(
        IPeerService peerService,
        IDeviceHostRuntimeProperties hostDevice,
        ILogger<PeerMonitor> logger) {

        _currentVersion = hostDevice.Version;
        _logger = logger;
        _peerService = peerService;
    }

    public void Initialize(IUpgradeServiceInternal upgradeService) {
        _upgradeService = upgradeService;
        // Subscribing after the assignment means the handler never runs while the service field is
        // unset.
        _peerService.PeerConnected += PeerService_PeerConnected;
    }

    private void PeerService_PeerConnected(int device) {
        var peer = _peerService.GetPeer(device);

        // A missing peer or version compares as not greater, and equal or older versions do
        // nothing; for example, peer 2.1 against current 2.0 triggers.
        if(peer?.Version > _currentVersion) {
            _logger.LogInformation(
                @"Requiring upgrade due to Peer {Peer} running version {Version}.",
                device, peer.Version);

            _upgradeService.RequireUpgrade();
        }
    }
}
