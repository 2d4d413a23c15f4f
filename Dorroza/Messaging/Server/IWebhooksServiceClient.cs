using Dorroza.Messaging.Site;

namespace Dorroza.Messaging.Server;

/// <summary>
/// Client of the server's webhooks service, which delivers hosted webhooks and records local ones.
/// </summary>
internal interface IWebhooksServiceClient
{
    /// <summary>
    /// Records a webhook that the device delivered itself, with its attempts.
    /// </summary>
    Task CreateLocalWebhookAsync(LocalWebhookRequest request);

    /// <summary>
    /// Hands a webhook to the server to deliver.
    /// </summary>
    Task InvokeWebhookAsync(WebhookRequest request);
}
