using Dorroza.Communication.Server.Connection;
using Dorroza.Logging;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Server;
using EventSummary = Dorroza.State.Services.Eventing.EventSummary;

namespace Dorroza.State.Services.Synchronization.Tasks.Server;

/// <summary>
/// Task to handle synchronizing events with the server.
/// </summary>
/// <param name="localEvents">The event service.</param>
/// <param name="serverEvents">The event client.</param>
internal class SynchronizeServerEventsTask : ISynchronizeServerEventsTask
{
    /// <inheritdoc />
    public bool EventsIgnored => _eventsIgnored;

    /// <inheritdoc />
    public bool EventsPulled => _eventsPulled;

    private bool _eventsIgnored;

    private bool _eventsPulled;

    private readonly IEventService _localEvents;

    private readonly ILogger _logger;

    private readonly IServerConverter _serverConverter;

    private readonly IEventsServiceClient _serverEvents;

    private readonly ISynchronizationTaskFactory _taskFactory;

    private readonly int _version;

    public SynchronizeServerEventsTask(int version, IEventsServiceClient serverEvents, IEventService localEvents, IServerConverter serverConverter, ISynchronizationTaskFactory taskFactory, ILogger logger)
    {
        _localEvents = localEvents;
        _logger = logger;
        _serverConverter = serverConverter;
        _serverEvents = serverEvents;
        _taskFactory = taskFactory;
        _version = version;
    }

    /// <inheritdoc />
    public async Task<(SynchronizationStatus Status, EventSummary? Summary)> ExecuteAsync(CancellationToken cancellationToken, Action<int, int, bool>? onPullProgress = null)
    {
        //get event summaries
        Site.EventSummary serverSummary;
        try
        {
            serverSummary = await _serverEvents
                .GetSummaryAsync(_version, cancellationToken);
        }
        catch (ServerCommunicationException ex)
        {
            if (ex.Result == ServerResult.NotAvailable)
                _logger
                    .LogWarning("Failed obtaining event summaries from server:  {Error}", ex.Message);
            else
                _logger
                    .LogAndReportError(ex, "Unexpected error retrieving settings from server.");
            return (SynchronizationStatus.GeneralError, null);
        }
        var localSummary = await _localEvents
            .GetSummaryAsync(cancellationToken);

        //reconcile
        var result = await ReconcileEventsAsync(serverSummary, localSummary, cancellationToken, onPullProgress);
        if (result != SynchronizationStatus.Success)
            return (result, null);
        return (SynchronizationStatus.Success, localSummary);
    }

    /// <summary>
    /// Processes an event needs collection.
    /// </summary>
    /// <param name="localNeeds">The local needs.</param>
    /// <param name="serverNeeds">The server needs.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <param name="onPullProgress">The on pull progress action.</param>
    /// <returns>The synchronization status.</returns>
    private async Task<SynchronizationStatus> ProcessEventNeedsAsync(
        List<EventRequest> localNeeds,
        List<EventRequest> serverNeeds,
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null)
    {
        if (localNeeds.Count > 0)
        {
            var neededResult = await PullServerEventsAsync(localNeeds, cancellationToken, onPullProgress);
            if (neededResult != SynchronizationStatus.Success)
                return neededResult;
        }

        if (serverNeeds.Count > 0)
            if (!await PushEventsToServerAsync(serverNeeds, cancellationToken))
                return SynchronizationStatus.GeneralError;

        return SynchronizationStatus.Success;
    }

    /// <summary>
    /// Processes an event ignore collection.
    /// </summary>
    /// <param name="localNeeds">The local needs.</param>
    /// <param name="serverNeeds">The server needs.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>`true` if the needs were processed, otherwise `false`.</returns>
    private async Task<bool> ProcessIgnoreNeedsAsync(
        List<EventIdentifier> localNeeds,
        List<EventIdentifier> serverNeeds,
        CancellationToken cancellationToken)
    {
        if (localNeeds.Count > 0)
            await PullServerIgnoresAsync(localNeeds, cancellationToken);

        if (serverNeeds.Count > 0)
            if (!await PushIgnoresToServerAsync(serverNeeds, cancellationToken))
                return false;

        return true;
    }

