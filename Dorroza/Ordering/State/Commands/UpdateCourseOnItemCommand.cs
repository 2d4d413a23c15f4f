namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Sets the course of an ordered item. Declared from its handler: nothing of this program calls it.
/// </summary>
public class UpdateCourseOnItemCommand : OrderCommand
{
    public Guid? CourseId { get; set; }
    public Guid OrderItemId { get; set; }
}
