/*
 * Represents a gift card sold on an order, as an entry with its own ordered time, optional seat
 * and per-entry discounts. Order stores it alongside items in the same entry list and finds it by
 * Id.
 */
namespace Dorroza.Ordering.State;

using System;
using System.Collections.Generic;
using System.Linq;

internal class OrderGiftCard : OrderEntry, IOrderGiftCard, IDiscountableOrderEntry
{
    private readonly List<OrderEntryDiscount> _discounts;

    private readonly DateTimeOffset _orderedTime;

    private byte? _seat;
    
    public IReadOnlyList<IOrderEntryDiscount> Discounts => this._discounts;

    public DateTimeOffset OrderedTime => this._orderedTime;

    public byte? Seat => this._seat;

    internal OrderGiftCard(Guid id, Guid itemId, int quantity, decimal price,
                           string description, DateTimeOffset orderedTime, byte? seat)
        : base(OrderEntryType.GiftCard, id, itemId, description, quantity, price,
               new List<OrderItemModifier>())
    {
        this._discounts = new();
        this._orderedTime = orderedTime;
        this._seat = seat;
    }
    // Copy constructor for cloning
    private OrderGiftCard(OrderGiftCard source)
        : base(source)
    {
        // Each entry discount is cloned, so discounts added to or deleted from the copy leave the
        // source unchanged.
        this._discounts = new(source._discounts.Count);
        foreach (OrderEntryDiscount discount in source._discounts)
            this._discounts.Add(discount.Clone());
        this._orderedTime = source._orderedTime;
        this._seat = source._seat;
    }
    internal void AddDiscount(OrderEntryDiscount discount)
    {
        this._discounts.Add(discount);
    }
    internal override OrderEntry CloneEntry()
    {
        // Returns the concrete type, so a cloned order still finds gift cards through its
        // GiftCards filter.
        return new OrderGiftCard(this);
    }
    internal void DeleteDiscount(OrderEntryDiscount discount)
    {
        // Removes the first match by reference, because OrderEntryDiscount does not override
        // Equals; a different object with the same Id is not removed.
        this._discounts.Remove(discount);
    }
    public IOrderEntryDiscount? GetDiscount(Guid id)
    {
        return this._discounts.FirstOrDefault(x => x.Id == id);
    }
}
