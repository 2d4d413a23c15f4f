/*
 * Per-type persistence for one ISetting type: add, update and delete single settings, list all of
 * them or only those updated since a given time, read and store a last-updated mark, and reset.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

internal interface ISettingRepository<TSetting> where TSetting : ISetting
{
    Task AddSettingAsync(TSetting setting, CancellationToken cancellationToken);
    Task DeleteSettingAsync(TSetting setting, CancellationToken cancellationToken);
    Task<DateTimeOffset?> GetLastUpdatedAsync(CancellationToken cancellationToken);
    Task<List<TSetting>> GetSettingsAsync(DateTimeOffset? updatedSince = null, CancellationToken cancellationToken = default);
    Task ResetAsync(CancellationToken cancellationToken);
    Task SetLastUpdatedAsync(DateTimeOffset time, CancellationToken cancellationToken);
    Task UpdateSettingAsync(TSetting setting, CancellationToken cancellationToken);
}
