/*
 * Groups the expo items of one order at a station and keeps order-level start, finish, recall,
 * release, cancel and print state, plus fulfillment batches by id. Name, destination and expected
 * times are read through from the underlying order. AddItem subscribes to each item, so item
 * status changes and some item change kinds are raised again as order changes. Changed
 * notifications are queued on the event dispatcher, while StatusChanged runs at once on the
 * calling thread.
 */
using System.Collections.ObjectModel;

namespace Dorroza.State;

// class is internal, but properties/methods are exposed via IExpoOrder/IExpoOrderInternal
internal class ExpoOrder : IExpoOrderInternal
{
    #region Constructors

    public ExpoOrder(Guid id,
                     int station,
                     int originalStation,
                     IOrderInternal order,
                     PrintTrigger printTrigger,
                     IEventDispatcher eventDispatcher)
    {
        _eventDispatcher = eventDispatcher;
        _items = new();
        _fulfillmentBatches = new();
        _id = id;
        _order = order;
        _originalStation = originalStation;
        _printTrigger = printTrigger;
        _station = station;
    }

    #endregion

    #region Private Fields

    private int? _canceledDevice;
    private DateTimeOffset? _canceledTime;
    private readonly IEventDispatcher _eventDispatcher;
    private int? _finishedDevice;
    private int? _finishedStation;
    private DateTimeOffset? _finishedTime;
    private readonly List<IExpoItemInternal> _items;
    private readonly Dictionary<Guid, IFulfillmentBatch> _fulfillmentBatches;
    private readonly Guid _id;
    private readonly IOrderInternal _order;
    private readonly int _originalStation;
    private readonly PrintTrigger _printTrigger;
    private DateTimeOffset? _recalledTime;
    private DateTimeOffset? _releasedTime;
    private DateTimeOffset? _startedTime;
    private int _station;
    private Status _status;
    private int _printCount;

    #endregion

    #region Events/Delegates

    public event Action<IExpoOrder, ExpoOrderChangeType> Changed;
    public event Action<IExpoOrderInternal, Status> StatusChanged;

    #endregion

    #region Public Properties

    public int? CanceledDevice => _canceledDevice;
    public DateTimeOffset? CanceledTime => _canceledTime;
    public string? DestinationName => _order.DestinationName;
    public int? DestinationNumber => _order.DestinationNumber;
    public DateTimeOffset ExpectedFinishTime => _order.ExpectedFinishTime;
    public DateTimeOffset ExpectedReleaseTime => _order.ExpectedReleaseTime;
    public int? FinishedDevice => _finishedDevice;
    public int? FinishedStation => _finishedStation;
    public DateTimeOffset? FinishedTime => _finishedTime;

    /// <summary>
    /// Each read returns a new array copy of the batches.
    /// </summary>
    public IReadOnlyList<IFulfillmentBatch> FulfillmentBatches => [.. _fulfillmentBatches.Values];

    public Guid Id => _id;
    public bool IsCanceled => _canceledTime.HasValue;

    /// <summary>
    /// True when no item needs anything beyond expo, which includes an order with no items.
    /// </summary>
    public bool IsExpoOnly => !Items.Any(i => !i.IsExpoOnly);
    public bool IsFinished => _status == Status.Finished;

    public bool IsRecalled => _recalledTime.HasValue;
    public bool IsReleased => _releasedTime.HasValue;
    public bool IsStarted => _startedTime.HasValue;
    public IReadOnlyList<IExpoItem> Items => _items;
    public IReadOnlyList<IExpoItemInternal> ItemsInternal => _items;
    public string Name => _order.Name;
    public IOrder Order => _order;
    public IOrderInternal OrderInternal => _order;
    public int OriginalStation => _originalStation;
    public PrintTrigger PrintTrigger => _printTrigger;
    public DateTimeOffset? RecalledTime => _recalledTime;
    public DateTimeOffset? ReleasedTime => _releasedTime;
    public DateTimeOffset? StartedTime => _startedTime;
    public int Station => _station;

    public Status Status => _status;

    public int PrintCount => _printCount;

    #endregion

    #region Internal and Private Methods

    public void AddFulfillmentBatch(IFulfillmentBatch fulfillmentBatch)
    {
        // Dictionary.Add throws if a batch with the same id has already been added.
        _fulfillmentBatches.Add(fulfillmentBatch.Id,
                                fulfillmentBatch);

        RaiseChanged(ExpoOrderChangeType.FulfillmentBatch);
    }

