/*
 * Exposes read-only metadata for a command: two timestamps, a device, a version and two mode
 * flags.
 */
using System;

namespace Dorroza.State.Commands;

public interface ICommandContext
{
    DateTimeOffset Created { get; }
    int Device { get; }
    bool Generating { get; }
    bool Loading { get; }
    DateTimeOffset Received { get; }
    int Version { get; }
}
