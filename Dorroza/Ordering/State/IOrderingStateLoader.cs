using Dorroza.State.Services;

namespace Dorroza.Ordering.State;

/// <summary>
/// Loads the ordering state and tells when it has. Declared from its callers: nothing of this
/// program calls it.
/// </summary>
public interface IOrderingStateLoader
{
    event EventHandler<StateLoadEventArgs> StateLoaded;
}
