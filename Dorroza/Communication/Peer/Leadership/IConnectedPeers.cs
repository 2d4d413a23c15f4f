/*
 * Contract for a set of connected peers keyed by device number, exposing their count, their device
 * numbers and a MaxVersion.
 */
using System;
using System.Collections.Generic;

namespace Dorroza.Communication.Peer.Leadership;

internal interface IConnectedPeers
{
    Version MaxVersion { get; }
    int Count { get; }
    IReadOnlyCollection<int> Devices { get; }

    void Add( ConnectedPeer peer );
    ConnectedPeer Get( int device );
    void Remove( int device );
    void RemoveAll( );
}
