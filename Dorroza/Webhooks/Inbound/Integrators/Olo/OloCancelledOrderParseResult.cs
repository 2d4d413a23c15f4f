namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal class OloCancelledOrderParseResult(bool success, string? site = null, CancelledOrder? cancelledOrder = null)
{
    internal CancelledOrder? CancelledOrder { get; } = cancelledOrder;
    internal string? Site { get; } = site;

    internal bool Success { get; } = success;
}
