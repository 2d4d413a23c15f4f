/*
 * Holds the changing state of one ordered item as it moves through the kitchen workflow. It is
 * created with its course, seat, destination and ordered time, and can then be held with a delay,
 * released, sent, split, recombined or voided, collecting discounts along the way. Each workflow
 * method only sets flags, ids and timestamps and checks nothing about the item's current state, so
 * callers decide which calls are valid and in what order. The discount total feeds
 * GetDiscountableValue, and Clone builds a separate copy whose discounts and void details are
 * cloned rather than shared.
 */
using Dorroza.State;

namespace Dorroza.Ordering.State
{
    internal class OrderItem : ItemWithModifiers, IOrderItem
    {
        private Guid? _compositeComponentId;
        private Guid? _compositeOrderItemId;
        private Guid? _courseId;
        /// <summary>
        /// Minutes to delay a held item; Hold sets it, Release and MakeRefund clear it, and Send
        /// leaves it as it is.
        /// </summary>
        private byte? _delayMinutes;
        private Guid _destinationId;
        /// <summary>
        /// The list object is created once per instance, so each clone gets its own list and later
        /// changes to one copy do not reach the other.
        /// </summary>
        private readonly List<OrderEntryDiscount> _discounts;
        private DateTimeOffset? _holdTime;
        /// <summary>
        /// Held and released are separate flags: Release, or sending a held item, clears held and
        /// sets released, and a later Hold does not clear released again.
        /// </summary>
        private bool _isHeld;
        private bool _isReleased;
        private bool _isSent;
        private bool _isVoided;
        private Guid? _menuItemId;
        private string _message;
        private readonly DateTimeOffset _orderedTime;
        private byte? _seat;
        private DateTimeOffset? _sentTime;
        /// <summary>
        /// A non-null value is what IsSplit reports; Split sets it together with _splitItemId and
        /// Recombine clears both.
        /// </summary>
        private byte? _splitCount;
        private Guid? _splitItemId;
        /// <summary>
        /// Stays null until Void records the reason, bank, employee, approver and time.
        /// </summary>
        private OrderItemVoid _voidDetails;

        public Guid? CompositeComponentId
        {
            get
            {
                return this._compositeComponentId;
            }
        }

        public Guid? CompositeOrderItemId
        {
            get
            {
                return this._compositeOrderItemId;
            }
        }

        public Guid? CourseId
        {
            get { return _courseId; }
        }

        internal byte? DelayMinutes
        {
            get { return _delayMinutes; }
        }

        public Guid DestinationId
        {
            get { return _destinationId; }
        }

        public IReadOnlyList<IOrderEntryDiscount> Discounts
        {
            get { return _discounts; }
        }

        internal DateTimeOffset? HoldTime
        {
            get { return _holdTime; }
        }

        public bool IsHeld
        {
            get { return _isHeld; }
        }

        internal bool IsReleased
        {
            get { return _isReleased; }
        }

        public bool IsSent
        {
            get { return _isSent; }
        }

        public bool IsSplit
        {
            get { return this._splitCount != null; }
        }

        public bool IsVoided
        {
            get { return _isVoided; }
        }

        public Guid? MenuItemId
        {
            get { return _menuItemId; }
        }

        public string Message
        {
            get { return _message; }
        }

        public DateTimeOffset OrderedTime
        {
            get { return _orderedTime; }
        }

        public byte? Seat
        {
            get { return _seat; }
        }

        internal DateTimeOffset? SentTime
        {
            get { return _sentTime; }
        }

        public byte? SplitCount
        {
            get
            {
                return this._splitCount;
            }
        }

        public Guid? SplitItemId
        {
            get
            {
                return this._splitItemId;
            }
        }

        internal OrderItemVoid VoidDetails
        {
            get { return _voidDetails; }
        }

        /// <summary>
        /// Builds an item with no modifiers by passing a new empty list, so the base class always
        /// receives a list.
        /// </summary>
        internal OrderItem(
            Guid id,
            Guid itemId,
            int quantity,
            decimal price,
            string description,
            DateTimeOffset orderedTime,
            Guid? courseId,
            byte? seat,
            Guid destinationId,
            Guid? menuItemId)
            : this(id, itemId, quantity, price, description, orderedTime, courseId, seat, destinationId, menuItemId, new List<OrderItemModifier>())
        {
        }

        /// <summary>
        /// Stores only placement data; the flags start false, and the message, void details, hold
        /// and send times stay unset until the workflow methods run.
        /// </summary>
        internal OrderItem(
            Guid id,
            Guid itemId,
            int quantity,
            decimal price,
            string description,
            DateTimeOffset orderedTime,
            Guid? courseId,
            byte? seat,
            Guid destinationId,
            Guid? menuItemId,
            List<OrderItemModifier> modifiers)
            : base(OrderEntryType.OrderItem, id, itemId, description, quantity, price, modifiers)
        {
            _courseId = courseId;
            _destinationId = destinationId;
            _discounts = new List<OrderEntryDiscount>();
            _menuItemId = menuItemId;
            _orderedTime = orderedTime;
            _seat = seat;
        }

