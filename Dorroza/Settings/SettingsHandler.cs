using System.Collections.Concurrent;
using Dorroza.Data;
using Dorroza.Logging;
using Dorroza.Settings.Handlers;
using Dorroza.Settings.Site;
using Dorroza.Settings.Persistence;
using Dorroza.Settings.Refresh;
using Microsoft.Extensions.Logging;

namespace Dorroza.Settings;

/// <summary>
/// Maintains the relationships between specialized settings handlers (<see cref="SettingHandler{TDbo}"/>) and
/// the tools that use them to negotiate updates with the Dorroza site (<see cref="ISettingsUpdater"/>) and
/// persist the settings locally (<see cref="ISettingsRepository"/>).
/// </summary>
internal class SettingsHandler : ISettingsHandler, IPurgeTarget
{
  /// <summary>
  /// Soft limit on the records returned by one GetSettingsAsync call, see the check in the loop.
  /// </summary>
  internal int MaxRecords = 50;

  internal int MarkedForRefreshCount => _markedForRefresh.Count;

  private readonly ILogger _logger;
  private readonly ISettingsRepository _repository;
  private readonly ISettingsUpdaterFactory _updaterFactory;
  private readonly List<ISettingHandler> _handlers = [ ];
  /// <summary>
  /// Concurrent because MarkForRefresh may run while a refresh is reading it. Keyed by name, so
  /// marking the same type twice keeps one entry.
  /// </summary>
  private readonly ConcurrentDictionary<string, ISettingHandler> _markedForRefresh = [ ];
  private readonly Dictionary<string, ISettingHandler> _nameLookup = [ ];
  private readonly Dictionary<Type, ISettingHandler> _typeLookup = [ ];

  public SettingsHandler(IEnumerable<ISettingHandler> handlers, ISettingsRepository repository, ISettingsUpdaterFactory updaterFactory, ILogger<SettingsHandler> logger)
  {
    _logger = logger;
    _repository = repository;
    _updaterFactory = updaterFactory;

    // Add throws on a duplicate Name or Type, so each handler must have a distinct name and
    // setting type.
    foreach (var handler in handlers)
    {
      _handlers.Add(handler);
      _nameLookup.Add(handler.Name, handler);
      _typeLookup.Add(handler.Type, handler);
    }
  }

  public IReadOnlyList<T> GetList<T>(bool includeInactive) where T : ISetting => GetHandler<T>().GetList<T>(includeInactive);

  /// <summary>
  /// Results follow request order. An unknown type still gets an entry with default fields, and a
  /// failing handler gets Success false with null Records, so one bad type never stops the rest.
  /// </summary>
  public async Task<SettingResult[]> GetSettingsAsync(SettingRequest[] requests)
  {
    var results = new List<SettingResult>();
    var recordCount = 0;

    foreach (var request in requests)
    {
      if (_nameLookup.TryGetValue(request.Type, out var handler))
      {
        List<ISetting>? settings;
        bool success;

        try
        {
          settings = await handler.GetSettingsAsync(request.UpdatedSince);
          // The running total counts records across every type in this call, not per type.
          recordCount += settings.Count;
          success = true;
        }
        catch (Exception ex)
        {
          _logger.LogAndReportError($"Error encountered retrieving setting type {request.Type}: {ex.Message}.");
          settings = null;
          success = false;
        }

        // LastUpdated is read even when retrieval failed, so the caller still learns how current
        // this device's copy is.
        results.Add(new SettingResult { Type = request.Type, Success = success, Records = settings, LastUpdated = handler.LastUpdated });
      }
      else
      {
        _logger.LogWarning("Unrecognized setting type {Type} requested.", request.Type);
        results.Add(new SettingResult { Type = request.Type });
      }

      // The cap is checked only after a whole type has been added, so one batch can run past
      // MaxRecords by up to one type's records. Requests after the break get no result entry at
      // all.
      if (recordCount >= MaxRecords)
      {
        break;
      }
    }

    return [.. results];
  }

  public T? GetSingle<T>(int number, bool includeInactive) where T : class, ISetting, new() => GetHandler<T>().GetSingle<T>(number, includeInactive);

  public async Task InitializeAsync(CancellationToken cancellationToken)
  {
    await _repository.InitializeAsync(cancellationToken);

    foreach (var handler in _handlers)
    {
      await handler.InitializeAsync(cancellationToken);
    }
  }

