/*
 * Public messaging for typed messages: broadcast to all peers, optionally with options and
 * excluded devices; send to one device; and subscribe to a message type. The internal side adds a
 * send queue count, an immediate awaitable broadcast, delivery of received messages to
 * subscribers, and start and stop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Notification.Site;

namespace Dorroza.Communication.Peer.Notifications;

/// <summary>
/// Bit flags: None is 0 and EnforceVersion is 1.
/// </summary>
[Flags]
public enum SendOptions
{
    None = 0,
    EnforceVersion = 1 << 0
}

public interface INotificationService
{
    void Broadcast<T>( T message ) where T : IMessage;
    void Broadcast<T>( T message, SendOptions options ) where T : IMessage;
    void Broadcast<T>( T message, SendOptions options, HashSet<int> excludeDevices ) where T : IMessage;

    Task SendAsync<T>( int device, T message, CancellationToken cancellationToken ) where T : IMessage;
    Task SendAsync<T>( int device, T message, SendOptions options, CancellationToken cancellationToken ) where T : IMessage;

    void Subscribe<T>( Action<T> handler ) where T : IMessage;
}

internal interface INotificationServiceInternal : INotificationService
{
    int SendQueueCount { get; }

    Task BroadcastImmediateAsync<T>( T message, SendOptions options = SendOptions.None ) where T : IMessage;

    void Receive( List<IMessage> messages );

    void Start( );
    void Stop( );
}
