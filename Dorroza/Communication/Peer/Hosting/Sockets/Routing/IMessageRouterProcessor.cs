/*
 * Contract for a queue of received messages that can be counted, cleared and processed
 * asynchronously with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

internal interface IMessageRouterProcessor
{
    int MessageCount { get; }

    void Clear( );

    Task ProcessAsync( CancellationToken cancellationToken );

    bool Queue( ReceivedMessage message );
}
