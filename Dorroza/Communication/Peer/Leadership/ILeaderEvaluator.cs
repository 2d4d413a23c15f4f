using System;

namespace Dorroza.Communication.Peer.Leadership;

/// <summary>
/// Operable is true when the given leader is to be given up; RecheckMilliseconds is when to evaluate again.
/// </summary>
internal interface ILeaderEvaluator
{
    (bool Operable, int? RecheckMilliseconds) EvaluateLeader( int leaderDevice, DateTimeOffset setTime );
}
