/*
 * Event type for ordering commands at version 1; its attribute names OrderingEventProcessor as the
 * processor, and it adds no members.
 */
using Dorroza.State.Commands;
using Dorroza.State.Eventing;
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Eventing;

[Version(1)]
[Event(typeof(OrderingEventProcessor))]
[UseDeviceStateProvider]
public class OrderingEvent :
    Event,
    IOrderingEvent
{
}
