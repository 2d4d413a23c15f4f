/*
 * Holds the in-memory state: orders, stations, day parts, and per-station expo, fulfillment and
 * make queues, which are created lazily on first request. It routes each command to the handler
 * registered for its runtime type. One Lock guards the collections. Public getters and iteration
 * methods take it themselves, and HandleCommand runs the handler inside it. GetOrderInternal,
 * GetStationInternal and the mutators such as AddOrder or SetStations do not lock, so they rely on
 * the caller already holding LockObject. Change notifications are handed to the event dispatcher
 * rather than invoked inline.
 */
using Dorroza.State.Commands;

namespace Dorroza.State
{
    internal class State : IStateInternal, IState
    {
        private IDayPartInternal? _dayPart;
        private readonly List<IDayPartInternal> _dayParts = new();
        private readonly Dictionary<int, IExpoQueueInternal> _expoQueues = new();
        private readonly Dictionary<int, IFulfillmentQueueInternal> _fulfillmentQueues = new();
        /// <summary>
        /// Filled only in the constructor, so HandleCommand reads it without the lock.
        /// </summary>
        private readonly Dictionary<Type, ICommandHandler> _handlerLookup = new();
        private readonly Lock _lockObject = new();
        private readonly Dictionary<int, IMakeQueueInternal> _makeQueues = new();
        private readonly List<IOrderInternal> _orders = new();
        private readonly Dictionary<Guid, IOrderInternal> _orderLookup = new();
        private readonly Dictionary<int, IStationInternal> _stations = new();
        private readonly IEventDispatcher _eventDispatcher;

        public State(IEnumerable<ICommandHandler> handlers, IEventDispatcher eventDispatcher)
        {
            foreach (var handler in handlers)
            {
                // Dictionary.Add throws ArgumentException when two handlers report the same
                // CommandType, so duplicates fail at construction instead of replacing one
                // another.
                _handlerLookup.Add(handler.CommandType, handler);
            }
            _eventDispatcher = eventDispatcher;
        }

        #region Events

        public event Action<Guid>? DayPartChanged;
        public event Action<CollectionChangeType, IOrder>? OrderListChanged;
        public event Action<RecalculateOrderTimingTrigger>? RecalculateOrderTimingNeeded;
        public event Action? StateLoaded;

        #endregion Events

        #region IState Properties

        public int? DayPart
        {
            get { return _dayPart?.Number; }
        }

        public Guid? DayPartId
        {
            get { return _dayPart?.Id; }
        }

        public IDayPartInternal? DayPartInternal
        {
            get { return _dayPart; }
        }

        #endregion IState Properties

        #region IStateInternal Properties

        internal IReadOnlyList<IDayPartInternal> DayParts => _dayParts;

        public Lock LockObject => _lockObject;

        #endregion IStateInternal Properties

        #region IState Methods

        public IDayPart GetDayPart(Guid dayPartId)
        {
            // Single throws InvalidOperationException if no day part, or more than one, has this
            // Id. This method reads _dayParts without taking the lock.
            return _dayParts.Single(i => i.Id == dayPartId);
        }

        public IReadOnlyList<IDayPartInternal> GetDayParts()
        {
            return _dayParts;
        }

        public IExpoQueue? GetExpoQueue(int station, bool createIfMissing)
        {
            return GetExpoQueueInternal(station, createIfMissing);
        }

        /// <summary>
        /// TryGetValue leaves queue null when the station has none. With createIfMissing false,
        /// that null is returned; otherwise a new queue wired to the dispatcher is stored and
        /// returned. Checking and adding inside one lock keeps two callers from creating two queues
        /// for the same station.
        /// </summary>
        public IExpoQueueInternal? GetExpoQueueInternal(int station, bool createIfMissing)
        {
            lock (_lockObject)
            {
                if (!_expoQueues.TryGetValue(station, out var queue) && createIfMissing)
                {
                    queue = new ExpoQueue(station, _eventDispatcher);
                    _expoQueues.Add(station, queue);
                }
                return queue;
            }
        }

        public IFulfillmentQueue? GetFulfillmentQueue(int station, bool createIfMissing = true)
        {
            return GetFulfillmentQueueInternal(station, createIfMissing);
        }

