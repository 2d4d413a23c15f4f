namespace Dorroza.Messaging.Webhooks;

/// <summary>
/// Delivers one webhook job.
/// </summary>
internal interface IWebhookInvoker
{
    /// <summary>
    /// True when the job is done with; false when it must be tried again later.
    /// </summary>
    Task<bool> InvokeAsync(WebhookJob job, CancellationToken cancellationToken);
}
