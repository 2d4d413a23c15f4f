namespace Dorroza.Ordering.State.Calculation;

/// <summary>
/// The changes that a calculation made to an order; its first property holds the order's id.
/// Declared from its callers: nothing of this program calls it.
/// </summary>
public class OrderCalculatedChanges
{
    public List<IOrderCalculatedProperty> Properties { get; set; }
}
