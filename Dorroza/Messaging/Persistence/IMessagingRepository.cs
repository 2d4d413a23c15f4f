using Dorroza.Messaging.Site;
using Dorroza.Messaging.Webhooks;
using Dorroza.Persistence;

namespace Dorroza.Messaging.Persistence;

/// <summary>
/// Stores the texts and webhook jobs not yet sent, so they survive a restart.
/// </summary>
internal interface IMessagingRepository : IRepository
{
    Task AddTextAsync(TextRequest request);
    Task AddWebhookAsync(WebhookJob job);
    Task DeleteTextAsync(Guid id);
    Task DeleteWebhookAsync(Guid id);

    /// <summary>
    /// The stored texts, oldest first.
    /// </summary>
    Task<List<TextRequest>> GetTextsAsync(CancellationToken cancellationToken);

    /// <summary>
    /// The stored webhook jobs, oldest first.
    /// </summary>
    Task<List<WebhookJob>> GetWebhooksAsync(CancellationToken cancellationToken);
}
