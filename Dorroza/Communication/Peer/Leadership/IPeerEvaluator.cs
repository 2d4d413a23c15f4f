/*
 * Contract that receives peer connect and disconnect times and versions; its async evaluation
 * takes an optional leader device and returns a bool.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Leadership;

internal interface IPeerEvaluator
{
    Task<bool> EvaluateAsync( int? leaderDevice, CancellationToken cancellationToken );
    void OnConnected( int device, DateTimeOffset time, Version version );
    void OnDisconnected( int device, DateTimeOffset time );
    void RemoveAll( );
}
