using Dorroza.Data.Conversion.Attributes;
using Dorroza.Persistence;
using Dorroza.Settings.Persistence.Model;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence;

[Prefer<ISettingsRepository>]

class SettingsRepository(IDbContextFactory<SettingsDbContext> contextFactory, IServiceProvider serviceProvider)
    : Dorroza.Persistence.Repository<SettingsDbContext>(contextFactory, serviceProvider), ISettingsRepository
{
    private readonly IDbContextFactory<SettingsDbContext> _contextFactory = contextFactory;

    /// <summary>
    /// Sets every LastUpdated row later than the given time back to that time, so each type of setting
    /// looks stale and gets fetched again.
    /// </summary>
    public async Task ResetAllLastUpdatedAsync(DateTimeOffset resetBefore, CancellationToken cancellationToken)
    {
        await using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // SQLite cannot compare DateTimeOffset values in SQL, so the later rows are picked in memory.
        var later = (await context.LastUpdated.AsNoTracking().ToListAsync(cancellationToken))
            .Where(e => e.Time > resetBefore).Select(e => e.Type).ToList();

        // Runs a single bulk UPDATE in the database, bypassing change tracking, so any tracked
        // entities are not refreshed.
        await context.LastUpdated.Where(e => later.Contains(e.Type)).ExecuteUpdateAsync(s => s.SetProperty(e => e.Time, resetBefore), cancellationToken);
    }
}
