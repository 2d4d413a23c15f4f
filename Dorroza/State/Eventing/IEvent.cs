/*
 * Describes a mutable event that carries an optional command, created and received times, a
 * device, a sequence, a version and an ignored flag.
 */
using Dorroza.State.Commands;
using System;

namespace Dorroza.State.Eventing;

public interface IEvent
{
    ICommand? Command { get; set; }
    DateTimeOffset Created { get; set; }
    int Device { get; set; }
    bool IsIgnored { get; set; }
    DateTimeOffset Received { get; set; }
    int Sequence { get; set; }
    int Version { get; set; }
}
