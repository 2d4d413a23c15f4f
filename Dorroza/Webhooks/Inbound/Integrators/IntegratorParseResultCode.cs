namespace Dorroza.Webhooks.Inbound.Integrators;

/// <summary>
/// Outcome of an integrator parsing its own payload.
/// </summary>
internal enum IntegratorParseResultCode
{
    Success,
    FormatInvalid,
    SignatureInvalid,
    TypeInvalid
}
