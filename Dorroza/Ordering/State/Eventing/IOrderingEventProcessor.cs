namespace Dorroza.Ordering.State.Eventing;

/// <summary>
/// Processes the events of the ordering state. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderingEventProcessor
{
}
