/*
 * Converts between server Site types and local eventing types. Summaries and events come in
 * through FromSite, while identifiers, event requests and local events go out through ToSite.
 */
#nullable enable
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;

namespace Dorroza.State.Services.Synchronization;

internal interface IServerConverter
{
    EventSummary FromSite(Site.EventSummary summary);

    List<IEvent> FromSite(List<Site.Event> events);

    List<Site.EventIdentifier> ToSite(List<EventIdentifier> events);

    List<Site.DeviceEventRequest> ToSite(IEnumerable<EventRequest> requests);

    List<Site.Event> ToSite(IEnumerable<EventInfo> localEvents);
}
