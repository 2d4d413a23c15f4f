using Microsoft.AspNetCore.Http;

namespace Dorroza.Webhooks.Inbound;

/// <summary>
/// Decides whether a request may skip signature verification.
/// </summary>
internal interface ISignatureBypassValidator
{
    bool ShouldBypassValidation(IHeaderDictionary headers, string receivedSignature);
}
