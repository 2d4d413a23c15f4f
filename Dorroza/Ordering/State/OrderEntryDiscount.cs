/*
 * Links one order discount to one entry. It holds the amount of that discount assigned to the
 * entry and whether the entry is a required item for the discount rather than a discounted one.
 * OrderGiftCard keeps a list of these and clones them one by one. The copy constructor copies
 * every field, so a clone keeps the same Id and linked Ids.
 */
namespace Dorroza.Ordering.State;

using System;

internal class OrderEntryDiscount : IOrderEntryDiscount
{
    public decimal _amount;
        
    public readonly Guid _discountId;
        
    private readonly Guid _id;
        
    private readonly bool _isDeleted;
        
    public bool _isRequiredItem;
        
    public readonly Guid _orderDiscountId;
        
    public readonly Guid _orderEntryId;

    public decimal Amount => this._amount;

    public Guid DiscountId => this._discountId;
    
    public Guid Id => this._id;
    
    public bool IsDeleted => this._isDeleted;
    
    public bool IsRequiredItem => this._isRequiredItem;

    public Guid OrderDiscountId => this._orderDiscountId;

    public Guid OrderEntryId => this._orderEntryId;

    public OrderEntryDiscount(Guid id, Guid discountId, Guid orderDiscountId, Guid orderEntryId,
                              decimal amount, bool isRequiredItem)
    {
        this._amount = amount;
        this._discountId = discountId;
        this._id = id;
        this._isRequiredItem = isRequiredItem;
        this._orderDiscountId = orderDiscountId;
        this._orderEntryId = orderEntryId;
    }

    // Copy constructor for cloning
    private OrderEntryDiscount(OrderEntryDiscount source)
    {
        this._amount = source._amount;
        this._discountId = source._discountId;
        this._id = source._id;
        this._isDeleted = source._isDeleted;
        this._isRequiredItem = source._isRequiredItem;
        this._orderDiscountId = source._orderDiscountId;
        this._orderEntryId = source._orderEntryId;
    }

    /// <summary>
    /// Used when the owning entry is cloned, so the new entry gets its own discount objects.
    /// </summary>
    internal OrderEntryDiscount Clone()
    {
        return new(this);
    }
}
