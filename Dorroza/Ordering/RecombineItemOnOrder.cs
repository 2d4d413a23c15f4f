namespace Dorroza.Ordering;

/// <summary>
/// A request to put the pieces of a split item together again. Declared from its callers: the properties they use.
/// </summary>
public class RecombineItemOnOrder
{
    public Guid? ApprovedByEmployeeId { get; set; }
    public List<RecombineItemDetail> Details { get; set; } = new List<RecombineItemDetail>();
    public Guid EmployeeId { get; set; }
}
