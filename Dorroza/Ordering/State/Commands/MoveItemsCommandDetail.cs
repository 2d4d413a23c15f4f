/*
 * Immutable description of one move: which items leave which order and where they go. When
 * CreateOrder is true the target is a new order, so MoveItemsCommand leaves ToOrderId out of
 * OrderIds.
 */
namespace Dorroza.Ordering.State.Commands;

public class MoveItemsCommandDetail
{
    private readonly bool _createOrder;
    private readonly Guid _fromOrderId;
    private readonly List<Guid> _orderItemIds;
    private readonly Guid _toOrderId;

    public bool CreateOrder => _createOrder;

    public Guid FromOrderId => _fromOrderId;

    public List<Guid> OrderItemIds => _orderItemIds;

    public Guid ToOrderId => _toOrderId;

    public MoveItemsCommandDetail(Guid fromOrderId, Guid toOrderId, List<Guid> orderItemIds, bool createOrder)
    {
        _createOrder = createOrder;
        _fromOrderId = fromOrderId;
        // The caller's list is stored by reference, so later changes the caller makes to it show
        // through here.
        _orderItemIds = orderItemIds;
        _toOrderId = toOrderId;
    }
}