    /// <summary>
    /// Pulls server events locally needed.
    /// </summary>
    /// <param name="neededEvents">The needed events.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <param name="onPullProgress">The on pull progress action.</param>
    /// <returns>The synchronization status of the pull.</returns>
    private async Task<SynchronizationStatus> PullServerEventsAsync(
        List<EventRequest> neededEvents,
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null)
    {
        _logger
            .LogDebug("{Count} events identified to pull from server.", neededEvents.Sum(x => x.Count));

        var result = await _taskFactory.CreatePullEventsFromServer(neededEvents, onPullProgress)
            .ExecuteAsync(cancellationToken);
        _eventsPulled = result == SynchronizationStatus.Success;
        return result;
    }

    /// <summary>
    /// Pulls ignored events to local.
    /// </summary>
    /// <param name="localNeeds">The local needs.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task awaiting the ignore operation.</returns>
    private async Task PullServerIgnoresAsync(
        List<EventIdentifier> localNeeds,
        CancellationToken cancellationToken)
    {
        _logger
            .LogDebug("{Count} ignored events identified to pull from server.", localNeeds.Count);

        var result = await _localEvents.IgnoreEventsAsync(localNeeds, cancellationToken: cancellationToken);
        if (result.Count > 0)
            _eventsIgnored = true;
    }

    /// <summary>
    /// Pushes needed events to server.
    /// </summary>
    /// <param name="neededEvents">The needed events.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>`true` if the events were pushed, otherwise `false`.</returns>
    private async Task<bool> PushEventsToServerAsync(
        List<EventRequest> neededEvents,
        CancellationToken cancellationToken)
    {
        _logger
            .LogDebug("{Count} events identified to push to server with sequences {Sequences}.", neededEvents.Sum(x => x.Count), EventSequenceDescriptionFormatter.Format(neededEvents));

        var events = await _localEvents
            .GetEventsAsync(neededEvents, int.MaxValue, cancellationToken);
        var result = await _taskFactory.CreatePushEventsToServer(events)
            .ExecuteAsync(cancellationToken);
        return result == PushResult.Success;
    }

    /// <summary>
    /// Pushes needed ignored event identifiers to server.
    /// </summary>
    /// <param name="serverNeeds">The server needs.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>`true` if the ignored events were pushed, otherwise `false`.</returns>
    private async Task<bool> PushIgnoresToServerAsync(List<EventIdentifier> serverNeeds, CancellationToken cancellationToken)
    {
        try
        {
            _logger
                .LogDebug("{Count} ignored events identified to push to server with sequences {Sequences}.", serverNeeds.Count, EventSequenceDescriptionFormatter.Format(serverNeeds));

            var converted = _serverConverter
                .ToSite(serverNeeds);
            await _serverEvents
                .IgnoreEventsAsync(converted, cancellationToken);
        }
        catch (ServerCommunicationException ex)
        {
            if (ex.Result == ServerResult.NotAvailable)
                _logger
                    .LogWarning("Failed ignoring server events:  {Error}", ex.Message);
            else
                _logger
                    .LogAndReportError(ex, "Unexpected error retrieving settings from server.");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reconciles events between local system and server.
    /// </summary>
    /// <param name="serverSummary">The server event summary.</param>
    /// <param name="localSummary">The local event summary.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <param name="onPullProgress">The on pull progress action.</param>
    /// <returns>The synchronization status of the reconcile.</returns>
    private async Task<SynchronizationStatus> ReconcileEventsAsync(Site.EventSummary serverSummary, EventSummary localSummary, CancellationToken cancellationToken, Action<int, int, bool>? onPullProgress = null)
    {
        var comparer = new EventComparer(localSummary, _serverConverter.FromSite(serverSummary));
        comparer.Compare();

        //process events
        var needResult = await ProcessEventNeedsAsync(comparer.LocalEventNeeds, comparer.RemoteEventNeeds, cancellationToken, onPullProgress);
        if (needResult != SynchronizationStatus.Success)
            return needResult;

        //process ignores
        if (!await ProcessIgnoreNeedsAsync(comparer.LocalIgnoreNeeds, comparer.RemoteIgnoreNeeds, cancellationToken))
            return SynchronizationStatus.GeneralError;

        return SynchronizationStatus.Success;
    }
}
