/*
 * Peer socket that can connect out or wrap an existing connection, be associated with a device,
 * receive, and send either one-way messages or requests that wait for a typed reply. Device,
 * Version, Platform and SystemName are nullable and correspond to the values Associate takes.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Communication.Peer.Sockets.Messaging;

namespace Dorroza.Communication.Peer.Sockets;

internal interface IPeerSocket : IDisposable
{
    DateTimeOffset? Connected { get; }
    int? Device { get; }
    bool IsConnected { get; }
    bool IsOutbound { get; }
    DateTimeOffset? LastCommunication { get; }
    DateTimeOffset? ReceivingSince { get; }
    string? Platform { get; }
    /// <summary>
    /// Nullable; AuthenticationService only writes it into log messages.
    /// </summary>
    IPEndPoint? RemoteIPEndPoint { get; }
    Version? Version { get; }
    string? SystemName { get; }

    event Action<IPeerSocket, Peering.DisconnectReason>? DisconnectRequested;

    void Associate( int device, Version applicationVersion, string platform, string systemName );
    void Close( );

    Task ConnectAsync( IPAddress ipAddress, int port, CancellationToken cancellationToken );
    void Receive( );
    Task SendAsync<TRequest>( string type,
        TRequest payload,
        CancellationToken cancellationToken );
    Task<WaitForReplyResult<TReply>> SendAndReceiveAsync<TRequest, TReply>( string type,
        TRequest payload,
        CancellationToken cancellationToken );
}
