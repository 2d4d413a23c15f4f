/*
 * Maintains prediction data made of items and their step durations, and sets up or tears down its
 * database according to whether dynamic durations are enabled. Initialization runs that check once
 * and then raises Loaded. Each later change of the setting reruns the check on the thread pool,
 * and the task is kept in a shared field. A refresh awaits that task before refreshing items and
 * then durations. Purging is skipped unless dynamic durations are enabled and all peers are
 * connected.
 */
using Dorroza.Data;
using Dorroza.Logging;
using Dorroza.Prediction.Durations;
using Dorroza.Prediction.Items;
using Dorroza.Prediction.Persistence;
using Dorroza.Prediction.Site;
using Dorroza.Settings.Aggregators;
using Microsoft.Extensions.Logging;

namespace Dorroza.Prediction;

class PredictionService : IPredictionServiceInternal, IPredictionService, IPurgeTarget
{
  private readonly IDurationService _durationService;
  private readonly IDynamicDurationAggregator _dynamicDurations;
  private bool _isLoaded;
  private readonly IItemService _itemService;
  private readonly ILogger _logger;
  private readonly IPredictionRepository _repository;
  /// <summary>
  /// Starts completed so that a refresh before any setting change does not wait. Each change
  /// replaces it, so only the latest check is awaited.
  /// </summary>
  private Task _check = Task.CompletedTask;

  public PredictionService(
    IItemService itemService,
    IDurationService durationService,
    IPredictionRepository repository,
    IDynamicDurationAggregator dynamicDurations,
    ILogger<PredictionService> logger)
  {
    _durationService = durationService;
    _dynamicDurations = dynamicDurations;
    _itemService = itemService;
    _logger = logger;
    _repository = repository;
  }

  public bool IsLoaded => _isLoaded;

  public event Action Loaded = default!;

  /// <summary>
  /// When no item matches the name and source pair, an empty array is returned instead of null.
  /// </summary>
  public StepDuration[] GetDurations(string name, string sourceId)
  {
    Item? item = _itemService.GetItem(name, sourceId);
    return item is null ? [] : _durationService.GetDurations(item.Id);
  }

  /// <summary>
  /// The handler is attached before the first check, so a change during it schedules another check.
  /// Loaded is raised even when the feature is disabled.
  /// </summary>
  public async Task InitializeAsync(CancellationToken cancellationToken)
  {
    _dynamicDurations.Changed += DynamicDurations_Changed;

    await CheckServiceInitializationAsync(cancellationToken);

    OnLoaded();
  }

  public async Task PurgeAsync(DateTimeOffset deletedBefore, PurgeContext context, CancellationToken cancellationToken)
  {
    if (!_dynamicDurations.IsEnabled)
    {
      _logger.LogDebug("Not purging prediction data since dynamic durations is disabled.");
      return;
    }

    // Purging is also skipped when peers are missing, and only a warning is logged.
    if (!context.AllPeersConnected)
    {
      _logger.LogWarning("Not purging durations since not all peers are connected.");
      return;
    }

    await _durationService.PurgeDurationsAsync(deletedBefore, cancellationToken);
  }

  public async Task<bool> RefreshAsync(RefreshContext context, bool itemsChanged, bool durationsChanged, CancellationToken cancellationToken)
  {
    _logger.LogDebug("Refreshing predictions data.");
    await _check;

    // A target trigger refreshes only what changed; any other trigger refreshes both. A
    // failed item refresh returns false before durations are touched.
    if (context.Triggers != RefreshTriggers.Target || itemsChanged)
    {
      if (!(await _itemService.RefreshItemsAsync(context, cancellationToken)))
        return false;
    }

    if (context.Triggers != RefreshTriggers.Target || durationsChanged)
    {
      if (!(await _durationService.RefreshDurationsAsync(context, cancellationToken)))
        return false;
    }


    return true;
  }

  public async Task TerminateAsync()
  {
    await _repository.TerminateAsync();
  }

  /// <summary>
  /// When enabled, the repository is initialized first, then items, then durations. When disabled,
  /// the in-memory data is reset and the database is deleted. The log entry is written only when
  /// the deletion returns true.
  /// </summary>
  private async Task CheckServiceInitializationAsync(CancellationToken cancellationToken)
  {
    if (_dynamicDurations.IsEnabled)
    {
      _logger.LogDebug($"Initializing prediction service.");
      await _repository.InitializeAsync(cancellationToken);
      await _itemService.InitializeAsync(cancellationToken);
      await _durationService.InitializeAsync(cancellationToken);
    }
    else
    {
      _durationService.Reset();
      _itemService.Reset();

      if (await _repository.EnsureDatabaseDeletedAsync(cancellationToken))
        _logger.LogDebug("Deleted prediction database because dynamic durations was disabled.");
    }
  }

  private void DynamicDurations_Changed(bool enabled)
  {
    // Runs on the thread pool so the event raiser is not blocked; a refresh waits for it, so the
    // database exists before data is stored. Every exception is caught and reported here.
    _check = Task.Run(async () =>
    {
      try
      {
        await CheckServiceInitializationAsync(CancellationToken.None);
      }
      catch (Exception e)
      {
        _logger.LogAndReportCritical(e, "Unexpected error during prediction service initialization check.");
      }
    });
  }

  private void OnLoaded()
  {
    // The flag is set before the event is raised, so handlers see IsLoaded as true.
    _isLoaded = true;
    Loaded?.Invoke();
  }
}
