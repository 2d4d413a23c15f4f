/*
 * Stores one kind of setting as database rows through Entity Framework Core, converting between
 * domain settings and stored rows with a converter that also upgrades old rows. Each method opens
 * its own short-lived context from the factory and disposes it before returning, so no tracked
 * state is shared between calls. The name doubles as the key of this kind's LastUpdated row, and
 * the version number is what the converter writes and upgrades toward. Reading can trigger writes,
 * because upgraded rows are saved back through UpdateSettingAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;
namespace Dorroza.Settings.Persistence;

/// <summary>
/// The settings function picks this kind's table from a context, letting one body serve every
/// setting kind.
/// </summary>
internal abstract class SettingRepository<TSetting, TSettingInfo, TDBContext>(string name, IDbContextFactory contextFactory, ISettingConverter converter, Func<IDbContext, DbSet<TSettingInfo>> settingsFunc, int currentVersion) : ISettingRepository<TSetting>
            where TSetting : class, ISetting
            where TSettingInfo : SettingInfo, new()
            where TDBContext : SettingsDbContext
{
    private readonly IDbContextFactory _contextFactory = contextFactory;
    private readonly ISettingConverter _converter = converter;
    private readonly int _currentVersion = currentVersion;
    private readonly string _name = name;
    private readonly Func<IDbContext, DbSet<TSettingInfo>> _settingsFunc = settingsFunc;

    public async Task AddSettingAsync(TSetting setting, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        var settingInfo = _converter.GetSettingInfo<TSettingInfo, TSetting>(setting, _currentVersion);
        _settingsFunc(context).Add(settingInfo);
        await context.SaveChangesAsync(cancellationToken);
    }

    public async Task DeleteSettingAsync(TSetting setting, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // Single throws when no row, or more than one row, has the setting's Number, so deleting
        // an unknown setting fails rather than doing nothing.
        var settingInfo = _settingsFunc(context).Single(i => i.Number == setting.Number);
        _settingsFunc(context).Remove(settingInfo);
        await context.SaveChangesAsync(cancellationToken);
    }

    public async Task<DateTimeOffset?> GetLastUpdatedAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // Returns null when no LastUpdated row exists yet for this name.
        return (await context.Set<LastUpdated>().SingleOrDefaultAsync(i => i.Type == _name, cancellationToken))?.Time;
    }

    public async Task<List<TSetting>> GetSettingsAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        var settingInfos = await _settingsFunc(context).AsNoTracking().ToListAsync(cancellationToken);
        var settings = new List<TSetting>();
        foreach (var settingInfo in settingInfos)
        {
            // Each row is converted to the current version; the result tells whether an upgrade
            // happened, failed, or was not needed.
            var (setting, result) = _converter.GetSetting<TSetting, TSettingInfo>(settingInfo, _currentVersion);

            if (result == UpgradeResult.Succeeded)
            {
                // An upgraded setting is written back at the current version, so the same row need
                // not be upgraded again on the next read.
                await UpdateSettingAsync(setting!, cancellationToken);
            }
            else if (result == UpgradeResult.Failed)
            {
                // A failed upgrade stops the scan, and the caller gets null instead of a partial
                // list.
                return null;
            }

            settings.Add(setting!);
        }

        // The filter runs in memory after every row is loaded and converted; it is strict, so with
        // updatedSince at 10:00 a setting updated exactly at 10:00 is left out.
        if (updatedSince is not null)
        {
            return settings.Where(i => i.Updated > updatedSince.Value).ToList();
        }
        else
        {
            return settings;
        }
    }

    public async Task ResetAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // ExecuteDeleteAsync sends the delete straight to the database without SaveChanges; these
        // two deletes run as separate statements.
        await _settingsFunc(context).ExecuteDeleteAsync(cancellationToken);
        await context.Set<LastUpdated>().Where(i => i.Type == _name).ExecuteDeleteAsync(cancellationToken);
    }

    public async Task SetLastUpdatedAsync(DateTimeOffset time, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // Upsert keyed on the name: a row is inserted the first time and updated in place
        // afterwards.
        var lastUpdated = await context.Set<LastUpdated>().SingleOrDefaultAsync(i => i.Type == _name, cancellationToken);
        if (lastUpdated is null)
        {
            lastUpdated = new LastUpdated
            {
                Type = _name,
                Time = time
            };
            context.Set<LastUpdated>().Add(lastUpdated);
        }
        else
        {
            lastUpdated.Time = time;
        }
        await context.SaveChangesAsync(cancellationToken);
    }

    public async Task UpdateSettingAsync(TSetting setting, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        var settingInfo = _converter.GetSettingInfo<TSettingInfo, TSetting>(setting, _currentVersion);
        // Update attaches the freshly converted row and marks it modified, so the row matching its
        // key is overwritten as a whole.
        _settingsFunc(context).Update(settingInfo);
        await context.SaveChangesAsync(cancellationToken);
    }
}
