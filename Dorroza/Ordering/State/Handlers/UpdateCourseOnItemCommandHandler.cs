/*
 * Moves one item of an order to another course. The item is found with GetValidOrderItem, its
 * course is updated, and the order then reports an ItemUpdated change.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class UpdateCourseOnItemCommandHandler : OrderCommandHandler<UpdateCourseOnItemCommand>
{
    public UpdateCourseOnItemCommandHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override void HandleCommand(UpdateCourseOnItemCommand command, Order order)
    {
        GetValidOrderItem(command.OrderItemId, order).UpdateCourse(command.CourseId);
        order.ReportChange(OrderChangedType.ItemUpdated);
    }
}
