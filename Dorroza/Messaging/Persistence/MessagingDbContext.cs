using System.Text.Json;
using Dorroza.Messaging.Site;
using Dorroza.Messaging.Webhooks;
using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Messaging.Persistence;

/// <summary>
/// The messaging database: texts and webhook jobs waiting to be sent.
/// </summary>
internal class MessagingDbContext : DeviceDbContext
{
    internal const string DatabaseName = "messaging";

    public MessagingDbContext(DbContextOptions<MessagingDbContext> options, IServiceProvider serviceProvider)
        : base(DatabaseName, options, serviceProvider)
    {
    }

    public DbSet<TextRequest> Texts { get; set; }

    public DbSet<WebhookJob> Webhooks { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<TextRequest>(entity =>
        {
            entity.HasKey(e => e.Id);
        });

        modelBuilder.Entity<WebhookJob>(entity =>
        {
            entity.HasKey(e => e.Id);
            // The headers are kept as one JSON column.
            entity.Property(e => e.Headers).HasConversion(
                i => JsonSerializer.Serialize(i, JsonSerializerOptions.Default),
                i => JsonSerializer.Deserialize<KeyValuePair<string, string>[]>(i, JsonSerializerOptions.Default)!);
        });
    }
}
