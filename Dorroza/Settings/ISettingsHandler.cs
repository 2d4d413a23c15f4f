using Dorroza.Data;
using Dorroza.Settings.Refresh;
using Dorroza.Settings.Site;


namespace Dorroza.Settings;

// Handlers manage settings of a specific type.
// They handle persistance, api synchronisation, and other supporting work including raising events for the service.
internal interface ISettingsHandler : IPurgeTarget
{
    /// <summary>
    ///   Gets the specified list of settings.
    /// </summary>
    /// <param name="includeInactive">Whether to include deleted and disabled settings.</param>
    /// <typeparam name="T">The ISetting class to get.</typeparam>
    /// <returns>A list of settings.</returns>
    public IReadOnlyList<T> GetList<T>(bool includeInactive = false)
        where T : ISetting;


    /// <summary>
    ///   Gets the specified list of settings.
    /// </summary>
    /// <param name="requests">The setting requests.</param>
    /// <returns>The setting responses.</returns>
    public Task<SettingResult[]> GetSettingsAsync(SettingRequest[] requests);


    /// <summary>
    ///   Gets the specified single setting.
    /// </summary>
    /// <param name="number">The identifier for the specified number. Not used as a filter, only included as this is all we have.</param>
    /// <param name="includeInactive">Whether to include deleted and disabled settings.</param>
    /// <typeparam name="T">The ISetting class to get.</typeparam>
    /// <returns>The specified setting.</returns>
    public T? GetSingle<T>(int number, bool includeInactive = false)
        where T : class, ISetting, new();


    /// <summary>
    ///   Initializes the service.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>A task to await.</returns>
    public Task InitializeAsync(CancellationToken cancellationToken);


    /// <summary>
    ///   Loads the settings.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>A task to await.</returns>
    public Task LoadSettingsAsync(CancellationToken cancellationToken);


    /// <summary>
    ///   Mark the specified settings type for refresh.
    /// </summary>
    public void MarkForRefresh(string settingType);


    /// <summary>
    ///   Refreshes the settings. Compares with our last update time, this may trigger a fire-and-forget sync.
    /// </summary>
    /// <param name="changedSince">This is the timestamp used for the comparison, clock drift unimportant since this is concurrent.</param>
    /// <param name="settingChanged">We force a refresh on receiving a change, otherwise the drift can prevent it happening.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>A task to await.</returns>
    public Task<RefreshSettingsResult> RefreshSettingsAsync(DateTimeOffset changedSince, bool settingChanged,
        CancellationToken cancellationToken);


    /// <summary>
    ///   Subscribe to changes.
    /// </summary>
    /// <param name="action">The action that has been changed.</param>
    /// <typeparam name="T">The ISetting that has been changed.</typeparam>
    public void SubscribeChanges<T>(Action<SettingChange> action)
        where T : ISetting;


    /// <summary>
    ///   Unsubscribe to changes.
    /// </summary>
    /// <param name="action">The action to unsubscribe.</param>
    /// <typeparam name="T">The ISetting to unsubscribe.</typeparam>
    public void UnsubscribeChanges<T>(Action<SettingChange> action)
        where T : ISetting;

    /// <summary>
    ///   Terminates the service.
    /// </summary>
    /// <returns>A task to await.</returns>
    public Task TerminateAsync();
}
