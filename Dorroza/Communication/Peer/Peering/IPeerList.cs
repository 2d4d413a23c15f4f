/*
 * Contract for the collection of internal peers keyed by device number. It offers filtered views
 * by connect, heartbeat and connected state, lookup by IP address settings number, and events when
 * peers are added or removed.
 */
using System;
using System.Collections.Generic;

namespace Dorroza.Communication.Peer.Peering;

internal interface IPeerList
{
    IReadOnlyList<IPeerInternal> All { get; }
    bool AreAllConnected { get; }
    IReadOnlyList<IPeerInternal> CanConnect { get; }
    IReadOnlyList<IPeerInternal> CanHeartbeat { get; }
    IReadOnlyList<IPeerInternal> Connected { get; }
    int Count { get; }
    event Action<IPeerInternal>? PeerAdded;
    event Action<IPeerInternal>? PeerRemoved;

    void Add( IPeerInternal peer );
    IPeerInternal Get( int device );
    IReadOnlyList<IPeerInternal> GetByIPAddressSettings( int ipAddressSettingsNumber );
    void Remove( int number );
}
