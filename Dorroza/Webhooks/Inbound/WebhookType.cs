namespace Dorroza.Webhooks.Inbound;

/// <summary>
/// What a received webhook asks for.
/// </summary>
public enum WebhookType
{
    OrderPlaced,
    OrderCancelled,
    Test
}
