/*
 * Extends a serialized message (id, type, payload) with what the router needs to answer it: the
 * source connection, whose IsConnected is checked, the protocol version to reply in, and the
 * sender that delivers the reply.
 */
using Dorroza.Communication.Peer.Sockets.Messaging;

namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

/// <summary>
/// An incoming message received from a peer.
/// </summary>
internal class ReceivedMessage(
    int id,
    string type,
    string? payload,
    IMessageSource source,
    byte protocolVersion,
    IReplySender replySender)
    : SerializedMessage(id, type, payload)
{
    internal byte ProtocolVersion => _protocolVersion;
    internal IReplySender ReplySender => _replySender;
    internal IMessageSource Source => _source;

    private readonly byte _protocolVersion = protocolVersion;
    private readonly IMessageSource _source = source;
    private readonly IReplySender _replySender = replySender;
}
