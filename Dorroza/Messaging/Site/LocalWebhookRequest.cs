using Dorroza.DataAnnotations;
using Dorroza.Json;
using Dorroza.Webhooks;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Nodes;

namespace Dorroza.Messaging.Site;

/// <summary>
/// Local form of a webhook request that also keeps every delivery attempt made for it, in the order
/// they are added.
/// </summary>
public class LocalWebhookRequest : WebhookRequest
{
    /// <summary>
    /// The attempts that were made to send messages
    /// </summary>
    public List<WebhookAttemptRequest> Attempts { get; set; } = new();
}
