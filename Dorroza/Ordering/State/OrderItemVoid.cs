/*
 * Records a void that cannot change after it is built: the reason, the bank, the employee who
 * voided the item, an optional approving employee and the time. OrderItem.Void creates it, and
 * OrderItem's copy constructor calls Clone so each item copy owns a separate record with the same
 * five values.
 */
namespace Dorroza.Ordering.State
{
    internal class OrderItemVoid : IOrderItemVoid
    {
        private readonly Guid? _approvedByEmployeeId;
        private readonly Guid _bankId;
        private readonly Guid _employeeId;
        private readonly Guid _reasonId;
        private readonly DateTimeOffset _time;

        public Guid? ApprovedByEmployeeId
        {
            get { return this._approvedByEmployeeId; }
        }

        public Guid BankId
        {
            get { return this._bankId; }
        }

        public Guid EmployeeId
        {
            get { return this._employeeId; }
        }

        public Guid ReasonId
        {
            get { return this._reasonId; }
        }

        public DateTimeOffset Time
        {
            get { return this._time; }
        }

        /// <summary>
        /// The parameter order is reason, bank, employee, time, approver, which differs from the
        /// order of OrderItem.Void's own parameters.
        /// </summary>
        internal OrderItemVoid(Guid reasonId, Guid bankId, Guid employeeId, DateTimeOffset time, Guid? approvedByEmployeeId)
        {
            _approvedByEmployeeId = approvedByEmployeeId;
            _bankId = bankId;
            _employeeId = employeeId;
            _reasonId = reasonId;
            _time = time;
        }

        internal OrderItemVoid Clone()
        {
            return new OrderItemVoid(this._reasonId, this._bankId, this._employeeId, this._time, this._approvedByEmployeeId);
        }
    }
}
