/*
 * Identifies a command by a Guid and names it with a string.
 */
using System;

namespace Dorroza.State.Commands;

public interface ICommand
{
    Guid Id { get; }
    string Name { get; }
}
