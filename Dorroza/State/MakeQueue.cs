
namespace Dorroza.State

{
    /// <summary>
    /// Represents a make queue containing the make items of a station.
    /// </summary>
    /// <remarks>
    /// This class provides queue operations and keeps running quantity counts per status.
    /// Events provide notification of item state changes (release, start, finish, reject) to trigger validation.
    /// </remarks>
    class MakeQueue : IMakeQueueInternal
    {
        /// <summary>
        /// Item events are forwarded through this dispatcher; count updates happen inline in the
        /// item's event thread.
        /// </summary>
        private readonly IEventDispatcher _eventDispatcher;
        private readonly List<IMakeItemInternal> _items;
        /// <summary>
        /// The lock guards the list and the lookup's reads and writes.
        /// </summary>
        private readonly Dictionary<Guid, IMakeItemInternal> _itemLookup;
        private readonly Lock _lockObject;
        private readonly int _station;

        /// <summary>
        /// Counts hold sums of Quantity, not item numbers: two Pending items of quantity 3 give a
        /// backlog of 6.
        /// </summary>
        private int _backlogCount;
        private int _finishedCount;
        private int _inProgressCount;
        /// <summary>
        /// Released counts Pending items that were released and not yet started; it overlaps the
        /// backlog count.
        /// </summary>
        private int _releasedCount;



        /// <summary>
        /// Initializes a new instance of the <see cref="MakeQueue"/> class.
        /// </summary>
        /// <param name="station">The station ID where items are queued.</param>
        /// <param name="eventDispatcher">The event dispatcher for queue notifications.</param>
        public MakeQueue(int station, IEventDispatcher eventDispatcher)
        {
            _eventDispatcher = eventDispatcher;
            _items = [];
            _itemLookup = [];
            _lockObject = new();
            _station = station;
        }


        /// <summary>
        /// Gets the quantity of pending items.
        /// </summary>
        public int BacklogCount => _backlogCount;

        /// <summary>
        /// Gets the quantity of finished items.
        /// </summary>
        public int FinishedCount => _finishedCount;

        /// <summary>
        /// Gets the quantity of items in progress.
        /// </summary>
        public int InProgressCount => _inProgressCount;

        /// <summary>
        /// Gets the quantity of released items that have not been started.
        /// </summary>
        public int ReleasedCount => _releasedCount;
        /// <summary>
        /// Gets the station ID where items are queued.
        /// </summary>
        public int Station => _station;

        /// <summary>
        /// Occurs when the status of an item changes.
        /// </summary>
        public event Action<IMakeItem, Status>? ItemStatusChanged;

        /// <summary>
        /// Occurs when the queue has changed.
        /// </summary>
        public event Action<CollectionChangeType, IMakeItem>? QueueChanged;


        /// <summary>
        /// Occurs when an item has been canceled.
        /// </summary>
        public event Action<IMakeItem>? ItemCanceled;

        /// <summary>
        /// Occurs when an item has been finished.
        /// </summary>
        public event Action<IMakeItem>? ItemFinished;
        /// <summary>
        /// Occurs when an item has been rejected.
        /// </summary>
        public event Action<IMakeItem>? ItemRejected;

        /// <summary>
        /// Occurs when an item has been released.
        /// </summary>
        public event Action<IMakeItem>? ItemReleased;

        /// <summary>
        /// Occurs when an item has been started.
        /// </summary>
        public event Action<IMakeItem>? ItemStarted;

        /// <inheritdoc />
        public void AddItems(List<IMakeItemInternal> items)
        {
            using (_lockObject.EnterScope())
            {
                // Items enter the list before they are counted and subscribed, so a status change
                // in that gap is not counted.
                _items.AddRange(items);
            }

            foreach (IMakeItemInternal item in items)
            {
                // Counts the item's current status once; later moves are tracked through the
                // subscribed events.
                IncreaseItemCount(item);
                item.StatusChanged += Item_StatusChanged;
                item.ItemCanceled += Item_Canceled;
                item.ItemFinished += Item_Finished;
                item.ItemRejected += Item_Rejected;
                item.ItemIsReleasedInternal += Item_Released;
                item.ItemStarted += Item_Started;


                using (_lockObject.EnterScope())
                {
                    // The indexer overwrites an existing id instead of throwing, so a re-added id
                    // points at the newest item.
                    _itemLookup[item.Id] = item;
                }
            }

            // One dispatch raises QueueChanged once per item, in the order given.
            RaiseChange(CollectionChangeType.ItemAdded, items);
        }

        /// <inheritdoc />
        public IMakeItem? GetItem(Guid id)
        {
            return GetItemInternal(id);
        }

        /// <inheritdoc />
        public IMakeItemInternal? GetItemInternal(Guid id)
        {
            // Reads under the lock, like the other getters.
            using (_lockObject.EnterScope())
            {
                _itemLookup.TryGetValue(id, out var entity);
                return entity;
            }
        }

        /// <inheritdoc />
        public IReadOnlyList<IMakeItem> GetItems()
        {
            using (_lockObject.EnterScope())
            {
                return _items.ToList();
            }
        }

        /// <inheritdoc />
        public IReadOnlyList<IMakeItem> GetItems(Status status)
        {
            using (_lockObject.EnterScope())
            {
                // Filtered under the lock, so the result reflects one consistent moment.
                return _items.Where(i => i.Status == status).ToList();
            }
        }

        /// <inheritdoc />
        public IReadOnlyList<IMakeItemInternal> GetItemsInternal()
        {
            using (_lockObject.EnterScope())
            {
                return [.. _items];
            }
        }

