/*
 * Reply outcome codes, and a receiver that can be started and stopped and waits asynchronously for
 * the typed reply to a message id. It reports socket errors, invalid bytes, remote disconnects and
 * unexpected exceptions through events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Communication.Peer.Sockets;

namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal enum WaitForReplyResultCode
{
    Success,
    Timeout,
    Error
}

internal interface IMessageReceiver : IDisposable
{
    DateTimeOffset? LastReceived { get; }
    int ReplyCount { get; }

    event Action<System.Net.Sockets.SocketException>? CommunicationError;
    event Action<byte[]>? InvalidMessage;
    event Action? RemoteDisconnected;
    event Action<Exception>? UnexpectedError;

    void Start( );
    void Stop( );

    Task<WaitForReplyResult<T>> WaitForReplyAsync<T>( int message, CancellationToken cancellationToken );
}
