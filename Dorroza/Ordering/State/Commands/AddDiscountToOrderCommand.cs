/*
 * Carries the data for applying one discount to an order. OrderId and CalculatedChanges come from
 * OrderCommand, and a validator type is attached by attribute.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(AddDiscountToOrderCommandValidator))]
public class AddDiscountToOrderCommand : OrderCommand
{
    public decimal Amount { get; set; }
    public Guid? ApprovedByEmployeeId { get; set; }
    public string Code { get; set; }
    public DateTimeOffset CreatedTime { get; set; }
    public Guid DiscountId { get; set; }
    public Guid EmployeeId { get; set; }
    public string Name { get; set; } = string.Empty;
    public Guid OrderDiscountId { get; set; }
    /// <summary>
    /// A new instance starts with empty lists rather than null, and the same holds for
    /// RequiredOrderItemIds.
    /// </summary>
    public List<Guid> OrderItemIds { get; set; } = new();
    public List<Guid> RequiredOrderItemIds { get; set; } = new();
}