  public async Task LoadSettingsAsync(CancellationToken cancellationToken)
  {
    var requests = new List<SettingRequest>();

    _logger.LogDebug("Processing settings handlers.");

    foreach (var handler in _handlers)
    {
      if (handler.LastUpdated == null)
      {
        _logger.LogDebug("{Type} settings are missing.", handler.Name);
        requests.Add(new SettingRequest(handler.Name, null));
      }
      else
      {
        // This only runs for types with stored data. A false result means the stored form could
        // not be converted, so the type is reset and then fetched in full with a null
        // UpdatedSince.
        if (!await handler.LoadAsync(cancellationToken))
        {
          _logger.LogWarning("{Type} settings cannot be converted and must be reloaded.", handler.Name);
          await handler.ResetAsync(cancellationToken);
          requests.Add(new SettingRequest(handler.Name, null));
        }
      }
    }

    if (requests.Count > 0)
    {
      await GetAndApplyUpdatesAsync(requests, cancellationToken);
    }
  }

  public void MarkForRefresh(string settingType)
  {
    if (_nameLookup.TryGetValue(settingType, out var handler))
    {
      _markedForRefresh[settingType] = handler;
    }
    else
    {
      _logger.LogError("Settings changed for unknown type {Type}.", settingType);
    }
  }

  public async Task PurgeAsync(DateTimeOffset deletedBefore, PurgeContext context, CancellationToken cancellationToken)
  {
    // Purging waits until all peers are connected. Deleted records still have to reach peers that
    // might otherwise never learn of the deletion.
    if (!context.AllPeersConnected)
    {
      _logger.LogWarning("Not purging settings since not all peers are connected.");
      return;
    }

    foreach (var handler in _handlers)
    {
      await handler.PurgeAsync(deletedBefore, cancellationToken);
    }
  }

  public async Task<RefreshSettingsResult> RefreshSettingsAsync(DateTimeOffset changedSince, bool settingsChanged, CancellationToken cancellationToken)
  {
    var requests = new List<SettingRequest>();

    // When the site reports changes, only marked types are asked for, and missing or stale types
    // wait for a later pass. Otherwise the request covers every missing type, every type older
    // than changedSince and every marked one.
    if (settingsChanged)
    {
      // Settings have changed at the site, so we know which ones need updating because they are marked for refresh.
      foreach (var entry in _markedForRefresh)
      {
        requests.Add(new SettingRequest(entry.Key, entry.Value.LastUpdated));
      }
    }
    else
    {
      // No known changes at the site, but we can check for missing or stale settings.
      foreach (var handler in _handlers)
      {
        if (handler.LastUpdated == null)
        {
          requests.Add(new SettingRequest(handler.Name, null));
        }
        else if (handler.LastUpdated < changedSince || _markedForRefresh.ContainsKey(handler.Name))
        {
          requests.Add(new SettingRequest(handler.Name, handler.LastUpdated.Value));
        }
      }
    }

    if (requests.Count > 0)
    {
      return await GetAndApplyUpdatesAsync(requests, cancellationToken);
    }

    return new RefreshSettingsResult(new List<string>(), 0);
  }

  public void SubscribeChanges<T>(Action<SettingChange> action) where T : ISetting => GetHandler<T>().SubscribeChanges(action);

  public void UnsubscribeChanges<T>(Action<SettingChange> action) where T : ISetting => GetHandler<T>().UnsubscribeChanges(action);

  /// <summary>
  /// Rolls up the refresh request into something the updater can use, sends the request to the updater to
  /// retrieve any new or changed settings, and applies those changes to each SettingHandler.
  /// </summary>
  /// <param name="requests">Setting requests where the value of SettingRequest.UpdatedSince indicates whether
  /// we are requesting a change or new setting.</param>
  /// <returns>The result of the refresh produced by the updater.</returns>
  private async Task<RefreshSettingsResult> GetAndApplyUpdatesAsync(List<SettingRequest> requests, CancellationToken cancellationToken) => await _updaterFactory.CreateUpdater(requests, _nameLookup, _markedForRefresh).UpdateAsync(cancellationToken);

  /// <summary>
  /// Given a setting type, get the appropriate handler.
  /// </summary>
  /// <typeparam name="T">The setting type.</typeparam>
  /// <returns>The handler for the type.</returns>
  private ISettingHandler GetHandler<T>() where T : ISetting => _typeLookup[typeof(T)];

  /// <summary>
  /// Only the repository is terminated. Handlers get no call here.
  /// </summary>
  public async Task TerminateAsync()
  {
    await _repository.TerminateAsync();
  }
}
