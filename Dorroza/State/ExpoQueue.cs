
/*
 * Keeps one station's expo orders in a list that preserves insertion order and a dictionary keyed
 * by order Id, both guarded by one lock. AddOrder and RemoveOrder change both collections under
 * the lock. They then attach or detach the queue's handlers on the order and raise QueueChanged
 * after releasing it. Order change and status notifications become the queue's own events, and
 * each one is passed to the event dispatcher rather than invoked directly.
 */
namespace Dorroza.State

{
    /// <summary>
    /// Represents an expo (summary) queue that contains expo orders in a fulfillment station.
    /// </summary>
    /// <remarks>
    /// ExpoQueue provides thread-safe access to expo orders and raises asynchronous events
    /// when orders are added, removed, or modified. Events are dispatched asynchronously
    /// via the event dispatcher to prevent blocking the calling thread.
    /// </remarks>
    class ExpoQueue : IExpoQueueInternal
    {
        private readonly IEventDispatcher _eventDispatcher;
        /// <summary>
        /// The dispatcher is never called while this lock is held.
        /// </summary>
        private readonly Lock _lockObject;
        private readonly List<IExpoOrderInternal> _orders;
        /// <summary>
        /// Gives GetOrderInternal lookup by Id and must hold the same orders as _orders.
        /// </summary>
        private readonly Dictionary<Guid, IExpoOrderInternal> _orderLookup;

        private readonly int _station;


        /// <summary>
        /// Initializes a new instance of the <see cref="ExpoQueue"/> class.
        /// </summary>
        /// <param name="station">The station identifier for this queue.</param>
        /// <param name="eventDispatcher">The event dispatcher used to raise asynchronous events.</param>
        public ExpoQueue(int station, IEventDispatcher eventDispatcher)
        {
            _eventDispatcher = eventDispatcher;
            _lockObject = new();
            _orders = [];
            _orderLookup = [];
            _station = station;

        }

        /// <inheritdoc />
        public int Station => _station;

        /// <inheritdoc />
        public event Action<IExpoOrder>? ItemMakeStatusChanged;

        /// <inheritdoc />
        public event Action<IExpoOrder>? OrderCanceled;

        /// <inheritdoc />
        public event Action<IExpoOrder>? OrderReleased;

        /// <inheritdoc />
        public event Action<IExpoOrder, Status>? OrderStatusChanged;

        /// <inheritdoc />
        public event Action<CollectionChangeType, IExpoOrder>? QueueChanged;

        /// <inheritdoc />
        public void AddOrder(IExpoOrderInternal order)
        {
            using (_lockObject.EnterScope())
            {
                _orders.Add(order);
                // On a duplicate Id, Dictionary.Add throws after the list has already taken the
                // order, and no handlers are attached.
                _orderLookup.Add(order.Id, order);

            }

            // Handlers attach after the lock is released, so a change raised by the order before
            // this line is not forwarded.
            order.Changed += Order_Changed;
            order.StatusChanged += Order_StatusChanged;

            RaiseQueueChanged(CollectionChangeType.ItemAdded, order);
        }

        /// <inheritdoc />
        IExpoOrder? IExpoQueue.GetOrder(Guid id)
        {
            // Explicit implementation so the public interface reuses the internal lookup,
            // returning null for an unknown Id.
            return GetOrderInternal(id);
        }

        /// <inheritdoc />
        public IExpoOrderInternal? GetOrderInternal(Guid id)
        {
            using (_lockObject.EnterScope())
            {
                _orderLookup.TryGetValue(id, out var order);
                return order;
            }
        }

        /// <inheritdoc />
        public IReadOnlyList<IExpoOrder> GetOrders()
        {
            using (_lockObject.EnterScope())
            {
                // Returns a copy, so callers can enumerate without holding the lock while other
                // threads add or remove.
                return _orders.ToList();
            }
        }

        /// <inheritdoc />
        public IReadOnlyList<IExpoOrderInternal> GetOrdersInternal()
        {
            using (_lockObject.EnterScope())
            {
                return [.. _orders];
            }
        }

        /// <inheritdoc />
        public void RemoveOrder(IExpoOrderInternal order)
        {
            using (_lockObject.EnterScope())
            {
                // Removing an order that is not queued changes nothing here, but its handlers are
                // still detached and ItemRemoved is still raised.
                _orders.Remove(order);
                _orderLookup.Remove(order.Id);


            }

            order.Changed -= Order_Changed;
            order.StatusChanged -= Order_StatusChanged;

            RaiseQueueChanged(CollectionChangeType.ItemRemoved, order);
        }

        /// <summary>
        /// Maps Cancel to OrderCanceled, ItemMakeStatus to ItemMakeStatusChanged and Released to
        /// OrderReleased. Any other change type is dropped.
        /// </summary>
        private void Order_Changed(IExpoOrder order, ExpoOrderChangeType changeType)
        {
            if (changeType == ExpoOrderChangeType.Cancel)
            {
                // The local copy fixes the subscriber list at this moment, so the null check and
                // the later dispatched call see the same delegate even if someone unsubscribes in
                // between.
                var handler = OrderCanceled;
                if (handler != null)
                {
                    _eventDispatcher.Dispatch(() => handler(order));
                }
            }
            else if (changeType == ExpoOrderChangeType.ItemMakeStatus)
            {
                var handler = ItemMakeStatusChanged;
                if (handler != null)
                {
                    _eventDispatcher.Dispatch(() => handler(order));
                }
            }
            else if (changeType == ExpoOrderChangeType.Released)
            {
                var handler = OrderReleased;
                if (handler != null)
                {
                    _eventDispatcher.Dispatch(() => handler(order));
                }
            }
        }

        private void Order_StatusChanged(IExpoOrderInternal order, Status newStatus)
        {
            var handler = OrderStatusChanged;
            if (handler != null)
            {
                // The lambda captures newStatus, so the dispatched call reports the status from
                // this notification even if the order changes again before it runs.
                _eventDispatcher.Dispatch(() => handler(order, newStatus));
            }
        }

        private void RaiseQueueChanged(CollectionChangeType type, IExpoOrderInternal order)
        {
            var handler = QueueChanged;
            if (handler != null)
            {
                _eventDispatcher.Dispatch(() => handler(type, order));
            }
        }


    }
}
