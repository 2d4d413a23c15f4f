/*
 * Hosting status values, and a host that starts on a given address and port and exposes its
 * current status and a change event.
 */
using System;
using System.Net;

namespace Dorroza.Communication.Peer.Hosting;

public enum HostingStatus
{
    AddressMismatch,
    PortInUse,
    Running,
    Starting,
    Stopped,
    UnknownFailure
}

internal interface IHost
{
    HostingStatus Status { get; }
    event Action<HostingStatus> StatusChanged;

    void Start( IPAddress ipAddress, int port );
    void Stop( );
}
