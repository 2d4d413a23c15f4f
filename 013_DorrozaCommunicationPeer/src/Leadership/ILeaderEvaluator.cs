using System;

namespace Dorroza.Communication.Peer.Leadership;

/// <summary>
/// changed is false when the given leader stays; newLeaderDevice is the replacement.
/// </summary>
internal interface ILeaderEvaluator
{
    (bool changed, int? newLeaderDevice) EvaluateLeader( int leaderDevice, DateTimeOffset setTime );
}
