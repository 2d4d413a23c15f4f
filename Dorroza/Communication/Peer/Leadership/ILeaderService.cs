/*
 * Public leader view with nullable state and change events, plus an internal side that sets the
 * leader, records when it changed, and can be started and stopped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Leadership;

public interface ILeaderService
{
    bool? IsLeader { get; }
    int? LeaderDevice { get; }
    LeaderInfo? LeaderInfo { get; }

    event Action<bool?>? IsLeaderChanged;
    event Action<int?>? LeaderChanged;

    Task WaitForLeaderAsync( CancellationToken cancellationToken );
}

internal interface ILeaderServiceInternal : ILeaderService
{
    DateTimeOffset? LeaderChangeTime { get; }

    void SetLeader( int leaderDevice, int sourceDevice );

    void Start( );
    void Stop( );
}
