namespace Dorroza.Ordering;

/// <summary>
/// A request to open a cash drawer with no sale. Declared from its callers: the properties they use.
/// </summary>
public class NoSale
{
    public Guid CashDrawerId { get; set; }
}
