namespace Dorroza.Messaging.Webhooks;

using Dorroza.Integrations.Site;
using Dorroza.Webhooks;

/// <summary>
/// Gives the applications that take a webhook for a trigger and an order destination.
/// </summary>
internal interface IApplicationProvider
{
    Application[] GetApplications(WebhookTrigger trigger, int? orderDestination);
    void Initialize();
}
