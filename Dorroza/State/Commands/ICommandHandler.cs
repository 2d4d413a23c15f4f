/*
 * Pairs the Type of command it handles with a method that applies a command to the internal state.
 */
using System;

namespace Dorroza.State.Commands;

internal interface ICommandHandler
{
    Type CommandType { get; }
    void HandleCommand(ICommand command, IStateInternal state, ICommandContext context);
}
