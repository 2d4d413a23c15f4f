/*
 * Creates a new event for a given int version.
 */
namespace Dorroza.State.Eventing;

public interface IEventFactory
{
    IEvent CreateEvent(int version);
}
