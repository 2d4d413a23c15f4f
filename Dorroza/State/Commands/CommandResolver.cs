/*
 * Maps a short name such as OrderCancel to Dorroza.State.Commands.OrderCancelCommand in ICommand's
 * assembly, or returns null when no such type is found.
 */
using System;

namespace Dorroza.State.Commands;

internal class CommandResolver : ICommandResolver
{
    public Type? Resolve(string name)
    {
        string assemblyQualifiedName = $"Dorroza.State.Commands.{name}Command, {typeof(ICommand).Assembly.GetName().Name}";
        var type = Type.GetType(assemblyQualifiedName);
        return type;
    }
}
