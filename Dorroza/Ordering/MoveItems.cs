namespace Dorroza.Ordering;

/// <summary>
/// A request to move items between orders. Declared from its callers: the properties they use.
/// </summary>
public class MoveItems
{
    public Guid AreaId { get; set; }
    public List<MoveItemDetail> Details { get; set; } = new List<MoveItemDetail>();
    public Guid EmployeeId { get; set; }
    public DateTimeOffset Time { get; set; }
}
