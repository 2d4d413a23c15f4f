/*
 * Converts between stored event rows and in-memory events, resolving command types through the
 * resolver passed in.
 */
#nullable enable

using Dorroza.State.Commands;
using Dorroza.State.Eventing;

namespace Dorroza.State.Persistence.Conversion
{
    internal interface IEventConverter
    {
        Event GetEvent(EventInfo eventInfo, ICommandResolver commandResolver);
        EventInfo GetEventInfo(Event evt);
    }
}
