using Dorroza.Messaging.Site;
using Dorroza.Messaging.Webhooks;
using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Messaging.Persistence;

/// <summary>
/// Implementation of <see cref="IMessagingRepository"/>; each call uses its own short-lived context.
/// </summary>
internal class MessagingRepository(IDbContextFactory<MessagingDbContext> contextFactory, IServiceProvider serviceProvider)
    : Repository<MessagingDbContext>(contextFactory, serviceProvider), IMessagingRepository
{
    public async Task AddTextAsync(TextRequest request)
    {
        using var context = await contextFactory.CreateDbContextAsync();
        context.Texts.Add(request);
        await context.SaveChangesAsync();
    }

    public async Task AddWebhookAsync(WebhookJob job)
    {
        using var context = await contextFactory.CreateDbContextAsync();
        context.Webhooks.Add(job);
        await context.SaveChangesAsync();
    }

    public async Task DeleteTextAsync(Guid id)
    {
        using var context = await contextFactory.CreateDbContextAsync();
        await context.Texts.Where(i => i.Id == id).ExecuteDeleteAsync();
    }

    public async Task DeleteWebhookAsync(Guid id)
    {
        using var context = await contextFactory.CreateDbContextAsync();
        await context.Webhooks.Where(i => i.Id == id).ExecuteDeleteAsync();
    }

    public async Task<List<TextRequest>> GetTextsAsync(CancellationToken cancellationToken)
    {
        using var context = await contextFactory.CreateDbContextAsync(cancellationToken);
        // Ordered in memory: SQLite cannot order by a DateTimeOffset column.
        var texts = await context.Texts.AsNoTracking().ToListAsync(cancellationToken);
        return [.. texts.OrderBy(i => i.Created)];
    }

    public async Task<List<WebhookJob>> GetWebhooksAsync(CancellationToken cancellationToken)
    {
        using var context = await contextFactory.CreateDbContextAsync(cancellationToken);
        var webhooks = await context.Webhooks.AsNoTracking().ToListAsync(cancellationToken);
        return [.. webhooks.OrderBy(i => i.Created)];
    }
}
