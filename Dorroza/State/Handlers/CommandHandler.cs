/*
 * Bridges the untyped ICommandHandler interface to a typed handler: the command type is reported
 * as T, and each incoming command is cast to T before the typed override runs.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Handlers;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal abstract class CommandHandler<T> : ICommandHandler
{
    protected abstract void HandleCommand(T command, IStateInternal state, ICommandContext context);

    Type ICommandHandler.CommandType => typeof(T);

    void ICommandHandler.HandleCommand(ICommand command, IStateInternal state, ICommandContext context)
    {
        // The cast throws InvalidCastException if the command is not a T.
        HandleCommand((T)command, state, context);
    }
}
