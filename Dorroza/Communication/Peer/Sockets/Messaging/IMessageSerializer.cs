/*
 * Serializes messages with a version, id and type; evaluates whether bytes hold a partial, full or
 * invalid message; and deserializes a slice.
 */
namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal enum EvaluateResultCode
{
    Partial,
    Full,
    Invalid
}

internal interface IMessageSerializer
{
    MessageInfo Deserialize( byte[] data, int index, int count );
    EvaluateResult Evaluate( byte[] data, int index, int count );
    byte[] Serialize<T>( byte version, int id, string type, T payload );
}
