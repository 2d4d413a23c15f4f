/*
 * Tracks one order's progress at a fulfillment station: its items, whether it is being made, made,
 * fulfilled or canceled, and its current station versus the one it started at. The name and order
 * details come from the wrapped order. Making, Made, Fulfill and Recall update state and then
 * raise StatusChanged with this instance. Cancel, AddItem and SetStation change state without
 * raising it.
 */
namespace Dorroza.State;

internal class FulfillmentOrder : IFulfillmentOrderInternal
{
    /// <summary>
    /// Fulfilled status is derived from whether this holds a time, so null means not fulfilled.
    /// </summary>
    private DateTimeOffset? _fulfilledTime;
    private readonly Guid _id;
    private bool _isCanceled;
    private bool _isMade;
    private bool _isMaking;
    private readonly List<IFulfillmentItemInternal> _items;
    private readonly IOrderInternal _order;
    /// <summary>
    /// Fixed at construction; SetStation moves only the current station, so both stay available.
    /// </summary>
    private readonly int _originalStation;
    private int _station;

    /// <summary>
    /// Initializes a new instance of the <see cref="FulfillmentOrder"/> class.
    /// </summary>
    /// <param name="id">The id of the order.</param>
    /// <param name="station">The station.</param>
    /// <param name="originalStation">The original station.</param>
    /// <param name="order">The order.</param>
    public FulfillmentOrder(Guid id, int station, int originalStation, IOrderInternal order)
    {
        _id = id;
        _items = [];
        _order = order;
        _originalStation = originalStation;
        _station = station;
    }

    /// <inheritdoc />
    public event Action<IFulfillmentOrder>? StatusChanged;

    /// <inheritdoc />
    public Guid Id => _id;

    /// <inheritdoc />
    public bool IsCanceled => _isCanceled;

    /// <inheritdoc />
    public bool IsFulfilled => _fulfilledTime.HasValue;

    /// <inheritdoc />
    public bool IsMade => _isMade;

    /// <inheritdoc />
    public bool IsMaking => _isMaking;

    /// <inheritdoc />
    public IReadOnlyList<IFulfillmentItem> Items => _items;

    /// <inheritdoc />
    public IReadOnlyList<IFulfillmentItemInternal> ItemsInternal => _items;

    /// <inheritdoc />
    public string? Name => _order.Name;

    /// <inheritdoc />
    public IOrder Order => _order;

    /// <inheritdoc />
    public IOrderInternal OrderInternal => _order;

    /// <inheritdoc />
    public int OriginalStation => _originalStation;

    /// <inheritdoc />
    public int Station => _station;

    /// <inheritdoc />
    public void AddItem(IFulfillmentItemInternal item)
    {
        _items.Add(item);
    }

    /// <inheritdoc />
    public void Cancel()
    {
        _isCanceled = true;
    }

    /// <inheritdoc />
    public void Fulfill(DateTimeOffset time)
    {
        _fulfilledTime = time;
        
        RaiseStatusChanged();
    }

    /// <inheritdoc />
    public void Made()
    {
        // Making and Made keep the two flags exclusive by setting one and clearing the other.
        _isMaking = false;
        _isMade = true;
        
        RaiseStatusChanged();
    }

    /// <inheritdoc />
    public void Making()
    {
        _isMaking = true;
        _isMade = false;
        
        RaiseStatusChanged();
    }

    /// <inheritdoc />
    public void Recall()
    {
        // Clearing the time makes IsFulfilled false again; the made and making flags keep their
        // values.
        _fulfilledTime = null;
        
        RaiseStatusChanged();
    }

    /// <inheritdoc />
    public void SetStation(int station)
    {
        _station = station;
    }

    private void RaiseStatusChanged()
    {
        // With no subscribers this does nothing; handlers run synchronously before the calling
        // method returns.
        StatusChanged?.Invoke(this);
    }
}
