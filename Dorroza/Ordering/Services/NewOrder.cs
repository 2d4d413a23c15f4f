namespace Dorroza.Ordering.Services;

/// <summary>
/// A request to create an order. Declared from its callers: the properties they use.
/// </summary>
public class NewOrder
{
    public Guid AreaId { get; set; }
    public Guid DestinationId { get; set; }
    public Guid DeviceId { get; set; }
    public Guid EmployeeId { get; set; }
    public bool IsTab { get; set; }
    public string Name { get; set; }
    public Guid OrderId { get; set; }
    public int Ordinal { get; set; }
    public Guid QueueId { get; set; }
    public DateTimeOffset Time { get; set; }
}
