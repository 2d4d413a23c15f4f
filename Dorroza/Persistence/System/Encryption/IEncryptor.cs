namespace Dorroza.Persistence.System.Encryption;

/// <summary>
/// Encrypts secrets before they are stored; Decrypt throws CryptographicException on text it did
/// not make.
/// </summary>
public interface IEncryptor
{
    string Decrypt(string cipherText);

    string Encrypt(string plainText);
}
