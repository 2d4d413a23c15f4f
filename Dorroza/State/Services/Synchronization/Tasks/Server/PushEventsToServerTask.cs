using Dorroza.Communication.Server.Connection;
using Dorroza.Logging;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Server;
using Dorroza.State.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Synchronization.Tasks.Server;

/// <summary>
///     Defines the <see cref="IPushEventsToServerTask" /> model.
/// </summary>
/// <param name="events">
///     A <see cref="List{T}" /> of <see cref="EventInfo" />s containing the events to be pushed.
/// </param>
/// <param name="serverEvents">
///     The <see cref="IEventsServiceClient" /> implementation to use.
/// </param>
/// <param name="serverConverter">
///     The <see cref="IServerConverter" /> implementation to use.
/// </param>
/// <param name="logger">
///     The <see cref="ILogger" /> implementation to use.
/// </param>
internal class PushEventsToServerTask(
    List<EventInfo> events,
    IEventsServiceClient serverEvents,
    IServerConverter serverConverter,
    ILogger logger)
    : IPushEventsToServerTask
{
    /// <summary>
    /// Events per server call. A list no longer than this goes out whole in a single call, even
    /// when it is empty.
    /// </summary>
    internal int BatchSize = 10;
    private readonly List<EventInfo> _events = events;
    private readonly ILogger _logger = logger;
    private readonly IServerConverter _serverConverter = serverConverter;
    private readonly IEventsServiceClient _serverEvents = serverEvents;

    /// <inheritdoc />
    public async Task<PushResult> ExecuteAsync(CancellationToken cancellationToken)
    {
        var index = 0;

        do
        {
            var eventsToSend = _events.Count <= BatchSize
                ? _events
                : _events.Take(new Range(index, index + BatchSize)).ToList();
            var toSend = _serverConverter.ToSite(eventsToSend);

            try
            {
                var success = await _serverEvents.AddEventsAsync(toSend, cancellationToken);

                // A false reply stops the push and asks for a full sync. Batches already accepted
                // by the server are not rolled back.
                if (!success)
                {
                    return PushResult.FullSyncRequired;
                }
            }
            catch (ServerCommunicationException ex)
            {
                if (ex.Result == ServerResult.NotAvailable)
                {
                    _logger.LogWarning("Failed sending events to server:  {Error}", ex.Message);
                }
                else
                {
                    _logger.LogAndReportError(ex, "Unexpected error pushing events to server.");
                }

                // A communication error aborts the remaining batches. Earlier batches may already
                // be on the server.
                return PushResult.Failed;
            }

            _logger.LogDebug(
                "Pushed {Count} events to server with sequences {Sequences}.",
                eventsToSend.Count,
                EventSequenceDescriptionFormatter.Format(eventsToSend));

            index += BatchSize;
        } while (index < _events.Count);

        return PushResult.Success;
    }
}
