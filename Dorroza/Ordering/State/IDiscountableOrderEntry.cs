namespace Dorroza.Ordering.State;

/// <summary>
/// An order entry that discounts apply to. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IDiscountableOrderEntry
{
}
