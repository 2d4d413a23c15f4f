namespace Dorroza.Webhooks.Inbound;

/// <summary>
/// Outcome of parsing a webhook payload.
/// </summary>
public enum ParsePayloadResultCode
{
    Success,
    JsonInvalid,
    MessageInvalid,
    SignatureInvalid,
    TypeInvalid
}
