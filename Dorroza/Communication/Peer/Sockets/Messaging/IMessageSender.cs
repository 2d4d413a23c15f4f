/*
 * Contract for sending typed messages. The first overload returns an int and defaults the payload
 * and a version of 1; the second takes an explicit id and version.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal interface IMessageSender
{
    Task<int> SendAsync<T>( string type,
        T payload = default,
        byte version = 1,
        CancellationToken cancellationToken = default );
    Task SendAsync<T>( string type,
        T payload,
        int id,
        byte version,
        CancellationToken cancellationToken );
}
