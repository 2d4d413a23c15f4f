using Dorroza.Settings.Persistence;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;


namespace Dorroza.Settings.Handlers;

// Manages settings of a specific type for the service.
// Handles persistence via repository.
// Performs synchronisation and invokes ISettingsService events.
internal abstract class SettingHandler<T> : ISettingHandler
                                            where T : class, ISetting
{
    /// <summary>
    /// Null until read from persistence in InitializeAsync, and again after ResetAsync.
    /// </summary>
    private DateTimeOffset? _lastUpdated;
    private readonly List<T> _list;
    /// <summary>
    /// Mirrors _list keyed by Number; every add, replace and remove must update both so they stay
    /// in step.
    /// </summary>
    private readonly Dictionary<int, T> _lookup;
    private readonly ILogger _logger;
    private readonly string _name;
    private readonly ISettingRepository<T> _repository;
    private readonly List<Action<SettingChange>> _subscriptions;


    protected SettingHandler(string name, ISettingRepository<T> repository, ILogger logger)
    {
        _list = [];
        _lookup = [];
        _logger = logger;
        _name = name;
        _repository = repository;
        _subscriptions = [];
    }


    /// <summary>
    ///   Last modified time seen in settings.
    /// </summary>
    public DateTimeOffset? LastUpdated =>
        _lastUpdated;


    /// <summary>
    ///   Name of handled setting type.
    ///   This is passed to the constructor but the generic Type, e.g. Station, e.g. MyNamespace.Station is more precise.
    ///   Now used in scoped log entries so it can be filtered on (from our general log framework).
    /// </summary>
    public string Name =>
        _name;


    /// <summary>
    ///   The type of handled setting.
    /// </summary>
    public Type Type =>
        typeof(T);


    /// <summary>
    ///   All handled settings.
    ///   Protected so derived can extend.
    /// </summary>
    protected List<T> List =>
        _list;


    /// <summary>
    ///   Our working logger.
    ///   Protected so derived can use it.
    /// </summary>
    protected ILogger Logger =>
        _logger;


    /// <summary>
    ///   Applies the changes. Saves the last modified timestamp. Does not update settings.
    ///   A limited version of SetSettings, used for saving the result of a synchronisation with the API.
    ///   Derived can extend with additional logic but should first call the base.
    /// </summary>
    /// <param name="settings">The setting changes that are being applied.</param>
    /// <param name="lastUpdated">The last modified timestamp to record (for the next synchronisation).</param>
    /// <returns>A task to await.</returns>
    public virtual async Task<int> ApplyUpdatesAsync(List<ISetting> settings, DateTimeOffset lastUpdated,
        CancellationToken cancellationToken)
    {
        var changedCount = 0;
        var changes = new List<SettingChange>();

        using var logScope = CreateLogScope();

        // Every entry must be a T; Cast throws InvalidCastException on the first setting of
        // another type.
        foreach (var setting in settings.Cast<T>())
        {
            // A Number not yet known locally is always added, even when it arrives already marked
            // deleted.
            if (!_lookup.TryGetValue(setting.Number, out var existingSettings))
            {
                // Create.
                await _repository.AddSettingAsync(setting, cancellationToken);

                _list.Add(setting);
                _lookup.Add(setting.Number, setting);

                changes.Add(new SettingChange(setting.Number, SettingChange.SettingChangeType.Add));

                changedCount++;
            }
            else if (setting.Updated > existingSettings.Updated)
            {
                // Update.
                await _repository.UpdateSettingAsync(setting, cancellationToken);

                // The stored instance is replaced rather than modified, so callers holding the old
                // object keep stale values.
                _list.Remove(existingSettings);
                _list.Add(setting);
                _lookup[setting.Number] = setting;

                // A deletion arrives as an update with Deleted set; the entry stays in memory
                // until PurgeAsync removes it.
                if (setting.Deleted)
                {
                    changes.Add(new SettingChange(setting.Number, SettingChange.SettingChangeType.Delete));
                }
                else
                {
                    changes.Add(new SettingChange(setting.Number, SettingChange.SettingChangeType.Update));
                }

                changedCount++;
            }
            else if (setting.Updated == existingSettings.Updated)
            {
                _logger.LogDebug("Ignoring received setting with same updated time for {Type} {Number}.", Type, setting.Number);
            }
            else
            {
                _logger.LogDebug("Ignoring received setting with older updated time for {Type} {Number}.", Type, setting.Number);
            }
        }

        // Recorded even when no setting changed, so the next sync asks only for changes after this
        // time.
        if (_lastUpdated != lastUpdated)
        {
            await _repository.SetLastUpdatedAsync(lastUpdated, cancellationToken);

            _lastUpdated = lastUpdated;
        }

        // Ends the scope before subscribers run, so their log entries are not tagged with this
        // handler's name.
        logScope?.Dispose();

        RaiseSettingsChanged(changes);

        return changedCount;
    }


    /// <summary>
    ///   Initializes the handler.
    ///   Derived can extend with additional logic but should first call the base.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>A task to await.</returns>
    public virtual async Task InitializeAsync(CancellationToken cancellationToken)
    {
        using var _ = CreateLogScope();

        _lastUpdated = await _repository.GetLastUpdatedAsync(cancellationToken);
    }


    /// <summary>
    ///   Loads all settings from persistence.
    ///   Derived cannot extend but can override Initialize if they need.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>True if load setting was called, false if failed, e.g. there is expected setting data missing.</returns>
    public async Task<bool> LoadAsync(CancellationToken cancellationToken)
    {
        var changes = new List<SettingChange>();

        using var logScope = CreateLogScope();

        // A null list means the expected data is missing; an empty list still counts as a
        // successful load.
        var list = await _repository.GetSettingsAsync(cancellationToken: cancellationToken);

        if (list == null)
        {
            return false;
        }

        foreach (var setting in list)
        {
            _list.Add(setting);
            // Dictionary.Add throws on a duplicate Number, including entries added before this
            // call, so load only once after a reset.
            _lookup.Add(setting.Number, setting);
            changes.Add(new SettingChange(setting.Number, SettingChange.SettingChangeType.Load));
        }

        logScope?.Dispose();

        RaiseSettingsChanged(changes);

        return true;
    }


    /// <summary>
    ///   Purges old deleted settings, wipes them from our persistence.
    /// </summary>
    /// <param name="deletedBefore">Setting records deleted before this time should be purged.</param>
    /// <returns>A task to await.</returns>
    public async Task PurgeAsync(DateTimeOffset deletedBefore, CancellationToken cancellationToken)
    {
        using var _ = CreateLogScope();

        // Must ToArray() to create new list first, otherwise we remove from the existing list we are iterating over.
        var subset = _list
            .Where(i => i.Deleted && i.Updated < deletedBefore)
            .ToArray();

        // Memory is cleared before the repository delete; if that delete fails, the entry is gone
        // from memory but may still be stored.
        foreach (var setting in subset)
        {
            _list.Remove(setting);
            _lookup.Remove(setting.Number);

            await _repository.DeleteSettingAsync(setting, cancellationToken);
        }
    }


    /// <summary>
    ///   Resets the handled settings.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>A task to await.</returns>
    public async Task ResetAsync(CancellationToken cancellationToken)
    {
        using var _ = CreateLogScope();

        await _repository.ResetAsync(cancellationToken);

        // The stored data is cleared first, so if the repository reset throws, memory still
        // matches what is stored.
        _list.Clear();
        _lookup.Clear();
        _lastUpdated = null;
    }


    /// <summary>
    ///   Pass a delegate to receive setting change events.
    /// </summary>
    /// <param name="action">The delegate action to call with events.</param>
    public void SubscribeChanges(Action<SettingChange> action) =>
        _subscriptions.Add(action);


    /// <summary>
    ///   Remove a delegate subscribed to receive setting change events.
    /// </summary>
    /// <param name="action">The delegate action to remove.</param>
    public void UnsubscribeChanges(Action<SettingChange> action) =>
        _subscriptions.Remove(action);


    /// <summary>
    ///   Gets the handled settings cast to the requested setting type.
    /// </summary>
    /// <typeparam name="TSetting">The setting type to cast to.</typeparam>
    /// <param name="includeInactive">Whether to include deleted and disabled settings.</param>
    /// <returns>A list of settings.</returns>
    IReadOnlyList<TSetting> ISettingHandler.GetList<TSetting>(bool includeInactive) =>
        includeInactive ?
            _list.Cast<TSetting>().ToList() :
            _list.Cast<TSetting>().Where(i => !i.Deleted && !i.Disabled).ToList();


    /// <summary>
    ///   Gets our settings for syncrhonisation with the API.
    ///   Not defaulted to our list to handle the initial synchronisation when no settings are available.
    /// </summary>
    /// <param name="updatedSince">The remote's last modified, only settings updated after this timestamp are returned.</param>
    /// <returns>A list of settings.</returns>
    async Task<List<ISetting>> ISettingHandler.GetSettingsAsync(DateTimeOffset? updatedSince) =>
        [.. (await _repository.GetSettingsAsync(updatedSince)).Cast<ISetting>()];


    /// <summary>
    ///   Gets the specified setting. Optionally includes settings that are deleted or disabled.
    /// </summary>
    /// <param name="number">The setting number.</param>
    /// <param name="includeInactive">Whether to include disabled and deleted settings.</param>
    /// <returns>
    ///   The setting or null if not found or inactive.
    ///   When inactive settings are included and none is found, a new setting named unknown is returned.
    /// </returns>
    TSetting? ISettingHandler.GetSingle<TSetting>(int number, bool includeInactive) where TSetting : class
    {
        // The double cast through object lets T be converted to TSetting; it throws if TSetting is
        // an unrelated type.
        var result = (TSetting?)(object?)GetSingle(number);

        if (result != null)
        {
            if (!includeInactive && (result.Deleted || result.Disabled))
            {
                return null;
            }
        }
        else if (includeInactive)
        {
            // A missing number yields a placeholder only when inactive settings are asked for, so
            // callers can show a name instead of handling null.
            result = new TSetting();

            if (result is NamedSetting named)
            {
                named.Name = Resources.Unknown;
            }
        }

        return result;
    }


    /// <summary>
    ///   Gets the specified setting, regardless of active state. Use the .NET type to select a setting type.
    /// </summary>
    /// <param name="number">The setting number.</param>
    /// <returns>The setting or null if not found.</returns>
    private T? GetSingle(int number)
    {
        _lookup.TryGetValue(number, out var setting);

        return setting;
    }


    /// <summary>
    ///   Create scoping for logging.
    /// </summary>
    /// <returns>The dispoable scope.</returns>
    private IDisposable? CreateLogScope()
    {
        var scope = new SettingScope<string>(_name);

        return _logger.BeginScope(scope);
    }


    /// <summary>
    ///   Raise changes.
    /// </summary>
    /// <param name="changes">The changes to pass to each subscriber.</param>
    private void RaiseSettingsChanged(List<SettingChange> changes)
    {
        // Subscribers are called in the order they subscribed, once per change and in the order
        // the changes happened.
        if (changes.Count > 0 && _subscriptions.Count > 0)
        {
            foreach (var change in changes)
            {
                _subscriptions.ForEach(i => i(change));
            }
        }
    }
}
