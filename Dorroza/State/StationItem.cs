/*
 * Base for an order item's presence at one station: it keeps its own id, step number, current and
 * original station, and an ordered list of modifiers, and reads name, quantity and order id from
 * the order item on each access.
 */
namespace Dorroza.State;

internal abstract class StationItem : IStationItem
{
    private readonly Guid _id;
    private readonly List<IStationItemModifierInternal> _modifiers;
    private readonly IOrderItemInternal _orderItem;
    private readonly int _originalStation;
    /// <summary>
    /// Only the current station can change, through SetStation; the original station stays as
    /// constructed.
    /// </summary>
    private int _station;
    private readonly int _step;

    protected StationItem(Guid id, int station, int originalStation, IOrderItemInternal orderItem, int step)
    {
        _id = id;
        _modifiers = new List<IStationItemModifierInternal>();
        _orderItem = orderItem;
        _originalStation = originalStation;
        _station = station;
        _step = step;
    }

    public Guid Id => _id;

    public IReadOnlyList<IStationItemModifierInternal> Modifiers => _modifiers;

    public string Name => _orderItem.Name;

    public Guid Order => _orderItem.OrderInternal.Id;

    public IOrderItem OrderItem => _orderItem;

    public IOrderItemInternal OrderItemInternal => _orderItem;
    
    public int OriginalStation => _originalStation;

    public int Quantity => _orderItem.Quantity;
    
    public int Station => _station;

    public int Step => _step;
    
    public void AddModifier(IStationItemModifierInternal modifier) => _modifiers.Add(modifier);

    /// <summary>
    /// List.Insert throws if the index is past the end of the list.
    /// </summary>
    public void InsertModifier(int index, IStationItemModifierInternal modifier) => _modifiers.Insert(index, modifier);

    public void SetStation(int station) => _station = station;
}
