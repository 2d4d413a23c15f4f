
namespace Dorroza.State

{
    /// <summary>
    /// Represents a fulfillment queue that contains fulfillment orders grouped by category.
    /// </summary>
    /// <remarks>
    /// FulfillmentQueue provides thread-safe access to fulfillment orders and raises asynchronous events
    /// when orders are added, removed, or modified. Events are dispatched asynchronously
    /// via the event dispatcher to prevent blocking the calling thread.
    /// </remarks>
    class FulfillmentQueue : IFulfillmentQueueInternal
    {
        /// <summary>
        /// Listeners are reached only through this dispatcher, never invoked inline.
        /// </summary>
        private readonly IEventDispatcher _eventDispatcher;
        private readonly Lock _lockObject;
        /// <summary>
        /// The list keeps insertion order and the dictionary gives id lookup; the lock keeps them
        /// in step.
        /// </summary>
        private readonly List<IFulfillmentOrderInternal> _orders;
        private readonly Dictionary<Guid, IFulfillmentOrderInternal> _orderLookup;

        private readonly int _station;

        /// <summary>
        /// Initializes a new instance of the <see cref="FulfillmentQueue"/> class.
        /// </summary>
        /// <param name="station">The station identifier for this queue.</param>
        /// <param name="eventDispatcher">The event dispatcher used to raise asynchronous events.</param>
        public FulfillmentQueue(int station, IEventDispatcher eventDispatcher)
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
        public event Action<IFulfillmentOrder>? OrderStatusChanged;

        /// <inheritdoc />
        public event Action<CollectionChangeType, IFulfillmentOrder>? QueueChanged;

        /// <inheritdoc />
        public void AddOrder(IFulfillmentOrderInternal order)
        {
            using (_lockObject.EnterScope())
            {
                _orders.Add(order);
                // A duplicate id throws here after the list Add, leaving the two collections out
                // of step.
                _orderLookup.Add(order.Id, order);

            }

            // Only status changes are forwarded for fulfillment orders; this queue has no cancel
            // or release events.
            order.StatusChanged += Order_StatusChanged;

            RaiseQueueChanged(CollectionChangeType.ItemAdded, order);
        }

        /// <inheritdoc />
        public IFulfillmentOrder? GetOrder(Guid id)
        {
            return GetOrderInternal(id);
        }

        /// <inheritdoc />
        public IFulfillmentOrderInternal? GetOrderInternal(Guid id)
        {
            using (_lockObject.EnterScope())
            {
                _orderLookup.TryGetValue(id, out var order);
                return order;
            }
        }

        /// <inheritdoc />
        public IReadOnlyList<IFulfillmentOrder> GetOrders()
        {
            using (_lockObject.EnterScope())
            {
                // Returns a snapshot copy so enumeration is not affected by later changes.
                return _orders.ToList();
            }
        }

        /// <inheritdoc />
        public IReadOnlyList<IFulfillmentOrderInternal> GetOrdersInternal()
        {
            using (_lockObject.EnterScope())
            {
                return [.. _orders];
            }
        }

        /// <inheritdoc />
        public void RemoveOrder(IFulfillmentOrderInternal order)
        {
            using (_lockObject.EnterScope())
            {
                // Removing an absent order still unsubscribes and raises ItemRemoved.
                _orders.Remove(order);
                _orderLookup.Remove(order.Id);

            }

            order.StatusChanged -= Order_StatusChanged;

            RaiseQueueChanged(CollectionChangeType.ItemRemoved, order);
        }

        private void Order_StatusChanged(IFulfillmentOrder order)
        {
            // The delegate is captured now, so the dispatched call uses the subscribers present at
            // raise time.
            var handler = OrderStatusChanged;
            if (handler != null)
            {
                _eventDispatcher.Dispatch(() => handler(order));
            }
        }

        private void RaiseQueueChanged(CollectionChangeType type, IFulfillmentOrderInternal order)
        {
            var handler = QueueChanged;
            if (handler != null)
            {
                _eventDispatcher.Dispatch(() => handler(type, order));
            }
        }

    }
}
