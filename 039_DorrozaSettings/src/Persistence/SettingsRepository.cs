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
    /// Sets every LastUpdated row to the given time, so each type of setting looks stale and gets
    /// fetched again.
    /// </summary>
    public async Task ResetAllLastUpdatedAsync(DateTimeOffset resetBefore, CancellationToken cancellationToken)
    {
        await using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // Runs a single bulk UPDATE in the database, bypassing change tracking, so any tracked
        // entities are not refreshed.
        await context.LastUpdated.ExecuteUpdateAsync(s => s.SetProperty(e => e.Time, resetBefore), cancellationToken);
    }
}
