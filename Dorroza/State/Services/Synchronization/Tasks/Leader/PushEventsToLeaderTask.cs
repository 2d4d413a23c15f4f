using Dorroza.State.Services.Eventing;

namespace Dorroza.State.Services.Synchronization.Tasks.Leader;

/// <summary>
/// Task to handle pushing events to the leader.
/// </summary>
internal class PushEventsToLeaderTask : IPushEventsToLeaderTask
{
    /// <summary>
    /// Gets or sets the size of each batch of events to push to the leader at a time.
    /// </summary>
    internal int BatchSize = 50;

    private readonly List<EventInfo> _events;

    private readonly int _leaderDevice;

    private readonly Services.Peering.IEventsServiceClient _leaderEvents;

    private readonly IEventService _localEvents;

    private readonly ILogger _logger;

    /// <summary>
    /// Constructs a new instance of the <see cref="PushEventsToLeaderTask"/>.
    /// </summary>
    /// <param name="leaderDevice">The leader device.</param>
    /// <param name="events">The collection of events to push.</param>
    /// <param name="leaderEvents">The leader events client.</param>
    /// <param name="localEvents">The local event service.</param>
    /// <param name="logger">The logger.</param>
    public PushEventsToLeaderTask(int leaderDevice, List<EventInfo> events, Services.Peering.IEventsServiceClient leaderEvents, IEventService localEvents, ILogger logger)
    {
        _events = events;
        _leaderDevice = leaderDevice;
        _leaderEvents = leaderEvents;
        _localEvents = localEvents;
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task<bool> ExecuteAsync(CancellationToken cancellationToken)
    {
        // The loop body always runs once, so an empty list still sends one empty batch. For 120
        // events with BatchSize 50, the ranges are 0..50, 50..100 and 100..150, and Take clamps
        // the last one to 20 events.
        int index = 0;
        do
        {
            //create list of events to send
            var eventsToSend = _events.Count <= BatchSize
                ? _events
                : [.. _events.Take(new Range(index, index + BatchSize))];

            //send events to the leader
            var leaderResult = await _leaderEvents
                .AddEventsAsync(_leaderDevice, eventsToSend, cancellationToken);
            // A null result aborts the remaining batches. Batches already sent stay on the leader.
            if (leaderResult == null)
            {
                _logger
                    .LogError("Failed sending events to leader.");
                return false;
            }
            _logger
                .LogDebug("Pushed {Count} events to leader.", eventsToSend.Count);
            //mark leader ignored on local
            if (leaderResult.Count > 0)
            {
                _logger
                    .LogDebug("Leader ignored {Count} event(s).", leaderResult.Count);
                // The events the leader reported as ignored are marked ignored locally, scoped to
                // the leader device.
                await _localEvents
                    .IgnoreEventsAsync(leaderResult, _leaderDevice, cancellationToken);
            }
            // When the whole list was sent in one batch, this step pushes index past Count and
            // ends the loop.
            index += BatchSize;
        }
        while (index < _events.Count);

        return true;
    }
}
