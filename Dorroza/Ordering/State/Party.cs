/*
 * Tracks a party of guests and the orders opened for it. A party is either created on a queue as a
 * tab, or seated at tables with a size. Orders are added through AddOrder, and the party then acts
 * on them: Send sends each order that can send, UpdateName passes the name to a sole order, and
 * CloseIfAllOrdersClosed closes the open orders once all are settled and sent. Changes are
 * announced through PartyChanged, which is raised on a thread-pool task so callers do not wait for
 * handlers.
 */
using Dorroza.State;

namespace Dorroza.Ordering.State
{
    internal class Party : IParty
    {
        private DateTimeOffset _closedTime;
        private readonly DateTimeOffset _createdTime;
        private Guid? _fromEmployeeId;
        private readonly Guid _id;
        private bool _isClosed;
        private bool _isTab;
        private string _name;
        private Guid? _ownerEmployeeId;
        private Guid _owningDeviceId;
        /// <summary>
        /// Only the constructor that takes a queue sets this, and only the seating constructor sets
        /// _size; otherwise each stays null.
        /// </summary>
        private readonly Guid? _queueId;
        private readonly int? _size;
        /// <summary>
        /// Created once per party, then cleared and refilled in place by Seat and Reopen rather
        /// than replaced.
        /// </summary>
        private readonly List<Guid> _tableIds;
        private Guid? _toEmployeeId;
        private readonly List<Order> _orders = new List<Order>();

        public DateTimeOffset ClosedTime
        {
            get { return _closedTime; }
        }

        public DateTimeOffset CreatedTime
        {
            get { return _createdTime; }
        }

        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
        }

        internal bool IsTab
        {
            get { return _isTab; }
        }

        public string Name
        {
            get { return _name; }
        }

        internal IReadOnlyList<Order> Orders
        {
            get { return _orders; }
        }

        internal Guid? OwnerEmployeeId
        {
            get { return this._ownerEmployeeId; }
        }

        public Guid OwningDeviceId
        {
            get { return this._owningDeviceId; }
        }

        internal Guid? QueueId
        {
            get { return this._queueId; }
        }

        internal int? Size
        {
            get { return this._size; }
        }

        public IReadOnlyList<Guid> TableIds
        {
            get { return _tableIds; }
        }

        public event EventHandler<PartyChangedEventArgs>? PartyChanged;

        /// <summary>
        /// Creates a party with an empty table list and no size, optionally linked to a queue.
        /// </summary>
        internal Party(Guid id, Guid? queueId, string name, bool isTab, Guid? ownerEmployeeId, Guid deviceId, DateTimeOffset createdTime)
        {
            this._createdTime = createdTime;
            this._id = id;
            this._isTab = isTab;
            this._name = name;
            this._ownerEmployeeId = ownerEmployeeId;
            this._owningDeviceId = deviceId;
            this._queueId = queueId;
            this._tableIds = new List<Guid>();
        }

        /// <summary>
        /// Creates a seated party: IsTab stays false, and the table ids are copied into a new list
        /// so later changes to the caller's collection do not affect the party.
        /// </summary>
        internal Party(Guid id, string name, int size, IEnumerable<Guid> tableIds, Guid ownerEmployeeId, Guid deviceId, DateTimeOffset createdTime)
        {
            _createdTime = createdTime;
            _id = id;
            _name = name;
            _ownerEmployeeId = ownerEmployeeId;
            _owningDeviceId = deviceId;
            _size = size;
            _tableIds = new List<Guid>(tableIds);
        }

        internal void AddOrder(Order order)
        {
            _orders.Add(order);
        }

        /// <summary>
        /// True when no order is open; a party with no orders counts as all closed.
        /// </summary>
        internal bool AreAllOrdersClosed()
        {
            foreach (var order in _orders)
            {
                if (order.IsClosed == false)
                {
                    return false;
                }
            }

            return true;
        }

        internal void Close(DateTimeOffset closeTime)
        {
            _closedTime = closeTime;
            _isClosed = true;
        }

