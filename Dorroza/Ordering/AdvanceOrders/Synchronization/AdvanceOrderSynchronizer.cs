/*
 * Keeps this device's advance orders in step with the remote side and, on the leader, with peer
 * devices. Local changes are queued through Queue. SynchronizeAsync drains that queue, or runs a
 * full reconcile when the full-sync flag is set, pulling first and then pushing. The flag and the
 * queue are shared state guarded by one lock, and all network work runs outside that lock.
 * Regaining the guard and leader notifications about missing orders set the flag and raise
 * WakeRequested so another pass runs.
 */
using Dorroza.Communication.Peer;
using Dorroza.Ordering.AdvanceOrders.Peering;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Logging;
using Dorroza.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ordering.AdvanceOrders.Synchronization;
using Dorroza.State.AdvanceOrders.Site;

internal class AdvanceOrderSynchronizer : IAdvanceOrderSynchronizer
{
  private const int RetryDelayMilliseconds = 5000;

  private readonly IExecutionGuard _executionGuard;
  private readonly IFullSyncOrderIdentifier _fullSyncOrderIdentifier;
  private readonly ILeaderService _leaderService;
  private readonly ILogger _logger;
  private readonly INotificationService _notificationService;
  private readonly IAdvanceOrderPuller _puller;
  private readonly IAdvanceOrderPusher _pusher;
  private readonly IAdvanceOrderSaver _saver;
  private readonly ITaskStatics _taskStatics;
  private readonly IAdvanceOrderTranslator _translator;

  /// <summary>
  /// Starts true so the first pass does a full reconcile. While the flag is set, Queue collects
  /// nothing, because the full reconcile covers those orders.
  /// </summary>
  private bool _fullSync = true;
  private readonly Lock _lockObject = new();
  private readonly List<AdvanceOrder> _queued = [];

  public event Action? WakeRequested;

  public AdvanceOrderSynchronizer(IFullSyncOrderIdentifier fullSyncOrderIdentifier, IAdvanceOrderPuller puller,
    IAdvanceOrderPusher pusher, IAdvanceOrderSaver saver, IAdvanceOrderTranslator translator, ILeaderService leaderService,
    INotificationService notificationServices, IExecutionGuardFactory executionGuardFactory, ITaskStatics taskStatics, ILogger<AdvanceOrderSynchronizer> logger)
  {
    // Queuing and synchronization only proceed while the leader is known, the network is up and
    // the host is connected.
    ExecutionGuardRequirements requirements = ExecutionGuardRequirements.LeaderKnown | ExecutionGuardRequirements.NetworkAvailable | ExecutionGuardRequirements.HostConnected;

    _executionGuard = executionGuardFactory.Create(requirements);
    _fullSyncOrderIdentifier = fullSyncOrderIdentifier;
    _leaderService = leaderService;
    _logger = logger;
    _notificationService = notificationServices;
    _puller = puller;
    _pusher = pusher;
    _saver = saver;
    _taskStatics = taskStatics;
    _translator = translator;
  }

  internal bool FullSync => _fullSync;

  internal List<AdvanceOrder> Queued => _queued;

  public void Initialize()
  {
    _executionGuard.AllowedChanged += ExecutionGuard_AllowedChanged;

    _notificationService.Subscribe<AdvanceOrderMessage>(Leader_AdvanceOrder);
  }

  public void Queue(Dorroza.Ordering.AdvanceOrders.AdvanceOrder order, bool full)
  {
    AdvanceOrder? siteOrder = null;

    // siteOrder caches the translation, so the queue and the leader broadcast share one site
    // order, and it is created only if one of them needs it.
    Queue(order.Id, () => siteOrder ??= _translator.ToSite(order, full), existing => _translator.Update(existing, order), full, null);
  }

  public void Queue(AdvanceOrder order, int? sourceDevice)
  {
    // An order without static data is a partial update and is expected to carry a Change that can
    // be merged into a queued entry.
    Queue(order.Id, () => order, existing => _translator.Update(existing, order.Change!), order.Static is not null, sourceDevice);
  }

  public void RequestFullSync()
  {
    using Lock.Scope scope = _lockObject.EnterScope();

    if (_fullSync == false)
    {
      _fullSync = true;
    }
  }

  /// <summary>
  /// Returns null when there is nothing to do or the guard blocks, 0 to run again right away, or a
  /// retry delay in milliseconds after a failure.
  /// </summary>
  public async Task<int?> SynchronizeAsync(CancellationToken cancellationToken)
  {
    if (_executionGuard.Allowed == false)
    {
      return null;
    }

    List<AdvanceOrder> queued = [];

    bool fullSync;

    using (Lock.Scope scope = _lockObject.EnterScope())
    {
      if (_fullSync == false && _queued.Count == 0)
      {
        return null;
      }

      fullSync = _fullSync;
      _fullSync = false;

      queued.AddRange(_queued);
      _queued.Clear();
    }

    bool succeeded = await SynchronizeAsync(fullSync, queued, cancellationToken);

    using (Lock.Scope scope = _lockObject.EnterScope())
    {
      // If a full sync was requested during the pass, the failed items are dropped rather than
      // restored, because that full sync reconciles them.
      if (succeeded == false && _fullSync == false)
      {
        if (fullSync)
        {
          // If a full synch failed and no new full synch has been queued, keep the flag set.

          _fullSync = true;
        }
        else
        {
          _queued.AddRange(queued);
        }
      }

      // Depending on the result, retry immediately, or after some delay.

      if (_fullSync || _queued.Count > 0)
      {
        // For example, if a pass succeeds but new items were queued meanwhile, 0 is returned; a
        // failed incremental pass re-queues its items and returns 5000.
        return succeeded ? 0 : RetryDelayMilliseconds;
      }
    }

    return null;
  }

