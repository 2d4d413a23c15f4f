/*
 * Defines the payment record shared by all tender types, with cash as one concrete kind. Every
 * value is readonly and set at construction. Clone is abstract, so each subclass copies itself
 * through its own copy constructor, which chains to the base copy of all fields. The public
 * constructor leaves Change at 0 and IsRefund false, and the copy constructor carries over
 * whatever the source holds.
 */
namespace Dorroza.Ordering.State
{
    internal class CashPayment : Payment
    {
        internal CashPayment(Guid id, Guid tenderId, decimal amount, decimal tip, DateTimeOffset time, Guid employeeId, Guid bankId)
            : base(id, tenderId, amount, tip, time, employeeId, bankId)
        {
        }

        private CashPayment(CashPayment source)
            : base(source)
        {
        }

        /// <summary>
        /// Returns a CashPayment, so the copy keeps its concrete type.
        /// </summary>
        internal override Payment Clone()
        {
            return new CashPayment(this);
        }
    }

    internal abstract class Payment : IPayment
    {
        private readonly decimal _amount;
        private readonly Guid _bankId;
        private readonly decimal _change;
        private readonly Guid _employeeId;
        private readonly Guid _id;
        private readonly bool _isRefund;
        private readonly Guid _tenderId;
        private readonly DateTimeOffset _time;
        private readonly decimal _tip;

        /// <summary>
        /// Each subclass must return a copy of its own type.
        /// </summary>
        internal abstract Payment Clone();

        public decimal Amount => _amount;
        public Guid BankId => _bankId;
        internal decimal Change => _change;
        public Guid EmployeeId => _employeeId;
        public Guid Id => _id;
        internal bool IsRefund => _isRefund;
        public Guid TenderId => _tenderId;
        public DateTimeOffset Time => _time;
        public decimal Tip => _tip;

        protected Payment(Guid id, Guid tenderId, decimal amount, decimal tip, DateTimeOffset time, Guid employeeId, Guid bankId)
        {
            _amount = amount;
            _bankId = bankId;
            _employeeId = employeeId;
            _id = id;
            _tenderId = tenderId;
            _time = time;
            _tip = tip;
        }

        protected Payment(Payment source)
        {
            _amount = source._amount;
            _bankId = source._bankId;
            _change = source._change;
            _employeeId = source._employeeId;
            _id = source._id;
            _isRefund = source._isRefund;
            _tenderId = source._tenderId;
            _time = source._time;
            _tip = source._tip;
        }
    }
}
