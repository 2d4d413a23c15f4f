/*
 * Pairs a deserialized message body with the protocol version it arrived under.
 */
namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal class MessageInfo(byte protocolVersion, SerializedMessage body)
{
    internal SerializedMessage Body => body;
    internal byte ProtocolVersion => protocolVersion;
}