  /// <summary>
  /// Regaining the network, the server connection or a known leader means updates may have been missed, so a full reconcile is
  /// forced.
  /// </summary>
  private void ExecutionGuard_AllowedChanged(bool allowed)
  {
    if (allowed)
    {
      using (Lock.Scope scope = _lockObject.EnterScope())
      {
        _fullSync = true;
      }

      WakeRequested?.Invoke();
    }
  }

  private void Leader_AdvanceOrder(AdvanceOrderMessage message)
  {
    // Only followers apply leader notifications. While a full sync is pending the notification is
    // dropped, because that sync fetches the current state anyway.
    if (_leaderService.IsLeader == false)
    {
      using (Lock.Scope scope = _lockObject.EnterScope())
      {
        if (_fullSync)
        {
          _logger.LogDebug("Ignoring advance order notification from leader due to full sync pending.");

          return;
        }
      }

      // Saving runs on a background task so the handler doesn't wait on the repository; errors are
      // logged and reported rather than rethrown.
      _taskStatics.Run(async () =>
      {
        _logger.LogDebug("Processing advance order notification from leader.");

        try
        {
          int invalid = await _saver.SaveOrdersAsync([message.Order], default);

          // With a single order, one invalid result means a change arrived for an order not stored
          // locally, and only a full reconcile can recover it.
          if (invalid == 1)
          {
            _logger.LogWarning("Requesting full advance order sync, due to missing order.");

            using (Lock.Scope scope = _lockObject.EnterScope())
            {
              if (_fullSync == true)
              {
                return;
              }

              _fullSync = true;
            }

            WakeRequested?.Invoke();
          }
        }
        catch (Exception exception)
        {
          _logger.LogAndReportError(exception, "Unexpected error processing advance order notification from leader.");
        }
      });
    }
  }

  private void NotifyPeers(List<AdvanceOrder> orders, int? sourceDevice)
  {
    foreach (AdvanceOrder order in orders)
    {
      AdvanceOrderMessage message = new(order);
      // The device the order came from is excluded so it doesn't receive its own order back.
      HashSet<int> exclude = sourceDevice is null ? [] : [(int)sourceDevice];

      _notificationService.Broadcast(message, SendOptions.None, exclude);
    }
  }

  private void Queue(Guid id, Func<AdvanceOrder> getSiteOrder, Action<AdvanceOrder> update, bool full, int? sourceDevice)
  {
    AdvanceOrder? order = null;

    if (_executionGuard.Allowed)
    {
      using Lock.Scope scope = _lockObject.EnterScope();

      if (_fullSync == false)
      {
        if (full == false)
        {
          // A partial update to an order already in the queue is merged into that entry, and this
          // path returns before the leader broadcast below.
          AdvanceOrder? existing = _queued.Find(o => o.Id == id);

          if (existing is not null)
          {
            update(existing);

            return;
          }
        }

        order = getSiteOrder();

        _queued.Add(order);
      }
    }

    if (_leaderService.IsLeader == true)
    {
      order ??= getSiteOrder();

      NotifyPeers([order], sourceDevice);
    }
  }

  private async Task<bool> PullAsync(List<AdvanceOrderRequest> toPull, CancellationToken cancellationToken)
  {
    List<AdvanceOrder> orders = await _puller.PullOrdersAsync(toPull, cancellationToken);

    _logger.LogDebug("Pulled {Count} advance orders.", orders.Count);

    // An empty pull result counts as failure, because the puller returns an empty list when any
    // batch fails.
    if (orders.Count == 0)
    {
      return false;
    }

    await _saver.SaveOrdersAsync(orders, cancellationToken);

    if (_leaderService.IsLeader == true)
    {
      NotifyPeers(orders, null);
    }

    WakeRequested?.Invoke();

    return true;
  }

  private async Task<bool> SynchronizeAsync(bool fullSync, List<AdvanceOrder> queued, CancellationToken cancellationToken)
  {
    List<AdvanceOrderRequest> toPull;
    List<AdvanceOrder> toPush;

    // A full sync asks the identifier which orders differ, while an incremental pass only pushes
    // the queued orders.
    if (fullSync)
    {
      FullSyncOrderIdentifierResult? result = await _fullSyncOrderIdentifier.IdentifyOrdersAsync(cancellationToken);

      if (result is null)
      {
        return false;
      }

      toPull = result.ToPull;
      toPush = result.ToPush;
    }
    else
    {
      toPull = [];
      toPush = queued;
    }

    if (toPull.Count > 0)
    {
      bool succeeded = await PullAsync(toPull, cancellationToken);

      if (succeeded == false)
      {
        return false;
      }
    }

    if (toPush.Count > 0)
    {
      bool succeeded = await _pusher.PushOrdersAsync(toPush, cancellationToken);

      if (succeeded == false)
      {
        return false;
      }
    }

    return true;
  }
}
