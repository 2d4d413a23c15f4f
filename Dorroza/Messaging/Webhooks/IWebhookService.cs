namespace Dorroza.Messaging.Webhooks;

using Dorroza.Api.Order.Events;
using Dorroza.Integrations.Site;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.State;
using Dorroza.Webhooks;

/// <summary>
/// Queues webhook jobs for the applications that take a trigger and delivers them in order.
/// </summary>
internal interface IWebhookService
{
    Task AddNewAsync<T>(WebhookTrigger trigger, DateTimeOffset time, int expiryMinutes, AdvanceOrder advanceOrder, EventType type, Func<Application, T> dataFunc);
    Task AddNewAsync<T>(WebhookTrigger trigger, DateTimeOffset time, int expiryMinutes, IOrder order, EventType type, Func<Application, T> dataFunc);
    Task InitializeAsync(CancellationToken cancellationToken);
    void Terminate();
}
