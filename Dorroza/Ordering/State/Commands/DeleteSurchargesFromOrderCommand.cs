/*
 * Lists the surcharges to delete from one order; the list has no default and starts null.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(DeleteSurchargesFromOrderCommandValidator))]
public class DeleteSurchargesFromOrderCommand : OrderCommand
{
    public List<Guid> SurchargeIds { get; set; }
}
