/*
 * Contract for encrypting a byte array and decrypting a slice of one.
 */
namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal interface IMessageEncryptor
{
    byte[] Decrypt( byte[] data, int index, int count );
    byte[] Encrypt( byte[] data );
}
