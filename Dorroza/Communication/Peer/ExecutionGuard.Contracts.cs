/*
 * Defines guards that report whether work may run under a set of conditions and raise an event
 * when that changes. The requirement values are bit flags, so several can be combined with |; for
 * example, Leader | NetworkAvailable is 9.
 */
using System;
using System.Collections.Concurrent;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Peering;

namespace Dorroza.Communication.Peer;

[Flags]
public enum ExecutionGuardRequirements
{
    Leader = 1,
    LeaderKnown = 2,
    HostConnected = 4,
    NetworkAvailable = 8
}

public interface IExecutionGuard : IDisposable
{
    bool Allowed { get; }

    event Action<bool> AllowedChanged;
}

public interface IExecutionGuardFactory
{
    IExecutionGuard Create( ExecutionGuardRequirements requirements );
}
