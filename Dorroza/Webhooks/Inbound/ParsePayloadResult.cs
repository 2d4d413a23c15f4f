using Dorroza.Api.Order;

namespace Dorroza.Webhooks.Inbound;

public class ParsePayloadResult(
    ParsePayloadResultCode code,
    WebhookType? type = null,
    string? site = null,
    string? messageId = null,
    NewOrderInternal? order = null,
    CancelledOrder? cancelledOrder = null)
{
    public CancelledOrder? CancelledOrder { get; } = cancelledOrder;
    public ParsePayloadResultCode Code { get; } = code;
    public string? MessageId { get; } = messageId;
    public NewOrderInternal? Order { get; } = order;
    public string? Site { get; } = site;
    public WebhookType? Type { get; } = type;
}
