/*
 * Reopens one order, with optional bank and table ids and a flag for making it a tab.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(ReopenOrderCommandValidator))]
public class ReopenOrderCommand : OrderCommand
{
    public Guid? BankId { get; set; }
    public Guid EmployeeId { get; set; }
    public bool MakeTab { get; set; }
    public Guid? TableId { get; set; }
}
