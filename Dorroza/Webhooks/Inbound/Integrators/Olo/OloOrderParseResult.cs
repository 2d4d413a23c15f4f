using Dorroza.Api.Order;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal class OloOrderParseResult(
    bool success,
    string? site = null,
    NewOrderInternal? order = null,
    CancelledOrder? cancelledOrder = null,
    bool isReplacement = false)
{
    internal CancelledOrder? CancelledOrder { get; } = cancelledOrder;
    internal bool IsReplacement { get; } = isReplacement;
    internal NewOrderInternal? Order { get; } = order;
    internal string? Site { get; } = site;

    internal bool Success { get; } = success;
}
