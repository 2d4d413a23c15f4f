/*
 * Contract for one receive step: ReceiveAsync returns a bool, and the contract exposes a carryover
 * buffer and the last receive time. It raises events for replies, invalid data, socket errors and
 * remote disconnects.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Communication.Peer.Sockets;

namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal interface IMessageReceiverProcessor
{
    ByteBuffer CarryoverBuffer { get; }
    DateTimeOffset? LastReceived { get; }

    event Action<System.Net.Sockets.SocketException>? CommunicationError;
    event Action<byte[]>? InvalidMessage;
    event Action? RemoteDisconnected;
    event Action<SerializedMessage>? ReplyReceived;

    Task<bool> ReceiveAsync( CancellationToken cancellationToken );
}
