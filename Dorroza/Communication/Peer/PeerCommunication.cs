/*
 * Starts and stops the leader, device status and peer services as one unit, guarded by an
 * initialized flag.
 */
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Peer.Status;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer;

internal class PeerCommunication : IPeerCommunication
{
    public PeerCommunication(IPeerServiceInternal peerService,
        ILeaderServiceInternal leaderService,
        IDeviceStatusService deviceStatusService,
        ILogger<PeerCommunication> logger)
    {
        _deviceStatusService=deviceStatusService;
        _leaderService=leaderService;
        _logger=logger;
        _peerService=peerService;
    }

    public bool IsInitialized => _initialized;

    public void Initialize()
    {
        _logger.LogDebug("Initializing peer communication.");

        // A second Initialize without an intervening Terminate throws; after Terminate, it can be
        // called again.
        if(_initialized)
        {
            throw new InvalidOperationException("Already enabled.");
        }

        // The flag is set before the services start, so if a Start call throws, Terminate will
        // still try to stop all three.
        _initialized=true;

        _leaderService.Start();
        _deviceStatusService.Start();
        _peerService.Start();
    }

    public void Terminate()
    {
        // Terminate does nothing when not initialized, so repeated calls are harmless. Services
        // stop in a different order from the one they started in, with the peer service last.
        if(_initialized)
        {
            _initialized=false;

            _deviceStatusService.Stop();
            _leaderService.Stop();
            _peerService.Stop();
        }
    }

    private readonly IDeviceStatusService _deviceStatusService;
    private bool _initialized;
    private readonly ILeaderServiceInternal _leaderService;
    private readonly ILogger<PeerCommunication> _logger;
    private readonly IPeerServiceInternal _peerService;
}
