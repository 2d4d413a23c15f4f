
namespace Dorroza.State

{
    /// <summary>
    /// Represents a made item in a production queue with timing, status, and modifier tracking.
    /// </summary>
    /// <remarks>
    /// MakeItem tracks the lifecycle of an item as it moves through production: release, start, finish.
    /// It maintains timing information for prediction calculations.
    /// </remarks>
    class MakeItem : ProductionItem, IMakeItemInternal
    {
        /// <summary>
        /// Set on each Release; read by listeners to decide whether to start the item
        /// automatically.
        /// </summary>
        private bool _autoStartItem;
        private int? _canceledDevice;
        private DateTimeOffset? _canceledTime;
        /// <summary>
        /// Changed goes through this dispatcher, while the other item events are invoked
        /// synchronously so MakeQueue counts update before the call returns.
        /// </summary>
        private readonly IEventDispatcher _eventDispatcher;
        private DateTimeOffset _expectedFinishTime;
        private DateTimeOffset _expectedReleaseTime;
        private DateTimeOffset _expectedStartTime;
        private int? _finishedDevice;
        private int? _finishedStation;
        private DateTimeOffset? _finishedTime;
        private bool _isCurrentStep;
        private readonly bool _isFirstStep;
        private readonly bool _isModifier;
        private bool _isRejected;
        private int _printCount;
        private readonly PrintTrigger _printTrigger;
        private DateTimeOffset? _recalledTime;
        private bool _rejectionAcknowledged;
        private DateTimeOffset? _startedTime;
        private DateTimeOffset? _syncTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="MakeItem"/> class.
        /// </summary>
        /// <param name="id">The globally unique identifier for this production item.</param>
        /// <param name="station">The station identifier where this item is production.</param>
        /// <param name="originalStation">The original station before any routing changes.</param>
        /// <param name="orderItem">The order item that generated this production item.</param>
        /// <param name="duration">The expected production duration in seconds.</param>
        /// <param name="printTrigger">The trigger defining when to print this item.</param>
        /// <param name="isModifier">True if this is a modifier; otherwise, false.</param>
        /// <param name="step">The production step identifier for recipe steps.</param>
        /// <param name="isFirstStep">True if this is the first step in a recipe; otherwise, false.</param>
        /// <param name="automation">The automation settings for this production item.</param>
        /// <param name="eventDispatcher">The event dispatcher for raising events.</param>
        public MakeItem(Guid id, int station, int originalStation, IOrderItemInternal orderItem, int duration, PrintTrigger printTrigger, bool isModifier, int step, bool isFirstStep, IProductionItemAutomation automation, IEventDispatcher eventDispatcher) : base(id, station, originalStation, orderItem, duration, step, automation)
        {
            _eventDispatcher = eventDispatcher;
            // All three expected times start at the order's creation time until SetExpectedTimes
            // supplies predictions.
            _expectedFinishTime = orderItem.OrderInternal.Created;
            _expectedReleaseTime = orderItem.OrderInternal.Created;
            _expectedStartTime = orderItem.OrderInternal.Created;
            // Only the first step begins as the current step; later steps wait for
            // SetIsCurrentStep.
            _isCurrentStep = isFirstStep;
            _isFirstStep = isFirstStep;
            _isModifier = isModifier;
            _printTrigger = printTrigger;
        }

        /// <summary>
        /// Occurs when the item has changed.
        /// </summary>
        public event Action<IMakeItem, MakeItemChangeType>? Changed;

        /// <summary>
        /// Occurs when the item has been canceled.
        /// </summary>
        public event Action<IMakeItemInternal>? ItemCanceled;

        /// <summary>
        /// Occurs when the item has finished making.
        /// </summary>
        public event Action<IMakeItemInternal>? ItemFinished;

        /// <summary>
        /// Occurs when the item has been rejected.
        /// </summary>
        public event Action<IMakeItemInternal>? ItemRejected;

        /// <summary>
        /// Occurs when the item has started making.
        /// </summary>
        public event Action<IMakeItemInternal, bool>? ItemStarted;

        /// <summary>
        /// Occurs when the status of the item has changed.
        /// </summary>
        public event Action<IMakeItemInternal, Status, Status>? StatusChanged;

        /// <summary>
        /// Gets whether to automatically start the item when it's released.
        /// </summary>
        public bool AutoStartItem => _autoStartItem;

        /// <summary>
        /// Gets the device ID that canceled the item, if available.
        /// </summary>
        public int? CanceledDevice => _canceledDevice;

        /// <summary>
        /// Gets the timestamp when the item was canceled, if available.
        /// </summary>
        public DateTimeOffset? CanceledTime => _canceledTime;

        /// <summary>
        /// Gets the expected finish time for this item.
        /// </summary>
        /// <value>The predicted completion time.</value>
        public DateTimeOffset ExpectedFinishTime => _expectedFinishTime;

        /// <summary>
        /// Gets the expected release time for this item.
        /// </summary>
        /// <value>The predicted release time.</value>
        public DateTimeOffset ExpectedReleaseTime => _expectedReleaseTime;

