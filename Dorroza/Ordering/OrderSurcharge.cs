namespace Dorroza.Ordering;

/// <summary>
/// A surcharge to add to an order. Declared from its callers: the properties they use.
/// </summary>
public class OrderSurcharge
{
    public decimal Amount { get; set; }
    public Guid EmployeeId { get; set; }
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid? OrderItemId { get; set; }
    public Guid SurchargeId { get; set; }
}
