namespace Dorroza.State.Services;

/// <summary>
/// A load of the state, the first or a reload. Declared from its callers: nothing of this program
/// calls it.
/// </summary>
public class StateLoadEventArgs : EventArgs
{
    public bool IsReload { get; set; }
}
