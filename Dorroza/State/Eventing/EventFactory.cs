/*
 * Creates events carrying only Version; callers fill in the remaining fields.
 */
namespace Dorroza.State.Eventing;

internal class EventFactory : IEventFactory
{
	public IEvent CreateEvent(int version)
	{
		return new Event
		{
			Version = version
		};
	}
}
