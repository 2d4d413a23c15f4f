namespace Dorroza.Ordering;

/// <summary>
/// A request to open a table for a party. Declared from its callers: the properties they use.
/// </summary>
public class OpenTable
{
    public Guid AreaId { get; set; }
    public Guid DestinationId { get; set; }
    public int DeviceId { get; set; }
    public Guid EmployeeId { get; set; }
    public Guid PartyId { get; set; }
    public int PartySize { get; set; }
    public Guid TableId { get; set; }
    public DateTimeOffset Time { get; set; }
}
