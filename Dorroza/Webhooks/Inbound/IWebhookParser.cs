using Microsoft.AspNetCore.Http;

namespace Dorroza.Webhooks.Inbound;

/// <summary>
/// Reads the integrator and brand from a webhook route, and an order or cancellation from its payload.
/// </summary>
public interface IWebhookParser
{
    ParseRouteResult ParseRoute(string? integratorText, string brandText);

    ParsePayloadResult ParsePayload(string payload, IHeaderDictionary headers, Integrator integrator, string path, string secret);
}
