namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// A command on the ordering state. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderingCommand
{
}