        /// <summary>
        /// Same lazy creation as the expo queue, but the public wrapper defaults createIfMissing to
        /// true, so GetFulfillmentQueue(5) creates queue 5 if it is absent.
        /// </summary>
        public IFulfillmentQueueInternal? GetFulfillmentQueueInternal(int station, bool createIfMissing)
        {
            lock (_lockObject)
            {
                if (!_fulfillmentQueues.TryGetValue(station, out var queue) && createIfMissing)
                {
                    queue = new FulfillmentQueue(station, _eventDispatcher);
                    _fulfillmentQueues.Add(station, queue);
                }
                return queue;
            }
        }

        public IMakeQueue? GetMakeQueue(int station, bool createIfMissing)
        {
            return GetMakeQueueInternal(station, createIfMissing);
        }

        public IMakeQueueInternal? GetMakeQueueInternal(int station, bool createIfMissing)
        {
            lock (_lockObject)
            {
                if (!_makeQueues.TryGetValue(station, out var queue) && createIfMissing)
                {
                    queue = new MakeQueue(station, _eventDispatcher);
                    _makeQueues.Add(station, queue);
                }
                return queue;
            }
        }

        public IOrder? GetOrder(Guid id)
        {
            lock (_lockObject) { return GetOrderInternal(id); }
        }

        /// <summary>
        /// Takes no lock and returns null for an unknown Id. GetOrder and handlers run through
        /// HandleCommand call it while holding LockObject.
        /// </summary>
        public IOrderInternal? GetOrderInternal(Guid id)
        {
            _orderLookup.TryGetValue(id, out var order);
            return order;
        }

        public IReadOnlyList<IOrder> GetOrders()
        {
            // ToList copies under the lock, so callers can enumerate the result after release
            // without seeing later adds or removes.
            lock (_lockObject) { return _orders.ToList(); }
        }

        // Internal version of GetOrders that doesn't create a defensive copy.
        public IReadOnlyList<IOrderInternal> GetOrdersInternal()
        {
            // The lock covers only returning the reference. The caller gets the live list, which
            // AddOrder, RemoveOrder and Clear keep changing.
            lock (_lockObject) { return _orders; }
        }

        public IStation? GetStation(int stationNumber)
        {
            lock (_lockObject) { return GetStationInternal(stationNumber); }
        }

        public IStationInternal? GetStationInternal(int stationNumber)
        {
            _stations.TryGetValue(stationNumber, out var station);
            return station;
        }

        public IReadOnlyList<IStation> GetStations()
        {
            lock (_lockObject)
            {
                return [.. _stations.Values];
            }
        }

        /// <summary>
        /// Lookup uses the exact runtime type, so a command subclass needs its own handler even if
        /// its base type has one. A missing handler throws before any locking. The handler then
        /// runs under the lock with this instance as its state, which serializes it with other
        /// commands and with the locked queries.
        /// </summary>
        public void HandleCommand(ICommand command, ICommandContext context)
        {
            var type = command.GetType();

            if (!_handlerLookup.TryGetValue(type, out var handler))
            {
                throw new CommandException($"No handler found for command type {type}.");
            }

            lock (_lockObject)
            {
                handler.HandleCommand(command, this, context);
            }
        }

        public void IterateDayParts<TKey>(Func<IDayPart, bool> filter, Func<IDayPart, TKey> sort, Action<IDayPart> callback)
        {
            lock (_lockObject)
            {
                Iterate(_dayParts, filter, sort, callback);
            }
        }

        public void IterateExpoItems<TKey>(Func<IExpoItem, bool> filter, Func<IExpoItem, TKey> sort, Action<IExpoItem> callback)
        {
            lock (_lockObject)
            {
                // Flattens the orders of every expo queue, across all stations, into their items
                // before filtering.
                var items = _expoQueues.Values.SelectMany(i => i.GetOrders()).SelectMany(i => i.Items);
                Iterate(items, filter, sort, callback);
            }
        }

        public void IterateMakeItems<TKey>(Func<IMakeItem, bool> filter, Func<IMakeItem, TKey> sort, Action<IMakeItem> callback)
        {
            lock (_lockObject)
            {
                var items = _makeQueues.Values.SelectMany(i => ((IMakeQueue)i).GetItems());
                Iterate(items, filter, sort, callback);
            }
        }

        public void IterateOrders<TKey>(Func<IOrder, bool> filter, Func<IOrder, TKey> sort, Action<IOrder> callback)
        {
            lock (_lockObject)
            {
                Iterate(_orders, filter, sort, callback);
            }
        }

