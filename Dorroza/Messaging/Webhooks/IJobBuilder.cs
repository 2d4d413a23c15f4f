namespace Dorroza.Messaging.Webhooks;

using Dorroza.Api.Order.Events;
using Dorroza.Integrations.Site;
using Dorroza.Webhooks;

/// <summary>
/// Builds the signed webhook jobs of one event, one for each application.
/// </summary>
internal interface IJobBuilder
{
    WebhookJob[] Build<T>(Application[] applications, DateTimeOffset time, int expiryMinutes, IMessagingOrder order, string siteName, EventType type, WebhookTrigger trigger, Func<Application, T> dataFunc);
}
