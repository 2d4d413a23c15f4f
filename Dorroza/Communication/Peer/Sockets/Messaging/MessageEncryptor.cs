/*
 * Encrypts and decrypts peer message bytes with AES in CBC mode with PKCS7 padding, building a
 * fresh Aes instance for each call from the key and IV fixed at construction.
 */
using Dorroza.Application;
using Microsoft.Extensions.Logging;
using System.IO;
using System.Security.Cryptography;

namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal class MessageEncryptor : IMessageEncryptor
{
    private readonly byte[] _iv;
    private readonly byte[] _key;
    private readonly ILogger _logger;

    public MessageEncryptor(IDeviceHostConfigProperties deviceHost, ILogger<PeerSocket> logger)
    {
        _iv = deviceHost.Site.ToByteArray();
        _key = deviceHost.Site.ToByteArray();
        _logger = logger;
    }

    /// <summary>
    /// Decrypts only the given slice of data. A CryptographicException, such as a padding error
    /// from corrupted bytes, is logged and turns into a null result, so callers must check for
    /// null.
    /// </summary>
    public byte[] Decrypt(byte[] data, int index, int count)
    {
        using var aes = CreateEncryption();
        var decryptor = aes.CreateDecryptor();
        using var source = new MemoryStream(data, index, count);
        using var stream = new CryptoStream(source, decryptor, CryptoStreamMode.Read);
        using var destination = new MemoryStream();
        try
        {
            stream.CopyTo(destination);
        }
        catch (CryptographicException ex)
        {
            _logger.LogError("Failed decrypting message from peer: {Message}", ex.Message);
            return null;
        }

        return destination.ToArray();
    }

    public byte[] Encrypt(byte[] data)
    {
        using var aes = CreateEncryption();
        var encryptor = aes.CreateEncryptor();
        using var stream = new MemoryStream();
        using var cryptoStream = new CryptoStream(stream, encryptor, CryptoStreamMode.Write);
        cryptoStream.Write(data);
        // FlushFinalBlock writes the last padded block; without it the output would be missing its
        // final block.
        cryptoStream.FlushFinalBlock();
        return stream.ToArray();
    }

    private Aes CreateEncryption()
    {
        var aes = Aes.Create();
        aes.Key = _key;
        aes.IV = _iv;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        return aes;
    }
}