        #endregion IState Methods

        #region IStateInternal Methods

        public void AddDayPart(IDayPartInternal dayPart)
        {
            _dayParts.Add(dayPart);
        }

        /// <summary>
        /// Does no duplicate check itself: _orderLookup.Add throws if the Id is already present.
        /// ItemAdded is queued on the dispatcher, not raised inline.
        /// </summary>
        public void AddOrder(IOrderInternal order)
        {
            _orders.Add(order);
            _orderLookup.Add(order.Id, order);
            RaiseOrderListChanged(CollectionChangeType.ItemAdded, order);
        }

        /// <summary>
        /// Empties all data but keeps the handler lookup and event subscribers, and raises no
        /// change events.
        /// </summary>
        public void Clear()
        {
            _dayPart = null;
            _dayParts.Clear();
            _expoQueues.Clear();
            _fulfillmentQueues.Clear();
            _makeQueues.Clear();
            _orders.Clear();
            _orderLookup.Clear();
            _stations.Clear();
        }

        public void RaiseLoaded()
        {
            // Copying the delegate to a local makes the null check and the dispatched call use the
            // same snapshot, even if subscribers change in between.
            var handler = StateLoaded;
            if (handler != null)
            {
                _eventDispatcher.Dispatch(handler);
            }
        }

        public void RaiseRecalculateOrderTimingNeeded(RecalculateOrderTimingTrigger trigger)
        {
            var handler = RecalculateOrderTimingNeeded;
            if (handler != null)
            {
                _eventDispatcher.Dispatch(() => handler.Invoke(trigger));
            }
        }

        public void RemoveDayPart(IDayPartInternal dayPart)
        {
            // If the removed part is the current one, the current part becomes null, and no
            // DayPartChanged is raised for that.
            _dayParts.Remove(dayPart);
            if (dayPart == _dayPart)
            {
                _dayPart = null;
            }
        }

        public void RemoveOrder(IOrderInternal order)
        {
            _orders.Remove(order);
            _orderLookup.Remove(order.Id);
            RaiseOrderListChanged(CollectionChangeType.ItemRemoved, order);
        }

        /// <summary>
        /// AddDayPart does not select the part it adds; only this method makes a part current and
        /// raises DayPartChanged.
        /// </summary>
        public void SetDayPart(IDayPartInternal dayPart)
        {
            _dayPart = dayPart;
            RaiseDayPartChanged(dayPart.Id);
        }

        public void SetStations(IEnumerable<StationInfo> stationInfos)
        {
            // Starts from every known station number, drops each number that was updated, and
            // removes what remains. New stations return true and never entered the set. For
            // example, existing stations 1, 2 and 3 with infos for 2 and 4 update 2, add 4 and
            // remove 1 and 3.
            var missing = new HashSet<int>();
            foreach (var stationNumber in _stations.Keys)
            {
                missing.Add(stationNumber);
            }
            foreach (var stationInfo in stationInfos)
            {
                if (!AddOrUpdateStation(stationInfo, true))
                {
                    missing.Remove(stationInfo.Number);
                }
            }
            foreach (var stationNumber in missing)
            {
                _stations.Remove(stationNumber);
            }
        }

        /// <summary>
        /// Adds the station if it is unknown. For a known station it refreshes the settings but
        /// leaves capacity overrides untouched, and it never removes stations.
        /// </summary>
        public void UpdateStation(StationInfo stationInfo)
        {
            AddOrUpdateStation(stationInfo, false);
        }

        /// <summary>
        /// Polls every 25 ms without the lock and returns true once the condition holds within the
        /// budget. The budget is checked first, so the default 5000 allows at most 200 checks. A
        /// limit of 0 or less returns false without evaluating the condition.
        /// </summary>
        public async Task<bool> WaitForConditionAsync(Func<bool> condition, int maxWaitMilliseconds = 5000)
        {
            var totalWait = 0;
            while ((totalWait < maxWaitMilliseconds) && !condition())
            {
                await Task.Delay(25);
                totalWait += 25;
            }
            return totalWait < maxWaitMilliseconds;
        }

        #endregion IStateInternal Methods

        #region Privates

