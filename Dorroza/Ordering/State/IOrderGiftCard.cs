namespace Dorroza.Ordering.State;

/// <summary>
/// A gift card sold on an order. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IOrderGiftCard : IOrderEntry
{
}
