namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Voids sent items of an order and deletes unsent ones. Declared from its handler: nothing of this program calls it.
/// </summary>
public class VoidItemsFromOrderCommand : OrderCommand
{
    public Guid? ApprovedByEmployeeId { get; set; }
    public Guid BankId { get; set; }
    public Guid EmployeeId { get; set; }
    public List<Guid> OrderItemIds { get; set; }
    public DateTimeOffset Time { get; set; }
    public Guid VoidReasonId { get; set; }
}
