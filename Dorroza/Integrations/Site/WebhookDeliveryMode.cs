/*
 * Webhook delivery for an application. None is zero and the default.
 */
namespace Dorroza.Integrations.Site;

public enum WebhookDeliveryMode
{
    None,

    Hosted,

    Local
}