        /// <summary>
        /// The test is stricter than all orders being closed: every order must have a Balance of 0
        /// or less and no item that is both unsent and not deleted. With no orders the test passes
        /// and the party closes. When it passes, each still-open order is closed and reported, the
        /// party is marked closed, and the employee becomes owner only if no owner was set.
        /// </summary>
        internal void CloseIfAllOrdersClosed(DateTimeOffset closeTime, Guid employeeId)
        {
            bool allSent = true;

            foreach (var order in _orders)
            {
                if (order.Balance > 0)
                {
                    allSent = false;
                }

                if (order.Items.Any(i => i.IsSent == false && i.IsDeleted == false))
                {
                    allSent = false;
                }
            }

            if (allSent)
            {
                foreach (var order in _orders)
                {
                    if (order.IsClosed == false)
                    {
                        order.Close(closeTime, employeeId);
                        order.ReportChange(OrderChangedType.OrderClosed);
                    }
                }

                _isClosed = true;

                if (!_ownerEmployeeId.HasValue)
                {
                    _ownerEmployeeId = employeeId;
                }
            }
        }

        public IOrder? GetOrder(Guid id)
        {
            return this._orders.FirstOrDefault(x => x.Id == id);
        }

        internal bool HasOpenOrders()
        {
            return _orders.Any(i => i.IsClosed == false);
        }

        /// <summary>
        /// Builds the event args first, then invokes the handlers on a thread-pool task and returns
        /// at once. The args hold the live party, so handlers see its state when they run, not when
        /// the change was reported, and an exception in a handler stays inside the task instead of
        /// reaching the caller.
        /// </summary>
        internal void ReportChange(PartyChangedType type)
        {
            var args = new PartyChangedEventArgs(this, type);

            Task.Run(() =>
            {
                this.PartyChanged?.Invoke(this, args);
            });
        }

        /// <summary>
        /// Reopens the party for the given employee; a null tableIds keeps the current tables, and
        /// any other list replaces them.
        /// </summary>
        internal void Reopen(List<Guid>? tableIds, Guid employeeId, bool isTab)
        {
            _isClosed = false;
            _fromEmployeeId = null;
            _isTab = isTab;
            _toEmployeeId = employeeId;

            if (tableIds != null)
            {
                _tableIds.Clear();
                _tableIds.AddRange(tableIds);
            }
        }

        /// <summary>
        /// Seating turns a tab into a table party and replaces the table list.
        /// </summary>
        internal void Seat(List<Guid> tableIds)
        {
            _isTab = false;
            _tableIds.Clear();
            _tableIds.AddRange(tableIds);
        }

        /// <summary>
        /// Sends only orders whose CanSend is true and reports OrderSent for each one sent; the
        /// other orders are skipped without notice.
        /// </summary>
        public void Send(DateTimeOffset sendTime)
        {
            foreach (var order in _orders)
            {
                if (order.CanSend)
                {
                    order.Send(sendTime);
                    order.ReportChange(OrderChangedType.OrderSent);
                }
            }
        }

        /// <summary>
        /// The name reaches an order only when the party has exactly one; with none or several, the
        /// order names stay as they were.
        /// </summary>
        internal void UpdateName(string name)
        {
            _name = name;

            if (_orders.Count == 1)
            {
                _orders[0].UpdateName(name);
            }
        }

        internal void UpdateOwningDevice(Guid deviceId)
        {
            _owningDeviceId = deviceId;
        }

        /// <summary>
        /// Exposes the same order list through the interface as read-only IOrder items.
        /// </summary>
        IReadOnlyList<IOrder> IParty.Orders => _orders;
    }

    /// <summary>
    /// Event data for PartyChanged: the party that changed and the kind of change.
    /// </summary>
    public class PartyChangedEventArgs : EventArgs
    {
        private readonly IParty _party;
        private readonly PartyChangedType _type;

        public IParty Party
        {
            get
            {
                return this._party;
            }
        }

        public PartyChangedType Type
        {
            get
            {
                return _type;
            }
        }

        internal PartyChangedEventArgs(IParty party, PartyChangedType type)
        {
            _party = party;
            _type = type;
        }
    }
}
