/*
 * Tracks which peer devices have reported their state as synchronized and raises
 * PeerSynchronizedChanged when that changes. The set is guarded by a lock. Callers mark peers
 * through SetPeerStatus, a peer disconnect marks that peer unsynchronized, and a leader change
 * clears the whole set. Start hooks those peer and leader events and Stop unhooks them.
 */
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Synchronization
{
    internal class PeerSynchronizationStatusService : IPeerSynchronizationStatusService
    {
        private readonly Dorroza.Communication.Peer.Leadership.ILeaderService _leaderService;
        private readonly System.Threading.Lock _lockObject;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
        private readonly IPeerService _peerService;
        private readonly HashSet<int> _synchronizedPeers;

        public PeerSynchronizationStatusService(IPeerService peerService,
            ILeaderService leaderService,
            Microsoft.Extensions.Logging.ILogger<PeerSynchronizationStatusService> logger)
        {
            _leaderService = leaderService;
            _lockObject = new System.Threading.Lock();
            _logger = logger;
            _peerService = peerService;
            _synchronizedPeers = new HashSet<int>();
        }

        public int SynchronizedPeerCount
        {
            get
            {
                lock (_lockObject)
                {
                    return _synchronizedPeers.Count;
                }
            }
        }

        public event Action<int, bool> PeerSynchronizedChanged;

        public bool IsPeerSynchronized(int peerDevice)
        {
            lock (_lockObject)
            {
                return _synchronizedPeers.Contains(peerDevice);
            }
        }

        public void SetPeerStatus(int device, bool synchronized)
        {
            bool wasChanged;
            // The debug message is logged only for devices other than the current leader; the
            // leader is read outside the lock.
            if (synchronized && device != _leaderService.LeaderDevice)
            {
                _logger.LogDebug("Peer reported state synchronization as complete.");
            }

            lock (_lockObject)
            {
                if (synchronized)
                {
                    // Marking a peer synchronized always counts as a change, even if it was
                    // already in the set, so listeners hear every such report; removal counts only
                    // if the peer was present.
                    _synchronizedPeers.Add(device);
                    wasChanged = true;
                }
                else
                {
                    wasChanged = _synchronizedPeers.Remove(device);
                }
            }
            // The event is raised after the lock is released, so handlers do not run while holding
            // it.
            if (wasChanged)
            {
                PeerSynchronizedChanged?.Invoke(device, synchronized);
            }
        }

        public void Start()
        {
            _leaderService.LeaderChanged += LeaderService_LeaderChanged;
            _peerService.PeerDisconnected += PeerService_PeerDisconnected;
        }

        public void Stop()
        {
            _leaderService.LeaderChanged -= LeaderService_LeaderChanged;
            _peerService.PeerDisconnected -= PeerService_PeerDisconnected;
        }

        private void LeaderService_LeaderChanged(int? leaderDevice)
        {
            _logger.LogDebug("Processing leader change in peer synchronization status service.");
            lock (_lockObject)
            {
                // Clearing raises no PeerSynchronizedChanged events, so listeners are not told
                // which peers dropped out.
                _synchronizedPeers.Clear();
            }
        }

        private void PeerService_PeerDisconnected(int device)
        {
            SetPeerStatus(device, false);
        }
    }
}
