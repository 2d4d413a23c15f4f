namespace Dorroza.Ordering;

/// <summary>
/// A request to change an order item's course. Declared from its callers: the properties they use.
/// </summary>
public class UpdateCourseOnItem
{
    public Guid? CourseId { get; set; }
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
}
