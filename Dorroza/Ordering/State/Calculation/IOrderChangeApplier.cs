namespace Dorroza.Ordering.State.Calculation;

/// <summary>
/// Applies calculated changes to an order. Declared from its callers: nothing of this program calls it.
/// </summary>
internal interface IOrderChangeApplier
{
    void ApplyChanges(OrderCalculatedChanges changes, Order order);
}
