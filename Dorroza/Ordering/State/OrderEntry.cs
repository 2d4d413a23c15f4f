/*
 * Base state shared by every kind of order entry: identity, the catalogued item Id, description,
 * unit price, quantity, and the refund and deleted flags. Subclasses supply CloneEntry, which
 * Order's copy constructor uses to deep-copy its entries while keeping each concrete type. The
 * protected copy constructor here copies only these scalar fields.
 */
namespace Dorroza.Ordering.State;

using System;
using System.Collections.Generic;

internal abstract class OrderEntry : IOrderEntry
{
    private readonly string _description;

    private readonly Guid _id;

    private readonly Guid _itemId;

    private bool _isDeleted;

    private bool _isRefund;

    private decimal _price;

    private int _quantity;

    private readonly OrderEntryType _type;

    public string Description => this._description;

    public Guid Id => this._id;

    public Guid ItemId => this._itemId;

    public bool IsDeleted => this._isDeleted;

    internal bool IsRefund => this._isRefund;

    /// <summary>
    /// Price is the line total, not the unit price: quantity 3 at a stored price of 2.50 gives
    /// 7.50. UpdatePrice sets the unit value.
    /// </summary>
    public decimal Price => this._quantity * this._price;

    public int Quantity => this._quantity;

    public OrderEntryType Type => this._type;

    /// <summary>
    /// Leaves Id and ItemId at their default values, with price and quantity at zero.
    /// </summary>
    protected OrderEntry(OrderEntryType type)
    {
        this._description = string.Empty;
        this._type = type;
    }

    protected OrderEntry(OrderEntryType type, Guid id, Guid itemId, string description, int quantity, decimal price)
    {
        this._description = description;
        this._id = id;
        this._itemId = itemId;
        this._price = price;
        this._quantity = quantity;
        this._type = type;
    }

    protected OrderEntry(OrderEntryType type, Guid id, Guid itemId, string description, int quantity,
                         decimal price, List<OrderItemModifier> modifiers)
    {
        this._description = description;
        this._id = id;
        this._itemId = itemId;
        this._price = price;
        this._quantity = quantity;
        this._type = type;
    }

    // Copy constructor for cloning
    protected OrderEntry(OrderEntry source)
    {
        this._description = source._description;
        this._id = source._id;
        this._isDeleted = source._isDeleted;
        this._isRefund = source._isRefund;
        this._itemId = source._itemId;
        this._price = source._price;
        this._quantity = source._quantity;
        this._type = source._type;
    }

    internal abstract OrderEntry CloneEntry();
    internal void DecrementQuantity(int quantityToRemove)
    {
        // No lower bound is applied, so removing more than the current quantity leaves it
        // negative, and Price becomes negative with it.
        this._quantity -= quantityToRemove;
    }
    internal void Delete()
    {
        this._isDeleted = true;
    }
    public decimal GetTaxablePrice()
    {
        return (this.Price) - (this.GetValueOfDiscounts());
    }
    
    private decimal GetValueOfDiscounts()
    {
        decimal discount = 0m;

        return discount;
    }
    internal void IncrementQuantity(int quantityToAdd)
    {
        this._quantity += quantityToAdd;
    }

    /// <summary>
    /// This is virtual so subclasses can extend refunding; Order.MakeRefund calls it on each item.
    /// </summary>
    internal virtual void MakeRefund()
    {
        this._isRefund = true;
    }

    internal void UpdatePrice(decimal price)
    {
        this._price = price;
    }
    internal void UpdateQuantity(int quantity)
    {
        this._quantity = quantity;
    }
}
