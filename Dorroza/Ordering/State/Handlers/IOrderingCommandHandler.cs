namespace Dorroza.Ordering.State.Handlers;

/// <summary>
/// A handler of ordering commands. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderingCommandHandler
{
}
