using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Carries one item entry for an order: the entry id, item, price, quantity and time, with optional
/// course, description, menu item and seat.
/// </summary>
[Validator(typeof(OrderItemCommandValidator))]
public class OrderItemCommand : OrderCommand
{
    public Guid? CourseId { get; set; }
    public string? Description { get; set; }
    public Guid EntryId { get; set; }
    public Guid ItemId { get; set; }
    public Guid? MenuItemId { get; set; }
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public byte? Seat { get; set; }
    public DateTimeOffset Time { get; set; }
}
