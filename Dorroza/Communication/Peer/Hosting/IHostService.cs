/*
 * Hosting service that can be switched on and off and disposed, exposing an address, a port and
 * status changes.
 */
using System;
using System.Net;

namespace Dorroza.Communication.Peer.Hosting;

internal interface IHostService : IDisposable
{
    IPAddress IPAddress { get; }
    int Port { get; }
    event Action<HostingStatus> StatusChanged;

    void Disable( );
    void Enable( );
}
