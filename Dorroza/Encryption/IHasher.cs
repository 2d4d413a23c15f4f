/*
 * Contract for hashing a string and for checking a value against a stored hash.
 */
namespace Dorroza.Encryption;

public interface IHasher
{
    string Hash(string value);

    bool Verify(string value, string hash);
}
