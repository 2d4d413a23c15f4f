using Dorroza.Api.Order;

namespace Dorroza.Webhooks.Inbound.Integrators;

internal class IntegratorParseResult(
    IntegratorParseResultCode code,
    string? messageId = null,
    WebhookType? type = null,
    string? site = null,
    NewOrderInternal? order = null,
    CancelledOrder? cancelledOrder = null)
{
    internal CancelledOrder? CancelledOrder { get; } = cancelledOrder;
    internal IntegratorParseResultCode Code { get; } = code;
    internal string? MessageId { get; } = messageId;
    internal NewOrderInternal? Order { get; } = order;
    internal string? Site { get; } = site;

    internal WebhookType? Type { get; } = type;
}
