/*
 * Immutable metadata handed with each command: the source device, the created and received times
 * and the event version. It also records whether the command was generated locally or is being
 * replayed during loading.
 */
namespace Dorroza.State.Commands;

using System;

internal class CommandContext : ICommandContext
{
    public CommandContext(int device, DateTimeOffset created, int version, DateTimeOffset received, bool generating, bool loading)
    {
        Created = created;
        Device = device;
        Generating = generating;
        Loading = loading;
        Received = received;
        Version = version;
    }

    public DateTimeOffset Created { get; }

    public int Device { get; }

    public bool Generating { get; }

    public bool Loading { get; }

    public DateTimeOffset Received { get; }

    public int Version { get; }
}
