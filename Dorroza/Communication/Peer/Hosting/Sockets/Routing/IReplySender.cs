/*
 * Contract for sending a serialized reply tagged with a message id and a protocol version, with
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Communication.Peer.Sockets.Messaging;

namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

internal interface IReplySender
{
    Task SendReplyAsync( int id,
        SerializedReply replyResult,
        byte protocolVersion,
        CancellationToken cancellationToken );
}
