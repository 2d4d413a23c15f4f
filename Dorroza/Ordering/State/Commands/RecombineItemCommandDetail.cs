/*
 * Immutable pair that names an order item and the order holding it. It is used as a detail of
 * RecombineItemOnOrderCommand.
 */
namespace Dorroza.Ordering.State.Commands;

public class RecombineItemCommandDetail
{
    private readonly Guid _orderId;
    private readonly Guid _orderItemId;

    public Guid OrderId => _orderId;

    public Guid OrderItemId => _orderItemId;

    public RecombineItemCommandDetail(Guid orderId, Guid orderItemId)
    {
        _orderId = orderId;
        _orderItemId = orderItemId;
    }
}