        /// <inheritdoc />
        public void RemoveItems(List<IMakeItemInternal> items)
        {
            using (_lockObject.EnterScope())
            {
                // Contains is a linear search, so removal cost grows with both list sizes.
                _items.RemoveAll(items.Contains);
            }

            foreach (IMakeItemInternal item in items)
            {
                item.StatusChanged -= Item_StatusChanged;
                item.ItemCanceled -= Item_Canceled;
                item.ItemFinished -= Item_Finished;
                item.ItemRejected -= Item_Rejected;
                item.ItemIsReleasedInternal -= Item_Released;
                item.ItemStarted -= Item_Started;
                // Counts are reversed from the item's current status after unsubscribing, so later
                // changes no longer affect this queue.
                DecreaseItemCount(item);

                using (_lockObject.EnterScope())
                {
                    _itemLookup.Remove(item.Id);
                }
            }

            RaiseChange(CollectionChangeType.ItemRemoved, items);
        }

        /// <summary>
        /// Must mirror IncreaseItemCount exactly, or counts drift after a remove.
        /// </summary>
        private void DecreaseItemCount(IMakeItemInternal item)
        {
            if (item.Status == Status.Pending)
            {
                _backlogCount -= item.Quantity;
                if (item.IsReleased)
                {
                    _releasedCount -= item.Quantity;
                }
            }
            else if (item.Status == Status.Finished)
            {
                _finishedCount -= item.Quantity;
            }
            else if (item.Status == Status.InProgress)
            {
                _inProgressCount -= item.Quantity;
            }
        }

        private void IncreaseItemCount(IMakeItemInternal item)
        {
            if (item.Status == Status.Pending)
            {
                _backlogCount += item.Quantity;
                if (item.IsReleased)
                {
                    _releasedCount += item.Quantity;
                }
            }
            else if (item.Status == Status.Finished)
            {
                _finishedCount += item.Quantity;
            }
            else if (item.Status == Status.InProgress)
            {
                _inProgressCount += item.Quantity;
            }
        }

        private void RaiseChange(CollectionChangeType type, List<IMakeItemInternal> items)
        {
            var handler = QueueChanged;
            if (handler is not null)
            {
                _eventDispatcher.Dispatch(() =>
                {
                    foreach (IMakeItemInternal item in items)
                    {
                        handler(type, item);
                    }
                });
            }
        }

        /// <summary>
        /// Cancel does not change counts; the item stays in its status bucket.
        /// </summary>
        private void Item_Canceled(IMakeItem makeItem)
        {
            var handler = ItemCanceled;
            if (handler is not null)
            {
                _eventDispatcher.Dispatch(() => handler(makeItem));
            }
        }

        private void Item_Rejected(IMakeItem makeItem)
        {
            var handler = ItemRejected;
            if (handler is not null)
            {
                _eventDispatcher.Dispatch(() => handler(makeItem));
            }
        }

        private void RaiseItemReleased(IMakeItem makeItem)
        {
            var handler = ItemReleased;
            if (handler is not null)
            {
                _eventDispatcher.Dispatch(() => handler(makeItem));
            }
        }

        private void RaiseItemStarted(IMakeItem makeItem)
        {
            var handler = ItemStarted;
            if (handler is not null)
            {
                _eventDispatcher.Dispatch(() => handler(makeItem));
            }
        }

        private void RaiseStatus(IMakeItem makeItem, Status itemStatus)
        {
            var handler = ItemStatusChanged;
            if (handler is not null)
            {
                _eventDispatcher.Dispatch(() => handler(makeItem, itemStatus));
            }
        }

        private void Item_Finished(IMakeItemInternal item)
        {
            // A released item finished without starting leaves the released count, since Start
            // would otherwise have removed it.
            if (item.IsReleased && !item.IsStarted)
            {
                _releasedCount -= item.Quantity;
            }

            RaiseItemFinished(item);
        }

        /// <summary>
        /// The cast assumes only make items subscribe here, which AddItems ensures.
        /// </summary>
        private void Item_Released(IProductionItemInternal productionItem)
        {
            IMakeItemInternal item = (IMakeItemInternal)productionItem;
            // Released items are counted here once, regardless of whether they are already
            // started.
            _releasedCount += item.Quantity;
            RaiseItemReleased(item);
        }

        private void Item_Started(IMakeItemInternal item, bool fromRecall)
        {
            // Recalls and restarts of finished items are skipped, so only a first start moves
            // quantity out of the released count.
            if (!fromRecall && !item.IsFinished)
            {
                _releasedCount -= item.Quantity;
            }

            RaiseItemStarted(item);
        }

        /// <summary>
        /// Moves the quantity from the old status bucket to the new one; statuses outside these
        /// three are not counted.
        /// </summary>
        private void Item_StatusChanged(IMakeItemInternal makeItem, Status oldStatus, Status newStatus)
        {
            if (oldStatus == Status.Pending)
            {
                _backlogCount -= makeItem.Quantity;
            }
            else if (oldStatus == Status.Finished)
            {
                _finishedCount -= makeItem.Quantity;
            }
            else if (oldStatus == Status.InProgress)
            {
                _inProgressCount -= makeItem.Quantity;
            }

            if (newStatus == Status.Pending)
            {
                _backlogCount += makeItem.Quantity;
            }
            else if (newStatus == Status.Finished)
            {
                _finishedCount += makeItem.Quantity;
            }
            else if (newStatus == Status.InProgress)
            {
                _inProgressCount += makeItem.Quantity;
            }

            RaiseStatus(makeItem, newStatus);
        }

        private void RaiseItemFinished(IMakeItemInternal makeItem)
        {
            var handler = ItemFinished;
            if (handler is not null)
            {
                _eventDispatcher.Dispatch(() => handler(makeItem));
            }
        }

    }
}
