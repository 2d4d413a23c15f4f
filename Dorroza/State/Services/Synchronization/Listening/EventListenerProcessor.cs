/*
 * Queues events received from peers and decides when the queue may be handed to a processor. The
 * state guarded by _lockObject is the queue, whether this host is leader (null while no leader is
 * known) and, for a follower, whether it is synchronized with the leader. Initialize must run
 * before anything can be processed, because until then _isLeader stays null and CanProcess
 * refuses. AddReceivedEvent, OnLeaderChanged and OnPeerSynchronized update that state.
 * ProcessAsync takes a snapshot of actionable events, processes them outside the lock, removes
 * what was processed, and returns 0, EventTimeoutMilliseconds or -1 depending on what remains.
 */
namespace Dorroza.State.Services.Synchronization.Listening;

using Dorroza.Application;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Logging;
using Dorroza.State.Eventing;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

internal class EventListenerProcessor : IEventListenerProcessor
{
    /// <summary>
    /// One second. It is added to each event's arrival time to form EventInfo.Timeout, and
    /// ProcessAsync returns it when actionable events remain but none were processed.
    /// </summary>
    internal const int EventTimeoutMilliseconds = 1_000;
    /// <summary>
    /// CheckStale reports any event still queued 30 seconds after it arrived.
    /// </summary>
    internal const int StaleMilliseconds = 30_000;
    private readonly IReceivedEventsProcessorFactory _eventsProcessorFactory;
    private readonly int _hostDevice;
    private bool? _isLeader;
    /// <summary>
    /// Only meaningful when this host is a follower. OnLeaderChanged resets it, so a follower waits
    /// until the new leader reports synchronized.
    /// </summary>
    private bool _isSynchronizedWithLeader;
    private int? _leaderDevice;
    private readonly Lock _lockObject;
    private readonly ILogger _logger;
    private readonly IPeerService _peerService;
    private readonly IPeerSynchronizationStatusService _peerSynchronizationStatus;
    private readonly List<EventInfo> _queuedEvents;
    private readonly ITimeProvider _timeProvider;

    public EventListenerProcessor(IPeerSynchronizationStatusService peerSynchronizationStatus,
        IReceivedEventsProcessorFactory eventsProcessorFactory,
        IPeerService peerService,
        IDeviceHostConfigProperties hostDevice,
        ITimeProvider timeProvider,
        ILogger<EventListenerService> logger)
    {
        _eventsProcessorFactory = eventsProcessorFactory;
        _hostDevice = hostDevice.Number;
        _lockObject = new Lock();
        _logger = logger;
        _peerService = peerService;
        _peerSynchronizationStatus = peerSynchronizationStatus;
        _queuedEvents = new List<EventInfo>();
        _timeProvider = timeProvider;
    }

    internal List<EventInfo> QueuedEvents => _queuedEvents;

