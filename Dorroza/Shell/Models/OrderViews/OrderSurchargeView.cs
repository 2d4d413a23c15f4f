namespace Dorroza.Shell.Models.OrderViews;

/// <summary>
/// A surcharge on an order as the order panel shows it. Declared from its callers: the properties
/// they use.
/// </summary>
public class OrderSurchargeView
{
    public decimal Amount { get; set; }
    public Guid Id { get; set; }
    public string Name { get; set; }
    public bool Selected { get; set; }
}
