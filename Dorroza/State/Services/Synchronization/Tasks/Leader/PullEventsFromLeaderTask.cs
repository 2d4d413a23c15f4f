using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;

namespace Dorroza.State.Services.Synchronization.Tasks.Leader;

/// <summary>
/// Task to handle pulling events from the leader.
/// </summary>
internal class PullEventsFromLeaderTask : IPullEventsFromLeaderTask
{
    /// <summary>
    /// Gets or sets the size of each batch of events to pull from the leader at a time.
    /// </summary>
    internal int BatchSize = 50;

    private readonly int _leaderDevice;

    private readonly Services.Peering.IEventsServiceClient _leaderEvents;

    private readonly IEventService _localEvents;

    private readonly ILogger _logger;

    private readonly Dictionary<int, EventRequest> _neededEvents;

    private readonly Action<int, int, bool>? _onPullProgress;

    private readonly int _totalNeeded;

    /// <summary>
    /// Constructs a new instance of the <see cref="PullEventsFromLeaderTask"/>.
    /// </summary>
    /// <param name="leaderDevice">The leader device.</param>
    /// <param name="neededEvents">The collection of needed events.</param>
    /// <param name="leaderEvents">The leader events client.</param>
    /// <param name="localEvents">The local event service.</param>
    /// <param name="onPullProgress">Delegate for on pull progress notification.</param>
    /// <param name="logger">The logger.</param>
    public PullEventsFromLeaderTask(int leaderDevice, List<EventRequest> neededEvents, Services.Peering.IEventsServiceClient leaderEvents, IEventService localEvents, Action<int, int, bool>? onPullProgress, ILogger logger)
    {
        _leaderDevice = leaderDevice;
        _leaderEvents = leaderEvents;
        _localEvents = localEvents;
        _logger = logger;
        // ToDictionary throws if two requests share a Device, so each device may appear only once.
        // The dictionary holds the same request objects that UpdateNeededForPull later advances.
        _neededEvents = neededEvents.ToDictionary(i => i.Device);
        _onPullProgress = onPullProgress;
        // The sum of all requested counts is only the denominator for progress reports and is
        // never reduced as events arrive.
        _totalNeeded = neededEvents.Sum(e => e.Count);
    }

    /// <inheritdoc />
    public async Task<SynchronizationStatus> ExecuteAsync(CancellationToken cancellationToken)
    {
        int pulled = 0;
        do
        {
            //request events from the leader
            var result = await _leaderEvents
                .GetEventsAsync(_leaderDevice, [.. _neededEvents.Values], BatchSize, cancellationToken);

            // A null result counts as failure. An empty list is a normal result and ends the loop
            // through UpdateNeededForPull.
            if (result == null)
            {
                _logger
                    .LogError("Failed obtaining events from leader.");
                return SynchronizationStatus.GeneralError;
            }
            _logger
                .LogDebug("Pulled {Count} events from leader.", result.Count);

            pulled += result.Count;
            // Progress is reported after every batch, including an empty final one, with the
            // running total pulled so far.
            _onPullProgress?.Invoke(pulled, _totalNeeded, false);
            if (result.Count > 0)
            {
                //merge the events
                var mergeResult = await _localEvents
                    .AddReceivedEventsAsync(result, options: AddReceivedEventsOptions.FromSync);
                // A merge failure returns at once, before the needed requests are advanced.
                if (mergeResult == null)
                    return SynchronizationStatus.StateError;
            }

            //flush remaining
            UpdateNeededForPull(result);
        }
        while (_neededEvents.Count > 0);
        return SynchronizationStatus.Success;
    }

    /// <summary>
    /// Updates the needed events for the given collection of events pulled.
    /// </summary>
    /// <param name="events">The collection of events.</param>
    private void UpdateNeededForPull(List<IEvent> events)
    {
        //update needed, if we did not return the full max count, then there are not more events on the leader
        if (events.Count < BatchSize)
        {
            // Clearing the requests is what ends the do-while loop. Without it a short batch would
            // be requested again.
            _neededEvents.Clear();
            return;
        }
        //group events by device so we can iterate them
        //they should be in order by sequence
        var groups = events.GroupBy(i => i.Device);
        foreach (var group in groups)
        {
            //get the device key
            var key = group.Key;
            //how many events did we get
            var eventCount = group.Count();
            //get the collection to update if found
            var needed = _neededEvents[key];
            //check if we got them all
            if (eventCount == needed.Count)
            {
                // A finished device is dropped so it is not sent in the next request.
                _neededEvents.Remove(key);
                continue;
            }
            //update the tracking collection
            needed.FromSequence += eventCount;
            needed.Count -= eventCount;
        }
    }
}
