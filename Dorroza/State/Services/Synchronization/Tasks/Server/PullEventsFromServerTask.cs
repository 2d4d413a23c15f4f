using Dorroza.Communication.Server.Connection;
using Dorroza.Logging;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Server;
using Dorroza.State.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Synchronization.Tasks.Server;

/// <summary>
///     Defines the <see cref="IPullEventsFromServerTask" /> model.
/// </summary>
/// <param name="neededEvents">
///     A <see cref="List{T}" /> of <see cref="EventRequest" />s representing the events to be pulled.
/// </param>
/// <param name="serverEvents">
///     The <see cref="IEventsServiceClient" /> implementation to use.
/// </param>
/// <param name="localEvents">
///     The <see cref="IEventService" /> implementation to use.
/// </param>
/// <param name="serverConverter">
///     The <see cref="IServerConverter" /> implementation to use.
/// </param>
/// <param name="onPullProgress">
///     An <see cref="Action{T1,T2,T3}" /> to handle pull progress or <c>null</c> if not used.
/// </param>
/// <param name="logger">
///     The <see cref="ILogger" /> implementation to use.
/// </param>
internal class PullEventsFromServerTask(
    List<EventRequest> neededEvents,
    IEventsServiceClient serverEvents,
    IEventService localEvents,
    IServerConverter serverConverter,
    Action<int, int, bool>? onPullProgress,
    ILogger logger)
    : IPullEventsFromServerTask
{
    /// <summary>
    /// Events requested per server call. A reply with fewer events than this is taken as the end of
    /// every needed range.
    /// </summary>
    internal int BatchSize = 50;
    private readonly IEventService _localEvents = localEvents;
    private readonly ILogger _logger = logger;
    private readonly List<DeviceEventRequest> _neededEvents = serverConverter.ToSite(neededEvents);
    private readonly Action<int, int, bool>? _onPullProgress = onPullProgress;
    private readonly IServerConverter _serverConverter = serverConverter;
    private readonly IEventsServiceClient _serverEvents = serverEvents;
    /// <summary>
    /// The total for progress reports, taken from the request counts. It can differ from the number
    /// the server actually returns.
    /// </summary>
    private readonly int _totalNeeded = neededEvents.Sum(e => e.Count);

    /// <inheritdoc />
    public async Task<SynchronizationStatus> ExecuteAsync(CancellationToken cancellationToken)
    {
        var pulled = 0;

        do
        {
            List<Site.Event>? events;

            try
            {
                events = await _serverEvents.GetEventsAsync(_neededEvents, BatchSize, cancellationToken);
            }
            catch (ServerCommunicationException ex)
            {
                if (ex.Result == ServerResult.NotAvailable)
                {
                    _logger.LogWarning("Failed obtaining events from server:  {Error}", ex.Message);
                }
                else
                {
                    _logger.LogAndReportError(ex, "Unexpected error retrieving events from server.");
                }

                return SynchronizationStatus.GeneralError;
            }

            // A null reply means the server call did not succeed.
            if (events == null)
            {
                _logger.LogWarning("No events obtained from server.");
                return SynchronizationStatus.GeneralError;
            }

            _logger.LogDebug("Pulled {Count} events from server.", events.Count);
            pulled += events.Count;
            // Progress is reported after every call, including an empty one; true marks the source
            // as the server.
            _onPullProgress?.Invoke(pulled, _totalNeeded, true);

            if (events.Count > 0)
            {
                var result = await _localEvents.AddReceivedEventsAsync(
                    _serverConverter.FromSite(events),
                    options: AddReceivedEventsOptions.FromSync);

                // A null result from the local store ends the pull with StateError. Events already
                // added from earlier batches stay stored.
                if (result == null)
                {
                    return SynchronizationStatus.StateError;
                }
            }

            UpdateNeededForPull(events);
        } while (_neededEvents.Count > 0);

        return SynchronizationStatus.Success;
    }

    private void UpdateNeededForPull(List<Site.Event> events)
    {
        // A short batch ends the loop. For example, with BatchSize 50, a reply of 30 clears every
        // request, while a reply of 50 moves each device's start past its last returned sequence.
        if (events.Count < BatchSize)
        {
            _neededEvents.Clear();
        }
        else
        {
            // Each device must appear only once in the needed list, or ToDictionary throws. Every
            // returned event's device must also be in the list, or the lookup throws.
            var dict = _neededEvents.ToDictionary(i => i.Device);

            foreach (var evt in events)
            {
                // Dictionary values are the same request objects held in _neededEvents, so this
                // advances the list that the next GetEventsAsync call sends.
                dict[evt.Device].FromSequence = evt.Sequence + 1;
            }
        }
    }
}
