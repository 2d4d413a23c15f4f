/*
 * Converts between event objects and their EventInfo form, in both directions.
 */
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Eventing;

internal interface IEventConverter
{
    IEvent GetEvent(EventInfo eventInfo);

    EventInfo GetEventInfo(IEvent evt);
}
