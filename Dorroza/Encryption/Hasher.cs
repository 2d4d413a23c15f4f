/*
 * Produces and checks salted HMAC-SHA512 hashes of strings. Hash draws a fresh random 128-byte key
 * and HMACs the UTF-8 value with it. It returns Base64 of the version byte, the key and the
 * digest. Verify splits that layout apart, recomputes the digest with the stored key and compares
 * the two. Both methods go through HashCore, which shares one HMAC instance between calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Dorroza.Encryption;

public class Hasher : IHasher, IDisposable
{
    private const int KeyLength = 128;

    private const byte Version = 1;

    private readonly HMACSHA512 _hmac = new();

    private readonly object _lock = new();

    public void Dispose() => GC.SuppressFinalize(this);

    public string Hash(string value)
    {
        byte[] key = RandomNumberGenerator.GetBytes(KeyLength);

        byte[] hash = HashCore(value, key);

        // The layout is 1 version byte, then 128 key bytes, then the 64-byte SHA-512 digest, for
        // 193 bytes in all.
        byte[] composed = new byte[1 + key.Length + hash.Length];

        composed[0] = Version;

        key.CopyTo(composed, 1);

        hash.CopyTo(composed, 1 + key.Length);

        return Convert.ToBase64String(composed);
    }

    public bool Verify(string value, string hash)
    {
        byte[] composed;

        try
        {
            composed = Convert.FromBase64String(hash);
        }
        catch (FormatException)
        {
            throw new CryptographicException("Invalid hash value.");
        }

        if (composed.Length == 0 || composed[0] != Version)
            throw new CryptographicException("Invalid hash version.");

        // The version byte, the full key and at least one digest byte must be present, so a
        // 129-byte input is rejected.
        if (composed.Length < 2 + KeyLength)
            throw new CryptographicException("Invalid hash length.");

        byte[] key = new byte[KeyLength];

        Array.Copy(composed, 1, key, 0, KeyLength);

        int hashLength = composed.Length - KeyLength - 1;

        byte[] actualHash = new byte[hashLength];

        Array.Copy(composed, 1 + KeyLength, actualHash, 0, hashLength);

        byte[] expectedHash = HashCore(value, key);

        return actualHash.AsSpan().SequenceEqual(expectedHash);
    }

    private byte[] HashCore(string value, byte[] key)
    {
        byte[] data = Encoding.UTF8.GetBytes(value);

        // The lock keeps the key assignment and the compute together, so concurrent calls cannot
        // swap the key on the shared HMAC between them.
        lock (_lock)
        {
            _hmac.Initialize();

            _hmac.Key = key;

            return _hmac.ComputeHash(data);
        }
    }
}
