/*
 * Root of the ordering handlers: the untyped ICommandHandler call casts the command to T and the
 * state to IOrderingState, throwing InvalidCastException on a mismatch, and passes them on without
 * the command context.
 */
using Dorroza.Ordering.State.Commands;
using Dorroza.State.Commands;
using System;

namespace Dorroza.Ordering.State.Handlers
{
    public abstract class OrderingCommandHandler<T> : IOrderingCommandHandler, ICommandHandler
        where T : IOrderingCommand
    {
        Type ICommandHandler.CommandType => typeof(T);

        protected abstract void HandleCommand(T command, IOrderingState state);

        void ICommandHandler.HandleCommand(ICommand command, Dorroza.State.IStateInternal state, ICommandContext context)
        {
            HandleCommand((T)command, (IOrderingState)state);
        }
    }
}
