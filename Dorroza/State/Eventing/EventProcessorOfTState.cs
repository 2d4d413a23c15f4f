using Dorroza.Application;
using Dorroza.State.Commands;

namespace Dorroza.State.Eventing;

/// <summary>
/// Processes the events of one state. Declared from its callers: nothing of this program calls it.
/// </summary>
public abstract class EventProcessor<TState>
{
    protected EventProcessor(int version, TState state, IDeviceHost deviceHost,
        IDeviceNumberToIdResolver deviceIdResolver, ILogger logger)
    {
        State = state;
    }

    protected TState State { get; }

    protected abstract bool ShouldIgnore(ICommand command, Guid sourceDeviceId);
}
