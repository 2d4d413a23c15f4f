namespace Dorroza.Ordering;

/// <summary>
/// A request to add an order to a party. Declared from its callers: the properties they use.
/// </summary>
public class AddOrderToParty
{
    public Guid AreaId { get; set; }
    public Guid DestinationId { get; set; }
    public Guid EmployeeId { get; set; }
    public Guid OrderId { get; set; }
    public int OrderNumber { get; set; }
    public Guid PartyId { get; set; }
    public DateTimeOffset Time { get; set; }
}
