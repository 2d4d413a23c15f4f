using Dorroza.State.Eventing;

namespace Dorroza.Communication.Peer.Eventing;

/// <summary>
/// The older HTTP version's store of one event type, declared from IgnoreEventsTask with the
/// member it calls; this version's events are kept by 046's state repository. Nothing implements
/// or registers it.
/// </summary>
public interface IEventStore
{
    Task IgnoreEventsAsync(DateOnly businessDate, List<EventIdentifier> events);
}
