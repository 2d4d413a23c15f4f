/*
 * Client contract for the server events service that works in Site types rather than local event
 * types. The add call reports a bool, ignore returns a plain Task, and get and summary may return
 * null.
 */
#nullable enable
using Dorroza.State.Site;

namespace Dorroza.State.Services.Server;

internal interface IEventsServiceClient
{
    Task<bool> AddEventsAsync(
        List<Site.Event> events,
        CancellationToken cancellationToken);

    Task<List<Site.Event>?> GetEventsAsync(
        List<Site.DeviceEventRequest> devices,
        int maxEvents,
        CancellationToken cancellationToken);

    Task<Site.EventSummary?> GetSummaryAsync(int version, CancellationToken cancellationToken);

    Task IgnoreEventsAsync(
        List<Site.EventIdentifier> events,
        CancellationToken cancellationToken);
}
