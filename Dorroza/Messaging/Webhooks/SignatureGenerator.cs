/*
 * Computes an HMAC-SHA256 of the UTF-8 payload, keyed by the UTF-8 secret, and returns it as
 * Base64.
 */
using System.Security.Cryptography;
using System.Text;

namespace Dorroza.Messaging.Webhooks;
internal class SignatureGenerator : ISignatureGenerator
{
    public string Generate(string payload, string accessSecret)
    {
        using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(accessSecret));
        return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(payload)));
    }
}
