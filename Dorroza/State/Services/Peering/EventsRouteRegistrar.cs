/*
 * Registers the peer routes that serve event requests. Register resolves the converter, the event
 * service and the peer synchronization status service once, and each route lambda captures them.
 * The route names must match the strings that EventsServiceClient sends.
 */
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.State.Services.Peering;

internal class EventsRouteRegistrar : IRouteRegistrar
{
    private readonly IServiceProvider _serviceProvider;

    public EventsRouteRegistrar(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public void Register(IRouteMapper mapper)
    {
        var eventConverter = _serviceProvider.GetRequiredService<IEventConverter>();
        var eventService = _serviceProvider.GetRequiredService<IEventService>();
        var peerSynchronizationStatus = _serviceProvider.GetRequiredService<
            Synchronization.IPeerSynchronizationStatusService>();
        var synchronizationService =
            _serviceProvider.GetRequiredService<Synchronization.ISynchronizationService>();

        mapper.Map<List<EventInfo>, List<EventIdentifier>>("events.add",
            async (events, source, _) =>
            {
                // Every incoming EventInfo is converted before any event is added. The events are
                // stored with FromSync and attributed to the sending device.
                var iEvents = events.Select(i => eventConverter.GetEvent(i)).ToList();
                return await eventService.AddReceivedEventsAsync(iEvents, source.Device,
                    AddReceivedEventsOptions.FromSync);
            });

        mapper.Map<GetEventsRequest, List<EventInfo>>("events.get", async (request, cancellationToken) =>
        {
            return await eventService.GetEventsAsync(request.EventRequests,
                request.MaxEvents, cancellationToken);
        });

        mapper.Map<List<EventIdentifier>, List<EventIdentifier>>("events.ignore",
            async (events, source, cancellationToken) =>
            {
                return await eventService.IgnoreEventsAsync(events,
                    source.Device, cancellationToken);
            });

        // Records the boolean sent by the peer against its device;
        // EventsServiceClient.SetPeerStatusAsync always sends true.
        mapper.Map<bool>("events.status", (complete, source) =>
        {
            peerSynchronizationStatus.SetPeerStatus(source.Device, complete);
        });

        // The service method is mapped directly as a method group, so its signature must fit what
        // Map expects for an EventSummary reply.
        mapper.Map<EventSummary>("events.summary",
            eventService.GetSummaryAsync);
    }
}
