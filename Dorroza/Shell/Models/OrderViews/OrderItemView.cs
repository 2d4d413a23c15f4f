namespace Dorroza.Shell.Models.OrderViews;

/// <summary>
/// An order item as the order panel shows it. Declared from its callers: the properties they use.
/// </summary>
public class OrderItemView
{
    public bool CanChangeQuantity { get; set; }
    public bool CanDelete { get; set; }
    public bool CanHold { get; set; }
    public bool CanModify { get; set; }
    public bool CanRelease { get; set; }
    public bool CanSetCourse { get; set; }
    public bool CanSetMessage { get; set; }
    public bool CanSetSeat { get; set; }
    public bool CanSplit { get; set; }
    public string Course { get; set; }
    public string Description { get; set; }
    public bool Held { get; set; }
    public Guid Id { get; set; }
    public bool IsSent { get; set; }
    public bool IsSplit { get; set; }
    public Guid ItemId { get; set; }
    public string Message { get; set; }
    public string ModifierList { get; set; }
    public List<OrderItemModifierView> Modifiers { get; set; } = new List<OrderItemModifierView>();
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public byte? Seat { get; set; }
    public bool Selected { get; set; }
    public byte? SplitCount { get; set; }
    public Guid? SplitItemId { get; set; }
    public bool Voided { get; set; }
}