    public void AddItem(IExpoItemInternal item)
    {
        _items.Add(item);
        // No method in this class removes items, so these subscriptions last as long as the order
        // holds the item.
        item.StatusChanged += Item_StatusChanged;
        item.Changed += Item_Changed;
    }

    /// <summary>
    /// Cancelling records the time and device but does not change Status.
    /// </summary>
    public void Cancel(DateTimeOffset time,
                       int? device)
    {
        _canceledTime = time;
        _canceledDevice = device;

        RaiseChanged(ExpoOrderChangeType.Cancel);
    }

    public void CapturePrint(DateTimeOffset time)
    {
        // The local count is increased and the print is also recorded on the underlying order.
        _printCount++;

        _order.CapturePrint(time);

        RaiseChanged(ExpoOrderChangeType.Printed);
    }

    public void Finish(DateTimeOffset time,
                       int device)
    {
        _finishedDevice = device;
        // The current station is copied here because SetStation can move the order afterward.
        _finishedStation = _station;
        _finishedTime = time;

        SetStatus(Status.Finished);
    }

    public IFulfillmentBatch? GetFulfillmentBatch(Guid id)
    {
        _fulfillmentBatches.TryGetValue(id,
                                        out var fulfillmentBatch);

        return fulfillmentBatch;
    }

    public IReadOnlyList<Guid> GetFulfillmentBatchEligibleItems()
    {
        var items = new List<Guid>();

        // An item is eligible when it has no batch yet and its order item's review is approved.
        items.AddRange(_items.Where(i => !i.FulfillmentBatch.HasValue &&
                                         i.OrderItem.OrderItemReview.Status == OrderItemReviewStatus.Approved)
                             .Select(i => i.Id));

        return new ReadOnlyCollection<Guid>(items);
    }

    public IExpoItem? GetItem(Guid id)
    {
        return GetItemInternal(id);
    }

    public IExpoItemInternal? GetItemInternal(Guid id)
    {
        // A linear search that returns null when no item has this id.
        return _items.FirstOrDefault(i => i.Id == id);
    }

    public void RaiseFulfillmentBatchChanged()
    {
        RaiseChanged(ExpoOrderChangeType.FulfillmentBatch);
    }

    public void RemoveFulfillmentBatch(Guid id)
    {
        // Unlike AddFulfillmentBatch, this raises no event; RaiseFulfillmentBatchChanged can
        // report the change separately.
        _fulfillmentBatches.Remove(id);
    }

    /// <summary>
    /// Finish data is cleared and the status is set to InProgress whatever it was before; the start
    /// time is kept.
    /// </summary>
    public void Recall(DateTimeOffset time)
    {
        _finishedDevice = null;
        _finishedStation = null;
        _finishedTime = null;
        _recalledTime = time;

        SetStatus(Status.InProgress);
    }

    public void Release(DateTimeOffset time)
    {
        _releasedTime = time;

        RaiseChanged(ExpoOrderChangeType.Released);
    }

    public void SetStation(int station)
    {
        // Changing the station raises no event.
        _station = station;
    }

    public void Start(DateTimeOffset time)
    {
        _startedTime = time;

        // Status moves to in progress only from Pending, so a later start call never downgrades a
        // finished order.
        if (Status == Status.Pending)
        {
            SetStatus(Status.InProgress);
        }
    }

    private void Item_Changed(IExpoItem expoItem,
                              ExpoItemChangeType changeType)
    {
        // Only batch and make-status changes are forwarded. An item's status change already
        // reaches the order through Item_StatusChanged; for example, finishing an item raises
        // ItemStatus here synchronously, and its StatusChanged kind is ignored in this method.
        if (changeType == ExpoItemChangeType.FulfillmentBatchChanged)
        {
            RaiseChanged(ExpoOrderChangeType.FulfillmentBatch);
        }
        else if (changeType == ExpoItemChangeType.MakeStatusChanged)
        {
            RaiseChanged(ExpoOrderChangeType.ItemMakeStatus);
        }
    }

    private void Item_StatusChanged(Status newStatus)
    {
        RaiseChanged(ExpoOrderChangeType.ItemStatus);
    }

    /// <summary>
    /// Public, so other code can raise an order change of any kind.
    /// </summary>
    public void RaiseChanged(ExpoOrderChangeType type)
    {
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
        // Subscribers are called synchronously with the new status before the queued Changed event
        // for it.
        StatusChanged?.Invoke(this,
                              _status);

        RaiseChanged(ExpoOrderChangeType.Status);
    }

    private void SetStatus(Status newStatus)
    {
        _status = newStatus;

        RaiseStatusChanged();
    }

    #endregion
}
