using Microsoft.AspNetCore.Http;

namespace Dorroza.Webhooks.Inbound;

internal class SignatureBypassValidator : ISignatureBypassValidator
{
    public bool ShouldBypassValidation(IHeaderDictionary headers, string receivedSignature)
    {
        string? userAgent = headers["User-Agent"];
        return !string.IsNullOrEmpty(userAgent)
            && userAgent.Contains("Postman", StringComparison.OrdinalIgnoreCase)
            && receivedSignature == "<signature-bypass-secret>";
    }
}
