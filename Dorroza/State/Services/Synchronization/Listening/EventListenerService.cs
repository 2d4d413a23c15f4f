/*
 * Connects the listener processor to leadership changes, peer synchronization and received events,
 * and runs the processor's ProcessAsync through a backgrounder created in the constructor. Start
 * must run before events can be processed. It starts the backgrounder, subscribes to leader and
 * synchronization changes, then initializes the processor with the current leader and whether that
 * leader is already synchronized. Received events and synchronization changes wake the
 * backgrounder only when the processor reports that processing is possible.
 */
namespace Dorroza.State.Services.Synchronization.Listening;

using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Dorroza.State.Eventing;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

internal class EventListenerService : IEventListenerService
{
    private readonly IBackgrounder _backgrounder;
    private readonly ILeaderService _leaderService;
    private readonly ILogger _logger;
    private readonly IPeerSynchronizationStatusService _peerSynchronizationStatus;
    private readonly IEventListenerProcessor _processor;

    public bool HasQueuedEvents => _processor.QueuedEventCount > 0;

    public EventListenerService(
        IEventListenerProcessor processor,
        IPeerSynchronizationStatusService peerSynchronizationStatus,
        ILeaderService leaderService,
        IBackgrounderFactory backgrounderFactory,
        ILogger<EventListenerService> logger)
    {
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _leaderService = leaderService;
        _logger = logger;
        _peerSynchronizationStatus = peerSynchronizationStatus;
        _processor = processor;
    }

    public void Start()
    {
        _backgrounder.Start();

        _leaderService.LeaderChanged += LeaderService_LeaderChanged;
        _peerSynchronizationStatus.PeerSynchronizedChanged += PeerSynchronizationStatus_PeerSynchronizedChanged;

        int? leader = _leaderService.LeaderDevice;
        // With no known leader, the follower flag starts false.
        var isSynchronizedWithLeader = leader != null && _peerSynchronizationStatus.IsPeerSynchronized(leader.Value);

        _processor.Initialize(leader, isSynchronizedWithLeader);
    }

    public void Stop()
    {
        _leaderService.LeaderChanged -= LeaderService_LeaderChanged;
        _peerSynchronizationStatus.PeerSynchronizedChanged -= PeerSynchronizationStatus_PeerSynchronizedChanged;

        _processor.Terminate();
        _backgrounder.Stop();
    }

    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        // The processor's result (0, 1000 or -1) is passed straight back to the backgrounder.
        return await _processor.ProcessAsync(cancellationToken);
    }

    private void LeaderService_LeaderChanged(int? leaderDevice)
    {
        _logger.LogDebug("Processing leader change in event listener service.");
        _processor.OnLeaderChanged(leaderDevice);

    }

    private void PeerSynchronizationStatus_PeerSynchronizedChanged(int device, bool synchronized)
    {
        // Only a peer becoming synchronized can enable processing; a peer losing synchronization
        // is ignored here.
        if (synchronized && _processor.OnPeerSynchronized(device))
        {
            _backgrounder.Wake();
        }
    }

    public void ReceiveEvent(IEvent @event)
    {
        // The event is queued in both cases; false only means processing has to wait.
        if (_processor.AddReceivedEvent(@event))
        {
            _backgrounder.Wake();
        }
        else
        {
            _logger.LogDebug("Event queued for later processing.");
        }
    }
}