    public int QueuedEventCount
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                return _queuedEvents.Count;
            }
        }
    }

    public bool AddReceivedEvent(IEvent @event)
    {
        using (_lockObject.EnterScope())
        {
            // The stale check runs only when events are already waiting and processing should be
            // possible, meaning this host is leader or is a follower synchronized with the leader.
            // It only logs and leaves the queue unchanged.
            if (_queuedEvents.Count > 0 && _isLeader != null)
            {
                if (_isLeader == true || _isSynchronizedWithLeader == true)
                {
                    CheckStale();
                }
            }

            var now = _timeProvider.GetLocalNow();
            var queued = new EventInfo(@event,
                now,
                now.AddMilliseconds(EventTimeoutMilliseconds));

            Queue(queued);

            // True tells the caller to wake background processing; the event stays queued either
            // way.
            return CanProcess();
        }
    }

    public void Initialize(int? leaderDevice, bool isSynchronizedWithLeader)
    {
        using (_lockObject.EnterScope())
        {
            SetLeader(leaderDevice);

            _isSynchronizedWithLeader = isSynchronizedWithLeader;
        }

        // The handler is attached outside the lock, and Terminate detaches it.
        _peerService.PeerDisconnected += PeerService_PeerDisconnected;
    }

    public void OnLeaderChanged(int? leaderDevice)
    {
        using (_lockObject.EnterScope())
        {
            _isSynchronizedWithLeader = false;

            SetLeader(leaderDevice);
        }
    }

    public bool OnPeerSynchronized(int device)
    {
        using (_lockObject.EnterScope())
        {
            // A follower cares only about the leader's synchronization. For a leader, the return
            // value can still become true when the newly synchronized peer has queued events.
            if (_isLeader == false && device == _leaderDevice)
            {
                _isSynchronizedWithLeader = true;
            }

            return CanProcess();
        }
    }

    public async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        List<EventInfo> events;

        using (_lockObject.EnterScope())
        {
            // Returns -1 when the current role allows nothing in the queue to be processed.
            if (!CanProcess())
            {
                return -1;
            }

            // The snapshot is taken under the lock. The lock is then released during processing,
            // so events can keep arriving.
            events = GetActionableEvents();
        }

        _logger.LogDebug("Processing {Count} received events.", events.Count);
        var processed = await ProcessEventsAsync(events, cancellationToken);

        using (_lockObject.EnterScope())
        {
            // This comparison runs before processed events are removed. The count can only grow if
            // events arrived, or peers became synchronized, while the lock was released.
            var newActionableEvents = GetActionableEvents().Count > events.Count;

            // Fast path for when every queued event was processed. Otherwise each processed
            // EventInfo is removed by reference, since EventInfo does not override equality, which
            // keeps events that arrived in the meantime.
            if (processed.Count == _queuedEvents.Count && _queuedEvents.All(processed.Contains))
            {
                _queuedEvents.Clear();
            }
            else
            {
                processed.ForEach(i => _queuedEvents.Remove(i));
            }

            // Returns 0 when more work is ready now: either new actionable events or a partial
            // run. Example: with 3 events in the snapshot and 2 processed, this returns 0; with 0
            // processed and 3 still actionable, control falls through and returns 1000.
            if (newActionableEvents || (processed.Count > 0 && processed.Count < events.Count))
            {
                return 0;
            }

            if (GetActionableEvents().Count > 0)
            {
                return EventTimeoutMilliseconds;
            }
        }

        // Returns -1 when no actionable events remain, for example when all 3 were processed and
        // none arrived.
        return -1;
    }

    public void Terminate()
    {
        _peerService.PeerDisconnected -= PeerService_PeerDisconnected;
    }

    private bool CanProcess()
    {
        if (_isLeader == null)
        {
            return false;
        }

        if (_queuedEvents.Count == 0)
        {
            return false;
        }

        if (_isLeader == true)
        {
            // A leader can act only on events from peers that are currently synchronized, and it
            // needs at least one such peer.
            return _peerSynchronizationStatus.SynchronizedPeerCount != 0
                && _queuedEvents.Any(i => _peerSynchronizationStatus.IsPeerSynchronized(i.Event.Device));
        }

        // A follower processes the whole queue, but only once it is synchronized with the leader.
        return _isSynchronizedWithLeader;
    }

    private void CheckStale()
    {
        // An event is stale once at least 30 s have passed since it arrived. Example: an event
        // received at t and checked at t+31 s has 31000 ms elapsed and is reported.
        var staleEvents = _queuedEvents.Where(i =>
                (_timeProvider.GetLocalNow() - i.Received).TotalMilliseconds >= StaleMilliseconds);

        if (staleEvents.Any())
        {
            // Each device is listed once, in ascending order, for example "2, 5".
            var staleDevices = staleEvents.Select(i => i.Event.Device)
                .Distinct()
                .OrderBy(d => d);

            string devices = string.Join(", ", staleDevices);

            _logger.LogAndReportError("Device has stale events that need attention.");
            _logger.LogError("Stale events found for devices: {Devices}", devices);
        }
    }

    /// <summary>
    /// A leader gets only events from synchronized peers; any other role gets the whole queue.
    /// </summary>
    private List<EventInfo> GetActionableEvents()
    {
        var events = new List<EventInfo>();
        if (_isLeader == true)
        {
            events.AddRange(_queuedEvents.Where(i =>
                _peerSynchronizationStatus.IsPeerSynchronized(i.Event.Device)));
        }
        else
        {
            events.AddRange(_queuedEvents);
        }

        return events;
    }

    private void PeerService_PeerDisconnected(int device)
    {
        using (_lockObject.EnterScope())
        {
            // Events from a disconnected peer are dropped from the queue instead of being
            // processed.
            _queuedEvents.RemoveAll(i => i.Event.Device == device);
        }
    }

    private async Task<List<EventInfo>> ProcessEventsAsync(List<EventInfo> events, CancellationToken cancellationToken)
    {
        return await _eventsProcessorFactory.CreateProcessor(events).ExecuteAsync(cancellationToken);
    }

    private void Queue(EventInfo newEvent)
    {
        // Keeps each device's events ordered by sequence. The new event goes before the first
        // queued event from the same device with a higher sequence, or at the end if there is
        // none. Example: [A5, B2, A7] plus A6 stops at index 2 and gives [A5, B2, A6, A7]. An
        // event with an equal sequence is placed after the existing one.
        int index = 0;
        for (; index < _queuedEvents.Count; index++)
        {
            var queuedEvent = _queuedEvents[index];

            if (queuedEvent.Event.Device == newEvent.Event.Device && queuedEvent.Event.Sequence > newEvent.Event.Sequence)
            {
                break;
            }
        }

        _queuedEvents.Insert(index, newEvent);
    }

    private void SetLeader(int? leaderDevice)
    {
        // When no leader is known this gives null, which makes CanProcess refuse. Otherwise it is
        // true only when the leader is this host's device number.
        var newIsLeader = leaderDevice.HasValue
            ? leaderDevice == _hostDevice
            : (bool?)null;

        _leaderDevice = leaderDevice;

        if (newIsLeader != _isLeader)
        {
            _isLeader = newIsLeader;
        }
    }
}