        /// <summary>
        /// Gets the expected start time for this item.
        /// </summary>
        /// <value>The predicted start time.</value>
        public DateTimeOffset ExpectedStartTime => _expectedStartTime;

        /// <summary>
        /// Gets the station ID of the device that finished this item.
        /// </summary>
        /// <value>The finish device ID, or null if not finished.</value>
        public int? FinishedDevice => _finishedDevice;

        /// <summary>
        /// Gets the station ID where this item was finished.
        /// </summary>
        /// <value>The finished station ID, or null if not finished.</value>
        public int? FinishedStation => _finishedStation;

        /// <summary>
        /// Gets the time when this item was finished.
        /// </summary>
        /// <value>The finished time, or null if not finished.</value>
        public DateTimeOffset? FinishedTime => _finishedTime;

        /// <summary>
        /// Gets value indicating whether the make entities are canceled.
        /// </summary>
        /// <value>True if the entities have been canceled; otherwise, false.</value>
        public bool IsCanceled => _canceledTime is not null;

        /// <summary>
        /// Gets whether this is the current step.
        /// </summary>
        public bool IsCurrentStep => _isCurrentStep;

        /// <summary>
        /// Gets value indicating whether the make entities are finished.
        /// </summary>
        /// <value>True if the entities have finished; otherwise, false.</value>
        public bool IsFinished => Status == Status.Finished;

        /// <summary>
        /// Gets whether this is the first step in a recipe (no recipe expansion).
        /// </summary>
        public bool IsFirstStep => _isFirstStep;

        /// <summary>
        /// Gets a value indicating whether this is a modifier.
        /// </summary>
        public bool IsModifier => _isModifier;

        /// <summary>
        /// Gets value indicating whether the make entities have been recalled.
        /// </summary>
        /// <value>True if the entities have been recalled; otherwise, false.</value>
        public bool IsRecalled => _recalledTime is not null;

        /// <summary>
        /// Gets a value indicating whether the make entities are rejected.
        /// </summary>
        /// <value>True if the entities are rejected; otherwise, false.</value>
        public bool IsRejected => _isRejected;

        /// <summary>
        /// Gets value indicating whether the make entities are started.
        /// </summary>
        /// <value>True if the entities are started; otherwise, false.</value>
        public bool IsStarted => _startedTime is not null;

        /// <summary>
        /// Gets the list of modifiers applied to this item.
        /// </summary>
        IReadOnlyList<IStationItemModifier> IMakeItem.Modifiers => Modifiers;

        /// <summary>
        /// Gets the number of times this item has been printed.
        /// </summary>
        /// <value>The number of print attempts.</value>
        public int PrintCount => _printCount;


        /// <summary>
        /// Gets the trigger defining when this item should be printed.
        /// </summary>
        /// <value>The print trigger type.</value>
        public PrintTrigger PrintTrigger => _printTrigger;

        /// <summary>
        /// Gets the time when this item was recalled, or null if not recalled.
        /// </summary>
        public DateTimeOffset? RecalledTime => _recalledTime;
        /// <summary>
        /// Gets whether a rejection has been acknowledged by an operator.
        /// </summary>
        public bool RejectionAcknowledged => _rejectionAcknowledged;


        /// <summary>
        /// Gets the time when this item was started, or null if not started.
        /// </summary>
        public DateTimeOffset? StartedTime => _startedTime;

        /// <summary>
        /// Gets the original synched time of the item at the finished ton. 
        /// </summary>
        public DateTimeOffset? SyncTime => _syncTime;

        /// <summary>
        /// Gets whether this item was previously rejected (rejection or acknowledged).
        /// </summary>
        public bool WasPreviouslyRejected => _isRejected || _rejectionAcknowledged;


        /// <summary>
        /// Acknowledges the rejection of this item by an operator.
        /// </summary>
        public void AcknowledgeRejection()
        {
            _rejectionAcknowledged = true;
            RaiseChanged(MakeItemChangeType.RejectionAcknowledged);
        }

        /// <summary>
        /// Cancels the production of this item.
        /// </summary>
        /// <param name="time">The timestamp when the item was canceled.</param>
        /// <param name="device">The device ID that canceled the item.</param>
        public override void Cancel(DateTimeOffset time, int device)
        {
            // Canceling sets only the time and device; status and queue counts are left unchanged.
            _canceledTime = time;
            _canceledDevice = device;
            // ItemCanceled runs synchronously before the async Changed event is queued.
            ItemCanceled?.Invoke(this);
            RaiseChanged(MakeItemChangeType.Canceled);
        }


        /// <summary>
        /// Captures the print event for this item.
        /// </summary>
        /// <param name="time">The timestamp when the item was printed.</param>
        public void CapturePrint(DateTimeOffset time)
        {

            // Counts prints on this item and also records the print time on the owning order.
            _printCount++;
            OrderItemInternal.OrderInternal.CapturePrint(time);

        }


