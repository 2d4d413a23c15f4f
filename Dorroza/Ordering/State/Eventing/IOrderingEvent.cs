namespace Dorroza.Ordering.State.Eventing;

/// <summary>
/// An event of the ordering state. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderingEvent
{
}