        /// <summary>
        /// Copy constructor behind Clone: the base copies the shared entry data, then each discount
        /// and the void details are cloned so source and copy do not share those objects.
        /// </summary>
        private OrderItem(OrderItem source)
            : base(source)
        {
            _courseId = source._courseId;
            _compositeComponentId = source._compositeComponentId;
            _compositeOrderItemId = source.CompositeOrderItemId;
            _delayMinutes = source._delayMinutes;
            _destinationId = source._destinationId;
            // Sizing the list to the source count up front avoids regrowth while copying.
            _discounts = new List<OrderEntryDiscount>(source._discounts.Count);

            foreach (var discount in source._discounts)
            {
                _discounts.Add(discount.Clone());
            }

            _holdTime = source._holdTime;
            _isHeld = source._isHeld;
            _isReleased = source._isReleased;
            _isSent = source._isSent;
            _isVoided = source._isVoided;
            _menuItemId = source._menuItemId;
            _message = source._message;
            _orderedTime = source._orderedTime;
            _seat = source._seat;
            _sentTime = source._sentTime;
            _splitCount = source._splitCount;
            _splitItemId = source._splitItemId;
            _voidDetails = source._voidDetails?.Clone();
        }

        /// <summary>
        /// An item may be sent only while it is not deleted, not voided and not yet sent; a held
        /// item still counts as sendable, and Send releases it.
        /// </summary>
        public bool CanSend
        {
            get
            {
                if (this.IsDeleted || this.IsVoided || this.IsSent)
                {
                    return false;
                }

                return true;
            }
        }

        internal void AddDiscount(OrderEntryDiscount discount)
        {
            this._discounts.Add(discount);
        }

        IReadOnlyList<IOrderEntryDiscount> IOrderItem.Discounts
        {
            get { return this.Discounts; }
        }

        internal OrderItem Clone()
        {
            return new OrderItem(this);
        }

        /// <summary>
        /// Lets code that works with the base OrderEntry type clone an item without knowing its
        /// concrete type.
        /// </summary>
        internal override OrderEntry CloneEntry()
        {
            return this.Clone();
        }

        /// <summary>
        /// Removes the first matching discount; a discount that is not in the list leaves the item
        /// unchanged.
        /// </summary>
        internal void DeleteDiscount(OrderEntryDiscount discount)
        {
            this._discounts.Remove(discount);
        }

        /// <summary>
        /// Returns null when no discount has the given id.
        /// </summary>
        public IOrderEntryDiscount? GetDiscount(Guid id)
        {
            return this._discounts.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Subtracts the discount total from either the price with modifiers or the bare price,
        /// with no floor at zero. Example: PriceWithModifiers 12.00, Price 10.00 and discounts of
        /// 2.00 and 1.00 give 9.00, or 7.00 when includeModifiers is false.
        /// </summary>
        public decimal GetDiscountableValue(bool includeModifiers = true)
        {
            return (includeModifiers ? this.PriceWithModifiers : this.Price) - this.GetValueOfDiscounts();
        }

        /// <summary>
        /// Adds up the discount amounts; an item with no discounts yields 0.
        /// </summary>
        public decimal GetValueOfDiscounts()
        {
            return this.Discounts.Sum(i => i.Amount);
        }

        /// <summary>
        /// Marks the item held; a null delayMinutes replaces any earlier delay with null.
        /// </summary>
        internal void Hold(DateTimeOffset holdTime, byte? delayMinutes)
        {
            this._isHeld = true;
            this._holdTime = holdTime;
            this._delayMinutes = delayMinutes;
        }

        /// <summary>
        /// After the base refund, a held item loses its held flag and delay, but its hold time is
        /// kept.
        /// </summary>
        internal override void MakeRefund()
        {
            base.MakeRefund();

            if (this._isHeld)
            {
                this._isHeld = false;
                this._delayMinutes = null;
            }
        }

        /// <summary>
        /// Undoes Split by clearing both split values, so IsSplit becomes false.
        /// </summary>
        internal void Recombine()
        {
            this._splitCount = null;
            this._splitItemId = null;
        }

        /// <summary>
        /// Clears every hold value and sets released; calling it on an item that was never held
        /// still marks it released.
        /// </summary>
        internal void Release()
        {
            this._delayMinutes = null;
            this._isHeld = false;
            this._isReleased = true;
            this._holdTime = null;
        }

        /// <summary>
        /// Sending a held item also releases it, but unlike Release it keeps the hold time and
        /// delay. A null destinationId keeps the current destination, so a send moves the item to
        /// another destination only when a value is given.
        /// </summary>
        internal void Send(DateTimeOffset sendTime, Guid? destinationId)
        {
            if (_isHeld)
            {
                _isHeld = false;
                _isReleased = true;
            }
            
            _isSent = true;
            _sentTime = sendTime;

            if (destinationId != null)
            {
                _destinationId = destinationId.Value;
            }
        }

        /// <summary>
        /// Records how many ways the item is split and the split item's id, which makes IsSplit
        /// true.
        /// </summary>
        internal void Split(byte splitCount, Guid splitItemId)
        {
            this._splitCount = splitCount;
            this._splitItemId = splitItemId;
        }

        internal void UpdateCourse(Guid? courseId)
        {
            _courseId = courseId;
        }

        internal void UpdateDestination(Guid destinationId)
        {
            _destinationId = destinationId;
        }

        internal void UpdateMessage(string message)
        {
            _message = message;
        }

        internal void UpdateSeat(byte seat)
        {
            _seat = seat;
        }

        /// <summary>
        /// Sets the voided flag and stores the details, passing them to OrderItemVoid in its own
        /// parameter order: reason, bank, employee, time, approver. The sent flag is not touched,
        /// so an item can be both sent and voided.
        /// </summary>
        internal void Void(Guid voidReasonId, Guid employeeId, Guid? approvedByEmployeeId, DateTimeOffset time, Guid bankId)
        {
            this._isVoided = true;
            this._voidDetails = new OrderItemVoid(voidReasonId, bankId, employeeId, time, approvedByEmployeeId);
        }
    }
}
