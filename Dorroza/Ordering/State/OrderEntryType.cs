namespace Dorroza.Ordering.State;

/// <summary>
/// The kind of an order entry. Declared from its callers: nothing of this program calls it.
/// </summary>
public enum OrderEntryType
{
    GiftCard,
    Modifier,
    OrderItem
}
