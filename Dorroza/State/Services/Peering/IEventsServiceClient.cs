/*
 * Client contract for calling a peer device's events service, with each call addressed by an
 * integer device number. The add, get and summary calls return nullable results, so callers must
 * handle null. The ignore and peer-status calls return a bool, and every call takes a cancellation
 * token.
 */
#nullable enable
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;

namespace Dorroza.State.Services.Peering;

internal interface IEventsServiceClient
{
    Task<List<EventIdentifier>?> AddEventsAsync(
        int device,
        List<EventInfo> events,
        CancellationToken cancellationToken);

    Task<List<IEvent>?> GetEventsAsync(
        int device,
        List<EventRequest> requests,
        int maxEvents,
        CancellationToken cancellationToken);

    Task<EventSummary?> GetSummaryAsync(
        int device,
        CancellationToken cancellationToken);

    Task<bool> IgnoreEventsAsync(
        int device,
        List<EventIdentifier> events,
        CancellationToken cancellationToken);

    Task<bool> SetPeerStatusAsync(
        int device,
        CancellationToken cancellationToken);
}