        /// <summary>
        /// Returns true only when a new station was created, which tells SetStations which numbers
        /// to keep. updateCapacityOverrides matters only for existing stations, because a new one
        /// always takes every override in the info.
        /// </summary>
        private bool AddOrUpdateStation(StationInfo stationInfo, bool updateCapacityOverrides)
        {
            // Try to find an existing station, and if one is found, update it and return.
            if (_stations.TryGetValue(stationInfo.Number, out var stationInternal))
            {
                SetStationInfo(stationInternal, stationInfo, updateCapacityOverrides);
                return false;
            }
            // Create a new station based on the station info.
            var capacityOverrides = new List<IStationCapacityOverride>();
            if (stationInfo.CapacityOverrides != null)
            {
                foreach (var capacityOverride in stationInfo.CapacityOverrides)
                {
                    capacityOverrides.Add(CreateStationCapacityOverride(capacityOverride));
                }
            }
            // The third argument is !RerouteStation.HasValue, so it is false whenever a reroute
            // station is given.
            stationInternal = new Station(stationInfo.Number, stationInfo.Type, !stationInfo.RerouteStation.HasValue, stationInfo.RerouteStation, stationInfo.ReactionTime, stationInfo.ReleasedItems, stationInfo.Capacity, capacityOverrides, _eventDispatcher);
            _stations.Add(stationInfo.Number, stationInternal);
            return true;
        }

        private static StationCapacityOverride CreateStationCapacityOverride(StationInfo.CapacityOverride @override)
        {
            return new StationCapacityOverride(
                @override.Schedule,
                @override.Capacity,
                @override.Start,
                @override.End,
                @override.Active
            );
        }

        /// <summary>
        /// Where and OrderBy are deferred, so filtering, sorting and every callback run inside the
        /// caller's lock. OrderBy is stable, so items with equal keys keep their collection order.
        /// </summary>
        private static void Iterate<TItem, TKey>(IEnumerable<TItem> items, Func<TItem, bool> filter, Func<TItem, TKey> sort, Action<TItem> callback)
        {
            // Get the filtered list, sort it, and execute the callback for each item returned.
            var itemsResult = items.Where(filter);
            itemsResult = itemsResult.OrderBy(sort);
            foreach (var item in itemsResult)
            {
                callback(item);
            }
        }

        private void RaiseDayPartChanged(Guid dayPart)
        {
            var handler = DayPartChanged;
            if (handler != null)
            {
                _eventDispatcher.Dispatch(() => handler.Invoke(dayPart));
            }
        }

        private void RaiseOrderListChanged(CollectionChangeType changeType, IOrder order)
        {
            var handler = OrderListChanged;
            if (handler != null)
            {
                _eventDispatcher.Dispatch(() => handler.Invoke(changeType, order));
            }
        }

        /// <summary>
        /// Capacity, reaction time, released items and type are always overwritten. Overrides are
        /// reconciled by schedule: matching schedules are replaced, new ones are added, and
        /// schedules missing from the info are removed. For example, existing 1 and 2 with incoming
        /// 2 and 3 replace 2, add 3 and remove 1. A null override list removes them all.
        /// </summary>
        private static void SetStationInfo(IStationInternal station, StationInfo stationInfo, bool updateCapacityOverrides)
        {
            station.SetCapacity(stationInfo.Capacity);
            if (updateCapacityOverrides)
            {
                var existingOverrides = new HashSet<int>();
                foreach (var schedule in station.CapacityOverrides.Select(i => i.CapacitySchedule))
                {
                    existingOverrides.Add(schedule);
                }
                if (stationInfo.CapacityOverrides != null)
                {
                    foreach (var capacityOverride in stationInfo.CapacityOverrides)
                    {
                        if (station.GetCapacityOverride(capacityOverride.Schedule) != null)
                        {
                            station.RemoveCapacityOverride(capacityOverride.Schedule);
                        }
                        station.AddCapacityOverride(CreateStationCapacityOverride(capacityOverride));
                        existingOverrides.Remove(capacityOverride.Schedule);
                    }
                }
                foreach (var schedule in existingOverrides)
                {
                    station.RemoveCapacityOverride(schedule);
                }
            }
            station.SetReactionTime(stationInfo.ReactionTime);
            station.SetReleasedItems(stationInfo.ReleasedItems);
            // Only a reroute value is applied; a null RerouteStation makes no call that changes
            // the station's closed state.
            if (stationInfo.RerouteStation.HasValue)
            {
                station.Close(stationInfo.RerouteStation.Value);
            }
            station.SetType(stationInfo.Type);
        }

        #endregion Privates
    }
}
