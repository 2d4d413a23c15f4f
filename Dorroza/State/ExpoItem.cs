
/*
 * Tracks one order item as seen at an expo station: its start, finish, cancel and recall times,
 * its make status, and its fulfillment batch. Each method that changes state updates its fields
 * and then raises Changed with a change kind. Changed handlers run later through the event
 * dispatcher, while StatusChanged runs at once on the calling thread. TotalDuration is worked out
 * from the workflow steps on first read and kept after that.
 */
namespace Dorroza.State;

// class is internal, but properties/methods are exposed via IExpoItem/IExpoItemInternal
internal class ExpoItem : ProductionItem, IExpoItemInternal, IStationItemModifierParent
{
    #region Constructors

    internal ExpoItem(int station,
                      int originalStation,
                      IOrderItemInternal orderItem,
                      int predictedDuration,
                      IExpoOrderInternal expoOrder,
                      bool isModifier,
                      int step,
                      IProductionItemAutomation automation,
                      IEventDispatcher eventDispatcher) :
        base(orderItem.Id,
             station,
             originalStation,
             orderItem,
             predictedDuration,
             step,
             automation)
    {
        _eventDispatcher = eventDispatcher;
        _expoOrder = expoOrder;
        _isModifier = isModifier;
        // The sum is deferred until TotalDuration is first read and then cached, so later changes
        // to step durations are not reflected in it.
        _totalDuration = new(CalculateTotalDuration);
    }

    #endregion

    #region Private Fields

    private DateTimeOffset? _canceledTime;
    private int? _canceledDevice;
    private readonly IEventDispatcher _eventDispatcher;
    private readonly IExpoOrderInternal _expoOrder;
    private DateTimeOffset? _finishedTime;
    private Guid? _fulfillmentBatch;
    private DateTimeOffset? _fulfillmentBatchTime;
    private readonly bool _isModifier;
    private bool _isRecalled;
    private bool _lastMakeItemStarted;
    private DateTimeOffset? _makeFinishedTime;
    private DateTimeOffset? _startedTime;
    private DateTimeOffset? _syncTime;
    private readonly Lazy<int> _totalDuration;

    #endregion

    #region Events/Delegates

    public event Action<IExpoItem, ExpoItemChangeType> Changed;
    public event Action<Status> StatusChanged;

    #endregion

    #region Public Properties

    public DateTimeOffset? CanceledTime => _canceledTime;
    public int? CanceledDevice => _canceledDevice;

    public IExpoOrder ExpoOrder => _expoOrder;

    public IExpoOrderInternal ExpoOrderInternal => _expoOrder;
    public DateTimeOffset? FinishedTime => _finishedTime;
    public Guid? FulfillmentBatch => _fulfillmentBatch;
    public DateTimeOffset? FulfillmentBatchTime => _fulfillmentBatchTime;

    /// <summary>
    /// Cancellation is shown only by the cancel time being set; nothing in this class clears it.
    /// </summary>
    public bool IsCanceled => _canceledTime.HasValue;
    public bool IsExpoOnly => OrderItemInternal.WorkflowInternal.IsExpoOnly;
    public bool IsModifier => _isModifier;

    public bool IsFinished => Status == Status.Finished;
    internal bool IsRecalled => _isRecalled;
    public bool IsStarted => _startedTime.HasValue;
    public bool LastMakeItemStarted => _lastMakeItemStarted;
    public Status MakeStatus { get; protected set; }

    public DateTimeOffset? MakeFinishedTime => _makeFinishedTime;

    IReadOnlyList<IStationItemModifier> IExpoItem.Modifiers => Modifiers;

    public IMakeItem? PriorMakeItem
    {
        get
        {
            // Null when there is no prior step or when the prior step's item is not a make item.
            return OrderItemInternal.WorkflowInternal.GetPriorStep(this)?.StationItem as IMakeItem;
        }
    }
    public DateTimeOffset? StartedTime => _startedTime;
    public DateTimeOffset? SyncTime => _syncTime;

    public int TotalDuration => _totalDuration.Value;

    #endregion

    #region Internal and Private Methods

    public void AssignFulfillmentBatch(Guid fulfillmentBatch,
                                       DateTimeOffset time)
    {
        _fulfillmentBatch = fulfillmentBatch;
        _fulfillmentBatchTime = time;

        RaiseChanged(ExpoItemChangeType.FulfillmentBatchChanged);
    }

