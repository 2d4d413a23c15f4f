/*
 * Records a discount applied to an order: which discount it is, who applied or approved it, its
 * amount and code, and two lists of order item Ids, one for the items it covers and one for the
 * items it requires. Order holds these in its discount list and deep-copies them through Clone, so
 * a cloned order's discounts can gain Ids without touching the source. Apart from the two Id
 * lists, nothing here changes after construction.
 */
namespace Dorroza.Ordering.State;

using System;
using System.Collections.Generic;

internal class OrderDiscount : IOrderDiscount
{
    private decimal _amount;

    private readonly Guid? _approverEmployeeId;

    private readonly string _code;

    private readonly DateTimeOffset _createdTime;

    private readonly Guid _discountId;

    private readonly Guid _employeeId;

    private readonly Guid _id;

    private readonly bool _isDeleted;

    private readonly bool _isSystemApplied;

    private readonly string _name;

    private readonly List<Guid> _orderItemIds;

    private readonly List<Guid> _requiredOrderItemIds;

    /// <summary>
    /// The backing field is a non-nullable decimal, so the nullable Amount always has a value.
    /// </summary>
    public decimal? Amount => this._amount;

    public Guid? ApproverEmployeeId => this._approverEmployeeId;

    public string Code => this._code;

    public DateTimeOffset CreatedTime => this._createdTime;

    public Guid DiscountId => this._discountId;

    public Guid EmployeeId => this._employeeId;

    public Guid Id => this._id;

    public bool IsDeleted => this._isDeleted;

    public bool IsSystemApplied => this._isSystemApplied;

    public string Name => this._name;

    public List<Guid> OrderItemIds => this._orderItemIds;

    public List<Guid> RequiredOrderItemIds => this._requiredOrderItemIds;

    IReadOnlyList<Guid> IOrderDiscount.OrderItemIds => this._orderItemIds;

    IReadOnlyList<Guid> IOrderDiscount.RequiredOrderItemIds => this._requiredOrderItemIds;

    /// <summary>
    /// Both Id lists start empty and are filled afterwards through AddOrderItemId and
    /// AddRequiredOrderItemId.
    /// </summary>
    public OrderDiscount(Guid id, Guid discountId, decimal amount, Guid employeeId,
                         DateTimeOffset createdTime, string name, Guid? approverEmployeeId,
                         string code, bool isSystemApplied = false)
    {
        this._amount = amount;
        this._approverEmployeeId = approverEmployeeId;
        this._code = code;
        this._createdTime = createdTime;
        this._discountId = discountId;
        this._employeeId = employeeId;
        this._id = id;
        this._isSystemApplied = isSystemApplied;
        this._name = name;
        this._orderItemIds = new();
        this._requiredOrderItemIds = new();
    }

    // Copy constructor for cloning
    private OrderDiscount(OrderDiscount source)
    {
        this._amount = source._amount;
        this._approverEmployeeId = source._approverEmployeeId;
        this._code = source._code;
        this._createdTime = source._createdTime;
        this._discountId = source._discountId;
        this._employeeId = source._employeeId;
        this._id = source._id;
        this._isDeleted = source._isDeleted;
        this._isSystemApplied = source._isSystemApplied;
        this._name = source._name;
        // New lists are created and filled, so the clone and the source never share a list; the
        // Guids themselves are values.
        this._orderItemIds = new(source._orderItemIds.Count);
        this._orderItemIds.AddRange(source._orderItemIds);
        this._requiredOrderItemIds = new(source._requiredOrderItemIds.Count);
        this._requiredOrderItemIds.AddRange(source._requiredOrderItemIds);
    }

    public void AddOrderItemId(Guid id)
    {
        // There is no duplicate check, so adding the same Id twice stores it twice.
        this._orderItemIds.Add(id);
    }
    
    public void AddRequiredOrderItemId(Guid id)
    {
        this._requiredOrderItemIds.Add(id);
    }
    public OrderDiscount Clone()
    {
        return new(this);
    }

}
