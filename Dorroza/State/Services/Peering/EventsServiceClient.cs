/*
 * Sends event requests to a peer device through the peer service, using the route names registered
 * by EventsRouteRegistrar, and turns the replies into results. GetEventsAsync logs what it asks
 * for and returns null on any non-success result. On success it converts the returned EventInfo
 * list into events through Translate, which logs what arrived. The other calls either return the
 * reply as it stands or report only whether the send succeeded.
 */
using System.Text;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Microsoft.Extensions.Logging;
using IPeerService = Dorroza.Communication.Peer.Peering.IPeerService;

namespace Dorroza.State.Services.Peering;

internal class EventsServiceClient : IEventsServiceClient
{
    private readonly IEventConverter _eventConverter;
    private readonly ILogger _logger;
    private readonly IPeerService _peerService;

    public EventsServiceClient(IPeerService peerService,
        IEventConverter eventConverter, ILogger<EventsServiceClient> logger)
    {
        _eventConverter = eventConverter;
        _logger = logger;
        _peerService = peerService;
    }

    public async Task<List<EventIdentifier>?> AddEventsAsync(int device,
        List<EventInfo> events,
        CancellationToken cancellationToken)
    {
        var result = await _peerService.SendMessageAsync<List<EventInfo>,
            List<EventIdentifier>>(device, "events.add", events, cancellationToken: cancellationToken);
        // The reply is returned without inspecting Result.
        return result.Reply;
    }

    public async Task<List<IEvent>?> GetEventsAsync(int device,
        List<EventRequest> requests, int maxEvents, CancellationToken cancellationToken)
    {
        LogRequesting(requests, device);

        GetEventsRequest request = new(requests, maxEvents);

        var result = await _peerService
            .SendMessageAsync<GetEventsRequest, List<EventInfo>>(device, "events.get", request,
                cancellationToken: cancellationToken);

        // Any result other than Success yields null. Callers see the same null when a conversion
        // in Translate fails.
        if (result.Result != Communication.Peer.Peering.PeerResult.Success)
            return null;

        return Translate(result.Reply!);
    }

    public async Task<EventSummary?> GetSummaryAsync(int device,
        CancellationToken cancellationToken)
    {
        var result = await _peerService.SendMessageAsync<Communication.Peer.Peering.NoRequest, EventSummary>(
            device, "events.summary", null, cancellationToken: cancellationToken);
        return result.Reply;
    }

    public async Task<bool> IgnoreEventsAsync(int device,
        List<EventIdentifier> events,
        CancellationToken cancellationToken)
    {
        var result = await _peerService
            .SendMessageAsync<List<EventIdentifier>, Communication.Peer.Peering.NoReply>(device, "events.ignore", events,
                cancellationToken: cancellationToken);
        // Only success is reported; NoReply carries no data.
        return result.Result == Communication.Peer.Peering.PeerResult.Success;
    }

    public async Task<bool> SetPeerStatusAsync(int device,
        CancellationToken cancellationToken)
    {
        // The status sent is always true; the receiving route stores it per device.
        var result = await _peerService.SendMessageAsync<bool, Communication.Peer.Peering.NoReply>(device,
            "events.status", true, cancellationToken: cancellationToken);
        return result.Result == Communication.Peer.Peering.PeerResult.Success;
    }

    private void LogReceived(List<IEvent> events)
    {
        var logBuilder = new StringBuilder();
        logBuilder.Append("Received event");
        if (events.Count != 1)
            logBuilder.Append('s');

        logBuilder.Append(' ');

        bool first = true;
        // Events are grouped by device, the groups are ordered by device, and each group is
        // ordered by sequence, so the log does not depend on arrival order. For example, events
        // 2:5, 1:3 and 2:4 are logged as "Received events 1:3, 2:4-5 from leader."
        var groupedAndOrderedEvents = events.GroupBy(i => i.Device, (k, e) =>
                        new { Device = k, Events = e.OrderBy(i => i.Sequence).ToArray() })
                    .OrderBy(i => i.Device);

        foreach (var group in groupedAndOrderedEvents)
        {
            if (first)
                first = false;
            else
                logBuilder.Append(", ");

            // A group shows only its first and last sequence, so gaps inside a range do not appear
            // in the log.
            if (group.Events.Length == 1)
                logBuilder.Append($"{group.Device}:{group.Events[0].Sequence}");
            else
                logBuilder.Append($"{group.Device}:{group.Events[0].Sequence}-{
                        group.Events[^1].Sequence}");
        }

        logBuilder.Append(" from leader.");
        _logger.LogDebug(logBuilder.ToString());
    }

    private void LogRequesting(List<EventRequest> requests, int targetDevice)
    {
        var logBuilder = new StringBuilder();
        logBuilder.Append("Requesting event");
        // The plural depends on the total requested count, so a total of 0 also reads "events".
        if (requests.Sum(r => r.Count) != 1)
            logBuilder.Append('s');

        logBuilder.Append(' ');

        bool first = true;
        foreach (var request in requests)
        {
            if (first)
                first = false;
            else
                logBuilder.Append(", ");

            // For example, Device 3 with FromSequence 10 and Count 3 appends "3-10 to 3-12"; with
            // Count 1 it appends "3-10".
            if (request.Count == 1)
                logBuilder.Append($"{request.Device}-{request.FromSequence}");
            else
                logBuilder.Append($"{request.Device}-{request.FromSequence} to {
                        request.Device}-{request.FromSequence + request.Count - 1}");
        }

        logBuilder.Append($" from Device {targetDevice}.");
        _logger.LogDebug(logBuilder.ToString());
    }

    private List<IEvent>? Translate(List<EventInfo> eventInfos)
    {
        List<IEvent> events = new(eventInfos.Count);
        // A StateException from any single conversion discards the whole batch and returns null,
        // and nothing is logged as received.
        try
        {
            foreach (var eventInfo in eventInfos)
            {
                var eventObject = _eventConverter.GetEvent(eventInfo);
                events.Add(eventObject);
            }
        }
        catch (StateException)
        {
            return null;
        }

        LogReceived(events);
        return events;
    }
}
