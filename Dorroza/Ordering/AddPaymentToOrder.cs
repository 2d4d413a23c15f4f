namespace Dorroza.Ordering;

/// <summary>
/// A request to add a payment to an order. Declared from its callers: the properties they use.
/// </summary>
public class AddPaymentToOrder
{
    public decimal Amount { get; set; }
    public Guid BankId { get; set; }
    public int DeviceId { get; set; }
    public Guid EmployeeId { get; set; }
    public Guid OrderId { get; set; }
    public Guid PaymentId { get; set; }
    public Guid TenderId { get; set; }
    public DateTimeOffset Time { get; set; }
    public decimal Tip { get; set; }
}