        /// <summary>
        /// Finishes the production of this item.
        /// </summary>
        /// <param name="finished">The timestamp when the item was finished.</param>
        /// <param name="device">The station ID of the popping device.</param>
        /// <param name="received">The timestamp when the item was received.</param>
        public override void Finish(DateTimeOffset finished, int? device, DateTimeOffset received)
        {
            // The finishing station is taken from Station at finish time, which may differ from
            // the original station.
            _finishedDevice = device;
            _finishedStation = Station;
            _finishedTime = finished;
            _syncTime = received;
            // SetStatus runs before ItemFinished so MakeQueue has already moved the quantity into
            // the finished count when ItemFinished is handled.
            SetStatus(Status.Finished);
            ItemFinished?.Invoke(this);

        }


        /// <summary>
        /// Recalls this item back into production.
        /// </summary>
        /// <param name="time">The timestamp when the item was recalled.</param>
        public void Recall(DateTimeOffset time)
        {
            // Setting the recall time makes IsRecalled true; it is never cleared in this class.
            _recalledTime = time;
            Resume();
            // The true flag tells MakeQueue this start came from a recall, so it does not subtract
            // from the released count again.
            ItemStarted?.Invoke(this, true);
        }

        /// <summary>
        /// Marks this item as rejected by a pass station.
        /// </summary>
        public void Reject()
        {
            // A new rejection clears any earlier acknowledgement so the operator must acknowledge
            // it again.
            _rejectionAcknowledged = false;
            _isRejected = true;
            // Raised synchronously, with no Changed event, unlike AcknowledgeRejection.
            ItemRejected?.Invoke(this);
        }

        /// <summary>
        /// Releases this item and sets it to pending status.
        /// </summary>
        /// <param name="time">The timestamp when the item was released.</param>
        /// <param name="autoStartItem">True to automatically start the item; otherwise, false.</param>
        public void Release(DateTimeOffset time, bool autoStartItem)
        {
            // Stored before base.Release so listeners triggered by the release see the new value.
            _autoStartItem = autoStartItem;
            base.Release(time);
            RaiseChanged(MakeItemChangeType.Released);
        }

        /// <summary>
        /// Resumes production of this item from a recalled state.
        /// </summary>
        public void Resume()
        {
            // Clears finish and sync times but keeps the finishing device and station.
            _finishedTime = null;
            _syncTime = null;
            // Always moves to InProgress, even from Pending, and always raises a status change.
            SetStatus(Status.InProgress);
        }


        /// <summary>
        /// Sets the expected timing predictions for this item.
        /// </summary>
        /// <param name="release">The expected release time.</param>
        /// <param name="start">The expected start time.</param>
        /// <param name="finish">The expected finish time.</param>
        public void SetExpectedTimes(DateTimeOffset? release, DateTimeOffset? start, DateTimeOffset? finish)
        {
            // A null argument leaves that time unchanged, so callers can update any subset of the
            // times.
            if (release is not null)
            {
                _expectedReleaseTime = release.Value;
            }

            if (start is not null)
            {
                _expectedStartTime = start.Value;
            }

            if (finish is not null)
            {
                _expectedFinishTime = finish.Value;
            }

            // Raised even when all three arguments are null.
            RaiseChanged(MakeItemChangeType.ExpectedTiming);
        }

        /// <summary>
        /// Sets whether this item is the current step.
        /// </summary>
        /// <param name="isCurrentStep">True if this is the current step; otherwise, false.</param>
        public void SetIsCurrentStep(bool isCurrentStep)
        {
            // Raises a change only when the value actually flips, so repeated calls do not flood
            // listeners.
            if (_isCurrentStep != isCurrentStep)
            {
                _isCurrentStep = isCurrentStep;
                RaiseChanged(MakeItemChangeType.IsCurrentStep);
            }
        }


        /// <summary>
        /// Starts production of this item.
        /// </summary>
        /// <param name="time">The timestamp when the item was started.</param>
        public void Start(DateTimeOffset time)
        {
            // The start time is overwritten on every call, including a second Start.
            _startedTime = time;
            // Only a Pending item moves to InProgress; starting a Finished item keeps its status
            // but still raises ItemStarted.
            if (Status == Status.Pending)
            {
                SetStatus(Status.InProgress);
            }

            ItemStarted?.Invoke(this, false);
        }

        private void RaiseChanged(MakeItemChangeType type)
        {
            // Copied first so unsubscribing after this check does not null the queued call.
            var handler = Changed;
            if (handler is not null)
            {
                _eventDispatcher.Dispatch(() => handler(this, type));
            }
        }

        private void RaiseStatusChanged(Status oldStatus)
        {
            // StatusChanged is synchronous so queue counters move before the async Changed event
            // is queued.
            StatusChanged?.Invoke(this, oldStatus, Status);


            RaiseChanged(MakeItemChangeType.Status);
        }

        private void SetStatus(Status newStatus)
        {
            // The old status is captured so listeners can move counts out of the correct bucket.
            var oldStatus = Status;
            Status = newStatus;
            RaiseStatusChanged(oldStatus);
        }
    }
}
