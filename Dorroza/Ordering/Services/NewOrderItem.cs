namespace Dorroza.Ordering.Services;

/// <summary>
/// A request to order an item. Declared from its callers: the properties they use.
/// </summary>
public class NewOrderItem
{
    public Guid? CourseId { get; set; }
    public string Description { get; set; }
    public Guid EntryId { get; set; }
    public Guid ItemId { get; set; }
    public Guid OrderId { get; set; }
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public byte? Seat { get; set; }
    public DateTimeOffset Time { get; set; }
}
