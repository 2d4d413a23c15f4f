/*
 * Converts replies between a success flag with an object and a string payload.
 */
namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal interface IReplySerializer
{
    ReplyResult<TReply> Deserialize<TReply>( string payload );
    SerializedReply Serialize( bool success, object reply );
}
