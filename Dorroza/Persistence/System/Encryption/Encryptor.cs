/*
 * Encrypts strings with AES in CBC mode and returns Base64 of the IV, a one-byte format version
 * and the ciphertext, which Decrypt splits apart again. Both methods share one lazily created Aes
 * instance and hold a lock while using it, because each call sets that instance's IV before
 * creating a transform.
 */
using System;
using System.Security.Cryptography;
using System.Text;
namespace Dorroza.Persistence.System.Encryption;

public class Encryptor : IEncryptor, IDisposable
{
    private const byte Version = 1;
    private const int VersionIndex = 10;

    private readonly object _lock = new();
    /// <summary>
    /// Created on first use by GetInstance; its IV changes on every call, so it is only touched
    /// under _lock.
    /// </summary>
    private Aes? _aes;

    // This is not "secure", just providing a way for encrypted
    // messages still to gone from project to project without
    // needing to deal with password management.
    // In a real password app, you would use a secure password.
    private static readonly byte[] _key =
    [
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
    ];

    public string Decrypt(string cipherText)
    {
        byte[] cipherBytes;
        // Malformed Base64 is rethrown as a CryptographicException, so bad input surfaces as a
        // single exception type.
        try { cipherBytes = Convert.FromBase64String(cipherText); }
        catch (FormatException)
        {
            throw new CryptographicException("Invalid cipher text.");
        }

        byte[] buffer;
        lock (_lock)
        {
            var aes = GetInstance();
            // The IV length is the offset of the version byte; for AES that is 16, so the
            // ciphertext starts at byte 17.
            int expectedIndex = aes.IV.Length;

            if (cipherBytes.Length < expectedIndex + 1)
                throw new CryptographicException("Invalid cipher text.");

            if (cipherBytes[expectedIndex] != Version)
                throw new CryptographicException("Invalid cipher text version.");

            var iv = new byte[expectedIndex];
            Array.Copy(cipherBytes, iv, iv.Length);
            aes.IV = iv;

            using (var decryptor = aes.CreateDecryptor())
            {
                // Skips the IV and version byte and decrypts only the remaining bytes.
                buffer = decryptor.TransformFinalBlock(cipherBytes, expectedIndex + 1, cipherBytes.Length - expectedIndex - 1);
            }
        }

        return Encoding.UTF8.GetString(buffer);
    }
    public void Dispose()
    {
        if (_aes != null)
        {
            _aes.Dispose();
            // Clearing the field lets GetInstance create a new instance if this object is used
            // again.
            _aes = null;
        }
        GC.SuppressFinalize(this);
    }
    public string Encrypt(string plainText)
    { 
        var plainBytes = Encoding.UTF8.GetBytes(plainText);
        byte[] buffer;
   
        lock (_lock)
        {
            var aes = GetInstance();
            // A fresh random IV per message makes equal plaintexts encrypt differently.
            aes.GenerateIV();

            using (var encryptor = aes.CreateEncryptor())
            {
                var cipherBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);

                // For example, a 5-byte UTF-8 string pads to one 16-byte block, giving 16 + 1 + 16
                // = 33 bytes.
                buffer = new byte[aes.IV.Length + 1 + cipherBytes.Length];

                Array.Copy(aes.IV, buffer, aes.IV.Length);
                buffer[aes.IV.Length] = Version;
                Array.Copy(cipherBytes, 0, buffer, aes.IV.Length + 1, cipherBytes.Length);
            }
        }

        return Convert.ToBase64String(buffer);
    }

    private Aes GetInstance()
    {
        if (_aes == null)
        {
            _aes = Aes.Create();
            _aes.Key = _key;
            _aes.Mode = CipherMode.CBC;
        }
        return _aes;
    }
}
