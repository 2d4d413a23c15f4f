using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Http;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

/// <summary>
/// Checks the X-Olo-Signature header: a base64 HMAC-SHA256, under the shared secret, of the webhook
/// URL, the body, the message id and the timestamp, joined by newlines.
/// </summary>
internal class OloSignatureVerifier : IOloSignatureVerifier
{
    public bool Verify(string payload, IHeaderDictionary headers, string secret, string path)
    {
        string signature = headers[OloHeader.Signature].ToString();
        if (string.IsNullOrEmpty(signature) || string.IsNullOrEmpty(secret))
            return false;

        string message = string.Join("\n", path, payload, headers[OloHeader.MessageId].ToString(), headers[OloHeader.Timestamp].ToString());
        byte[] hash = HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes(message));

        return CryptographicOperations.FixedTimeEquals(
            Encoding.ASCII.GetBytes(Convert.ToBase64String(hash)),
            Encoding.ASCII.GetBytes(signature));
    }
}
