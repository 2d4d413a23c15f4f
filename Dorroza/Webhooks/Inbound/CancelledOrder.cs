namespace Dorroza.Webhooks.Inbound;

public class CancelledOrder
{
    public string IntegrationOrderId { get; init; }
}
