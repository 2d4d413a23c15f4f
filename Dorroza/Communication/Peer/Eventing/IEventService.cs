using Dorroza.State.Eventing;

namespace Dorroza.Communication.Peer.Eventing;

/// <summary>
/// The older HTTP version's event service, declared from EventsController with the members it
/// calls; this version's is 047's. Nothing implements or registers it.
/// </summary>
public interface IEventService
{
    Task<List<EventTypeIdentifiers>> AddEventsAsync(List<IEvent> events, bool fromSync);

    Task<List<EventInfo>> GetDeviceEventsAsync(byte device, DateOnly businessDate, List<DeviceEventTypeInfo> neededEvents);

    Task<List<EventInfo>> GetMissingEventsAsync(DateOnly businessDate, List<EventTypeSummary> sourceSummaries);

    Task IgnoreEventsAsync(DateOnly businessDate, List<EventTypeIdentifiers> events);
}
