/*
 * A webhook request plus the flag that chooses local or hosted delivery.
 */
using Dorroza.Messaging.Site;

namespace Dorroza.Messaging.Webhooks;
internal class WebhookJob : WebhookRequest
{
    public bool IsLocal { get; set; }
}
