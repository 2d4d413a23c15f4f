namespace Dorroza.State;

/// <summary>
/// A state that command handlers change. Declared from its callers: nothing of this program calls it.
/// </summary>
public abstract class State<THandler>
{
    protected State(IEnumerable<THandler> handlers)
    {
    }

    protected abstract void Clear();
}
