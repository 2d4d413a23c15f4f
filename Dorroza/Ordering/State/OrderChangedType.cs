namespace Dorroza.Ordering.State;

/// <summary>
/// What changed on an order. Declared from its callers: nothing of this program calls it.
/// </summary>
public enum OrderChangedType
{
    DestinationUpdated,
    DiscountAdded,
    ItemOrdered,
    ItemRecombined,
    ItemSplit,
    ItemUpdated,
    ItemsRemoved,
    ItemsVoided,
    ModifierOrdered,
    ModifiersRemoved,
    ModifiersUpdated,
    OrderClosed,
    OrderSent,
    OrderSetToRefund,
    OrderTaxExemptUpdated,
    PaymentAdded,
    PaymentsRemoved,
    SurchargeAdded,
    SurchargesRemoved,
    Add,
    Close,
    Completed,
    SeatNumChanged,
    SeatUpdated,
    Update
}
