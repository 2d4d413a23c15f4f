/*
 * Wraps an order item as a modifier of a station item or of another modifier, forming a tree
 * through its own modifier list; name and quantity come from the order item.
 */
namespace Dorroza.State;

internal class StationItemModifier : IStationItemModifierInternal
{
    private readonly List<IStationItemModifierInternal> _modifiers = new();
    private readonly IOrderItemInternal _orderItem;

    internal StationItemModifier(IOrderItemInternal orderItem)
    {
        _orderItem = orderItem;
    }

    /// <summary>
    /// A modifier counts as separately routed when its order item has a workflow number.
    /// </summary>
    public bool IsSeparatelyRouted => _orderItem.WorkflowNumber is not null;
    
    public IReadOnlyList<IStationItemModifierInternal> Modifiers => _modifiers;

    IReadOnlyList<IStationItemModifier> IStationItemModifier.Modifiers => _modifiers;

    public string Name => _orderItem.Name;

    public IOrderItemInternal OrderItemInternal => _orderItem;

    IOrderItem IStationItemModifier.OrderItem => _orderItem;

    public int Quantity => _orderItem.Quantity;

    public void AddModifier(IStationItemModifierInternal modifier) => _modifiers.Add(modifier);

    public void InsertModifier(int index, IStationItemModifierInternal modifier) => _modifiers.Insert(index, modifier);
}
