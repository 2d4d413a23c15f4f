/*
 * Models a surcharge on an order, optionally referencing an order item id, together with the tax
 * lines charged on it. Its identity, amount and the employees who applied or approved it are fixed
 * at construction, and the only later change shown is the deleted flag. Clone deep-copies the tax
 * lines so a copied surcharge never shares them with its source. GetTaxTotalsByType folds the
 * lines into one total per tax id.
 */
using Dorroza.Settings;
using System.Collections.Generic;

namespace Dorroza.Ordering.State
{
    internal class OrderSurcharge : IOrderSurcharge
    {
        private readonly decimal _amount;
        private readonly Guid? _approvedByEmployeeId;
        private readonly Guid _destinationId;
        private readonly Guid _employeeId;
        private readonly Guid _id;
        /// <summary>
        /// The only mutable field; Delete sets it and nothing shown clears it.
        /// </summary>
        private bool _isDeleted;
        private readonly bool _isSystemApplied;
        private readonly SurchargeMethod _method;
        private readonly string _name;
        private readonly Guid? _orderItemId;
        private readonly Guid _surchargeId;
        private readonly List<OrderSurchargeTax> _taxes = new List<OrderSurchargeTax>();
        private readonly decimal _userAmount;

        public decimal Amount
        {
            get { return this._amount; }
        }

        internal Guid? ApprovedByEmployeeId
        {
            get { return this._approvedByEmployeeId; }
        }

        internal Guid DestinationId
        {
            get { return this._destinationId; }
        }

        internal Guid EmployeeId
        {
            get { return this._employeeId; }
        }

        public Guid Id
        {
            get { return this._id; }
        }

        public bool IsDeleted
        {
            get { return this._isDeleted; }
        }

        internal bool IsSystemApplied
        {
            get { return this._isSystemApplied; }
        }

        internal SurchargeMethod Method
        {
            get { return this._method; }
        }

        public string Name
        {
            get { return this._name; }
        }

        internal Guid? OrderItemId
        {
            get { return this._orderItemId; }
        }

        internal Guid SurchargeId => _surchargeId;

        internal IReadOnlyList<OrderSurchargeTax> Taxes => _taxes;

        internal decimal UserAmount
        {
            get { return this._userAmount; }
        }

        /// <summary>
        /// Destination, method and user amount are not set here and keep their default values, and
        /// the tax list starts empty.
        /// </summary>
        internal OrderSurcharge(Guid id, string name, decimal amount, Guid surchargeId, Guid? orderItemId, bool systemApplied, Guid employeeId, Guid? approvedByEmployeeId)
        {
            _amount = amount;
            _approvedByEmployeeId = approvedByEmployeeId;
            _employeeId = employeeId;
            _id = id;
            _isSystemApplied = systemApplied;
            _name = name;
            _orderItemId = orderItemId;
            _surchargeId = surchargeId;
        }

        /// <summary>
        /// Copy constructor used by Clone; it copies every field and puts a clone of each tax line
        /// into a new list of the same size.
        /// </summary>
        private OrderSurcharge(OrderSurcharge source)
        {
            _amount = source._amount;
            _approvedByEmployeeId = source._approvedByEmployeeId;
            _destinationId = source._destinationId;
            _employeeId = source._employeeId;
            _id = source._id;
            _isDeleted = source._isDeleted;
            _isSystemApplied = source._isSystemApplied;
            _method = source._method;
            _name = source._name;
            _orderItemId = source._orderItemId;
            _surchargeId = source._surchargeId;

            _taxes = new List<OrderSurchargeTax>(source._taxes.Count);

            foreach (var tax in source._taxes)
            {
                _taxes.Add(tax.Clone());
            }

            _userAmount = source._userAmount;
        }

        internal OrderSurcharge Clone()
        {
            return new OrderSurcharge(this);
        }

        /// <summary>
        /// Soft delete: the surcharge stays where it is and only reports IsDeleted as true.
        /// </summary>
        internal void Delete()
        {
            this._isDeleted = true;
        }

        /// <summary>
        /// Adds up tax amounts per TaxId. Example: lines (A, 1.00), (B, 0.50) and (A, 0.25) give A
        /// = 1.25 and B = 0.50, and a surcharge with no taxes gives an empty dictionary. Each call
        /// returns a new dictionary that the caller may change.
        /// </summary>
        internal Dictionary<Guid, decimal> GetTaxTotalsByType()
        {
            var totalsByType = new Dictionary<Guid, decimal>();

            foreach (var tax in _taxes)
            {
                if (totalsByType.ContainsKey(tax.TaxId))
                {
                    totalsByType[tax.TaxId] += tax.Amount;
                }
                else
                {
                    totalsByType[tax.TaxId] = tax.Amount;
                }
            }

            return totalsByType;
        }
    }

    /// <summary>
    /// Public base type with no members, from which OrderSurchargeTax derives.
    /// </summary>
    public class IOrderSurchargeTax
    {
        public IOrderSurchargeTax() { }
    }

    /// <summary>
    /// One tax line on a surcharge; its values cannot change once it is built.
    /// </summary>
    internal class OrderSurchargeTax : IOrderSurchargeTax
    {
        private readonly decimal _amount;
        private readonly Guid _id;
        private readonly Guid _taxId;

        internal decimal Amount => _amount;

        internal Guid Id => _id;

        internal Guid TaxId => _taxId;

        /// <summary>
        /// The first argument becomes the line's own Id, and the second is the tax the amount is
        /// counted under.
        /// </summary>
        internal OrderSurchargeTax(Guid orderItemTaxId, Guid taxId, decimal amount)
        {
            _id = orderItemTaxId;
            _taxId = taxId;
            _amount = amount;
        }

        internal OrderSurchargeTax Clone()
        {
            return new OrderSurchargeTax(this._id, this._taxId, this._amount);
        }
    }
}
