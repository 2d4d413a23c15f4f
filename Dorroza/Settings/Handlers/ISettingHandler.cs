/*
 * Contract for one setting type's store. It reports a name, a CLR type and a last-updated time,
 * and accepts batches of changed records stamped with a new last-updated time. It answers single
 * and list lookups with or without inactive entries, and lets callers subscribe to and unsubscribe
 * from SettingChange notifications. Lifecycle calls cover initialize, load, purge and reset.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Handlers;

internal interface ISettingHandler
{
    DateTimeOffset? LastUpdated { get; }
    string Name { get; }
    Type Type { get; }
    Task<int> ApplyUpdatesAsync(List<ISetting> records, DateTimeOffset lastUpdated, CancellationToken cancellationToken);
    IReadOnlyList<TSetting> GetList<TSetting>(bool includeInactive) where TSetting : ISetting;
    Task<List<ISetting>> GetSettingsAsync(DateTimeOffset? updatedSince);
    TSetting? GetSingle<TSetting>(int number, bool includeInactive) where TSetting : class, ISetting, new();
    Task InitializeAsync(CancellationToken cancellationToken);
    Task<bool> LoadAsync(CancellationToken cancellationToken);
    Task PurgeAsync(DateTimeOffset deletedBefore, CancellationToken cancellationToken);
    Task ResetAsync(CancellationToken cancellationToken);
    void SubscribeChanges(Action<SettingChange> action);
    void UnsubscribeChanges(Action<SettingChange> action);
}
