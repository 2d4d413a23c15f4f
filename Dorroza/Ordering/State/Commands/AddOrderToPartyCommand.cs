/*
 * Carries the data for attaching an order to a party. PartyId comes from PartyCommand, and a
 * validator type is attached by attribute.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(AddOrderToPartyCommandValidator))]
public class AddOrderToPartyCommand : PartyCommand
{
    public Guid AreaId { get; set; }
    public Guid DestinationId { get; set; }
    public Guid EmployeeId { get; set; }
    public Guid OrderId { get; set; }
    public int OrderNumber { get; set; }
    public DateTimeOffset Time { get; set; }
}
