/*
 * Sends heartbeats to peers and disconnects peers that have gone quiet. The constructor hands
 * ProcessAsync to a backgrounder, and each pass returns the milliseconds until the next heartbeat
 * is due, or Timeout.Infinite while the network is unavailable. Start subscribes to network
 * availability changes, whose handler calls Wake on the backgrounder. Stop stops the backgrounder.
 * Within a pass, HeartbeatAsync sends the due heartbeats and finds the next due time, then
 * DisconnectStale uses the same frequency plus a fixed overage.
 */
namespace Dorroza.Communication.Peer.Peering
{
    internal class MonitoringService : IMonitoringService
    {
        /// <summary>
        /// Grace added to the heartbeat frequency before a peer counts as stale; with a 10000 ms
        /// frequency a peer is disconnected after 15000 ms without communication.
        /// </summary>
        internal const int StalePeerHeartbeatOverageMilliseconds = 5_000;

        private readonly Threading.IBackgrounder _backgrounder;
        private readonly ICommunicationStatus _communicationStatus;
        private readonly int _frequencyMilliseconds;
        private readonly ILogger _logger;
        private readonly IPeerList _peerList;
        private readonly ITimeProvider _timeProvider;

        public MonitoringService(
            IPeerList peerList,
            PeeringSettings settings,
            ICommunicationStatus communicationStatus,
            Threading.IBackgrounderFactory backgrounderFactory,
            ITimeProvider timeProvider,
            ILogger<MonitoringService> logger)
        {
            _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
            _communicationStatus = communicationStatus;
            _frequencyMilliseconds = settings.HeartbeatFrequencyMilliseconds;
            _logger = logger;
            _peerList = peerList;
            _timeProvider = timeProvider;
        }

        public void Start()
        {
            _communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;
            _backgrounder.Start();
        }

        public void Stop()
        {
            _backgrounder.Stop();
        }

        /// <summary>
        /// When the network is down, nothing is sent or disconnected and Timeout.Infinite (-1) is
        /// returned. Stale peers are checked only after every heartbeat sent in this pass has
        /// completed.
        /// </summary>
        internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
        {
            if (!_communicationStatus.IsNetworkAvailable)
            {
                return Timeout.Infinite;
            }

            var result = await HeartbeatAsync(cancellationToken);
            DisconnectStale();
            return result;
        }

        /// <summary>
        /// The isAvailable value is not used; waking the backgrounder lets ProcessAsync re-check
        /// IsNetworkAvailable itself.
        /// </summary>
        private void CommunicationStatus_NetworkAvailabilityChanged(bool isAvailable)
        {
            _logger.LogDebug("Network availability change recognized in heartbeat service.");
            _backgrounder.Wake();
        }

        private void DisconnectStale()
        {
            _logger.LogTrace("Disconnecting stale peers");
            var now = _timeProvider.GetLocalNow();
            var staleMilliseconds = _frequencyMilliseconds + StalePeerHeartbeatOverageMilliseconds;

            foreach (var peer in _peerList.Connected)
            {
                // A peer that has never communicated gives null here, and the >= comparison is
                // then false, so it stays connected.
                var sinceLastCommunication = now - peer.LastCommunication;
                if (sinceLastCommunication?.TotalMilliseconds >= staleMilliseconds)
                {
                    // Consider peer dead.
                    peer.DisconnectAsync(DisconnectReason.Stale);
                }
            }
        }

        private async Task<int> HeartbeatAsync(CancellationToken cancellationToken)
        {
            _logger.LogTrace("Processing heartbeats");
            var localNow = _timeProvider.GetLocalNow();

            var nextDue = localNow.AddMilliseconds(_frequencyMilliseconds);
            var tasks = new List<Task>();
            // Peer.CanHeartbeat requires a LastCommunication value, which the null-forgiving
            // access below depends on.
            foreach (var peer in _peerList.CanHeartbeat)
            {
                var nextPeerDue = peer.LastCommunication!.Value
                    .AddMilliseconds(_frequencyMilliseconds);
                if (nextPeerDue <= localNow)
                {
                    // Due; send.
                    var task = Task.Run(async () =>
                        await peer.HeartbeatAsync(cancellationToken),
                        cancellationToken);
                    tasks.Add(task);
                }
                else if (nextPeerDue < nextDue)
                {
                    // Not due yet, but this is the sooner than nextDue; reset.
                    nextDue = nextPeerDue;
                }
            }

            // Wait for them all to complete.
            await Task.WhenAll(tasks);

            // Measured against a fresh time because the heartbeats take time. Example: with a
            // 10000 ms frequency, a peer last heard 3000 ms ago sets nextDue to now+7000; if
            // sending took 200 ms, this returns 6800, and a due time already passed clamps to 0.
            return Math.Max(0, (int)Math.Ceiling((nextDue - _timeProvider.GetLocalNow()).TotalMilliseconds));
        }
    }
}