    /// <summary>
    /// Cancelling records the time and device but leaves Status unchanged.
    /// </summary>
    public override void Cancel(DateTimeOffset time,
                                int device)
    {
        _canceledTime = time;
        _canceledDevice = device;

        RaiseChanged(ExpoItemChangeType.Canceled);
    }

    public void ClearFulfillmentBatch()
    {
        _fulfillmentBatch = null;
        _fulfillmentBatchTime = null;

        RaiseChanged(ExpoItemChangeType.FulfillmentBatchChanged);
    }

    public override void Finish(DateTimeOffset finished,
                                int? device,
                                DateTimeOffset received)
    {
        _finishedTime = finished;
        _syncTime = received;

        SetStatus(Status.Finished);
    }

    /// <summary>
    /// Raises review status changed events
    /// </summary>
    public void RaiseReviewStatusChanged()
    {
        RaiseChanged(ExpoItemChangeType.ReviewStatusChanged);
    }

    /// <summary>
    /// The recalled flag is never reset in this class; apart from that flag, a recall behaves the
    /// same as Resume.
    /// </summary>
    public void Recall(bool includeMake)
    {
        _isRecalled = true;

        Resume(includeMake);
    }

    /// <summary>
    /// With includeMake, the make finish time is also cleared and the make status is reset with its
    /// own notification, so two Changed events are queued. In every case the finish and sync times
    /// are cleared and the status returns to InProgress.
    /// </summary>
    public void Resume(bool includeMake)
    {
        if (includeMake)
        {
            _makeFinishedTime = null;
            SetMakeStatus(Status.InProgress);
        }

        _finishedTime = null;
        _syncTime = null;

        SetStatus(Status.InProgress);
    }

    /// <summary>
    /// Fulfillment steps are always skipped, and expo steps count only for expo-only items.
    /// Example: make 120, expo 30 and fulfillment 10 give 120 for a normal item and 150 for an
    /// expo-only one. Each counted step's item must be an IProductionItemInternal, or the cast
    /// throws.
    /// </summary>
    private int CalculateTotalDuration()
    {
        int accum = 0;

        foreach (var step in OrderItemInternal.WorkflowInternal
                                              .Steps
                                              .Where(i => i.StationType != StationType.Fulfillment))
        {
            if (IsExpoOnly ||
                step.StationType != StationType.Expo)
            {
                var item = (IProductionItemInternal)step.StationItem;
                accum += item.Duration;
            }
        }

        return accum;
    }

    private void RaiseChanged(ExpoItemChangeType type)
    {
        // Subscribers are captured when the event is raised, but the handler runs later on the
        // dispatcher, so it sees the item's state at that later moment.
        var changed = Changed;

        if (changed != null)
        {
            _eventDispatcher.Dispatch(() =>
            {
                changed(this,
                        type);
            });
        }
    }

    private void RaiseStatusChanged()
    {
        // StatusChanged runs synchronously, so the owning expo order reacts before this call
        // returns; the Changed notification for the same change is queued after it.
        StatusChanged?.Invoke(Status);

        RaiseChanged(ExpoItemChangeType.StatusChanged);
    }

    public void SetLastMakeItemStarted()
    {
        _lastMakeItemStarted = true;

        RaiseChanged(ExpoItemChangeType.LastMakeItemStarted);
    }

    /// <summary>
    /// Start passes notify false, because the status change it raises right after is already
    /// reported.
    /// </summary>
    public void SetMakeStatus(Status status,
                              bool notify = true)
    {
        MakeStatus = status;

        if (notify)
        {
            RaiseChanged(ExpoItemChangeType.MakeStatusChanged);
        }
    }

    /// <summary>
    /// Setting the make finish time raises no event.
    /// </summary>
    public void SetMakeFinishedTime(DateTimeOffset? time)
    {
        _makeFinishedTime = time;
    }

    private void SetStatus(Status newStatus)
    {
        Status = newStatus;
        RaiseStatusChanged();
    }

    public void Start(DateTimeOffset time)
    {
        // Expo-only items have no make stage, so their make status is left as it is.
        if (!IsExpoOnly)
        {
            SetMakeStatus(Status.InProgress,
                          false);
        }

        _startedTime = time;
        SetStatus(Status.InProgress);
    }

    #endregion
}
