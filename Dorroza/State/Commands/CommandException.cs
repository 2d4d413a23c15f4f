/*
 * Exception raised for a failed command, carrying only a message.
 */
namespace Dorroza.State.Commands;

using System;

public class CommandException : Exception
{
    public CommandException(string message) : base(message)
    {
    }
}
