/*
 * Keeps a per-station snapshot of the make-queue items that are neither canceled nor finished, and
 * totals their key-ingredient quantities by stage for display. The constructor seeds the snapshot
 * from the queue and subscribes to six queue events. Each handler adds, updates or removes a
 * record keyed by item id, then raises Changed after an add, an update or a successful removal.
 * GetCounts recomputes the totals from the current records on every call instead of storing them.
 * Dispose detaches the same six handlers.
 */
using Dorroza.Shell.Calculators;
using Dorroza.State;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Dorroza.Shell.Stations.Make.Providers
{
    /// <summary>
    /// KeyIngredientsProvider holds the local item data necessary to produce a UI component displaying the 
    /// number of in-progress and pending drinks containing each KeyIngredient.
    /// </summary>
    internal class KeyIngredientsProvider : IKeyIngredientsProvider, IDisposable
    {
        private readonly IState _state;                                      // State Engine
        private readonly IKeyIngredientCalculator _keyIngredientCalculator;  // The calculator that determines the set of KeyIngredients
        private readonly IMakeQueue _queue;                                  // The list of Items that are active or pending
        /// <summary>
        /// Keyed by make item id. Each record holds the item's status flags and an
        /// ingredient-to-quantity map that is computed once, when the record is created.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, KeyIngredientItemRecord>
            _items = new();                                                  // A dictionary of Items and their KeyIngredients

        public event Action? Changed;

        public KeyIngredientsProvider(
            IState state,
            IKeyIngredientCalculator keyIngredientCalculator,
            int station)
        {
            _state = state;
            _keyIngredientCalculator = keyIngredientCalculator;

            // Obtain an top level interface to the Make Queue
            _queue = _state.GetMakeQueue(station, true);

            // Prime the data set
            foreach (IMakeItem item in _queue.GetItems())
            {
                // Canceled and finished items are skipped when seeding, using the same filter
                // applied to items added later.
                if (ShouldConsiderItem(item))
                {
                    _items[item.Id] = CreateItem(item);
                }
            }

            // Register for change events
            _queue.QueueChanged += Queue_QueueChanged;
            _queue.ItemCanceled += Queue_ItemCanceled;
            _queue.ItemFinished += Queue_ItemFinished;
            _queue.ItemReleased += Queue_ItemReleased;
            _queue.ItemStarted += Queue_ItemStarted;
            _queue.ItemStatusChanged += Queue_ItemStatusChanged;
        }

        /// <summary>
        /// Without this step the queue keeps references to these handlers, so the provider stays
        /// reachable and keeps receiving events.
        /// </summary>
        public void Dispose()
        {
            // Unregister from change events
            _queue.QueueChanged -= Queue_QueueChanged;
            _queue.ItemCanceled -= Queue_ItemCanceled;
            _queue.ItemFinished -= Queue_ItemFinished;
            _queue.ItemReleased -= Queue_ItemReleased;
            _queue.ItemStarted -= Queue_ItemStarted;
            _queue.ItemStatusChanged -= Queue_ItemStatusChanged;
        }

        public bool ShouldConsiderItem(IMakeItem makeItem)
        {
            // An item qualifies only while it is neither canceled nor in the Finished status.
            return (!makeItem.IsCanceled && !(makeItem.Status == Status.Finished));
        }

        /// <summary>
        /// Counts every Item in the virtual Queue, and every kind of KeyIngredient that it contains.
        /// </summary>
        public Dictionary<int, KeyIngredientCount> GetCounts()
        {
            return CalculateCounts(_items.Values);
        }

        /// <summary>
        /// Counts the items in the enumerable by <see cref="KeyIngredientItemRecord.Status"/> and <see cref="KeyIngredientItemRecord.IsReleased"/>.
        /// </summary>
        internal static Dictionary<int, KeyIngredientCount> CalculateCounts(IEnumerable<KeyIngredientItemRecord> items)
        {
            // Example: item A is Pending and unreleased with {5:2}, and item B is InProgress with
            // {5:1, 7:3}. The result is key 5 with Backlog 2 and InProgress 1, and key 7 with
            // InProgress 3. An item in any other status still creates zero-valued entries for its
            // ingredients.
            var keyIngredientCounts = new Dictionary<int, KeyIngredientCount>();

            foreach (var item in items)
            {
                foreach (var keyIngredient in item.KeyIngredientCounts)
                {
                    if (!keyIngredientCounts.TryGetValue(
                        keyIngredient.Key,
                        out var keyIngredientCount))
                    {
                        // Counts start at zero for an ingredient seen for the first time. Existing
                        // entries are mutated in place, because KeyIngredientCount is a reference
                        // type.
                        keyIngredientCount = new KeyIngredientCount(keyIngredient.Key, 0, 0, 0);
                    }

                    if (item.Status == Status.Pending && !item.IsReleased)
                    {
                        keyIngredientCount.BacklogCount += keyIngredient.Value;
                    }
                    else if (item.Status == Status.Pending && item.IsReleased && !item.IsCanceled)
                    {
                        keyIngredientCount.ReleasedCount += keyIngredient.Value;
                    }
                    else if (item.Status == Status.InProgress)
                    {
                        keyIngredientCount.InProgressCount += keyIngredient.Value;
                    }

                    // This store is needed for newly created entries. For existing entries it
                    // writes back the same instance.
                    keyIngredientCounts[keyIngredient.Key] = keyIngredientCount;
                }
            }

            return keyIngredientCounts;
        }

        private void Queue_QueueChanged(CollectionChangeType change, IMakeItem makeItem)
        {
            // New items that are canceled or finished are ignored, while removals are processed
            // whatever the item's state.
            if (change == CollectionChangeType.ItemAdded && ShouldConsiderItem(makeItem))
            {
                AddOrUpdateItem(makeItem);
            }
            else if (change == CollectionChangeType.ItemRemoved)
            {
                RemoveItem(makeItem.Id);
            }
        }

        private void Queue_ItemCanceled(IMakeItem makeItem)
        {
            RemoveItem(makeItem.Id);
        }

        private void Queue_ItemFinished(IMakeItem makeItem)
        {
            RemoveItem(makeItem.Id);
        }

        private void Queue_ItemReleased(IMakeItem makeItem)
        {
            // Released and started events skip the ShouldConsiderItem filter, so they create a
            // record if none exists.
            AddOrUpdateItem(makeItem);
        }

        private void Queue_ItemStarted(IMakeItem makeItem)
        {
            AddOrUpdateItem(makeItem);
        }

        private void Queue_ItemStatusChanged(IMakeItem makeItem, Status status)
        {
            // Status changes are acted on only for recalled items. For those, the filter decides
            // whether the item is re-added or dropped.
            if (makeItem.IsRecalled)
            {
                if (ShouldConsiderItem(makeItem))
                {
                    AddOrUpdateItem(makeItem);
                }
                else
                {
                    RemoveItem(makeItem.Id);
                }
            }
        }

        private void AddOrUpdateItem(IMakeItem makeItem)
        {
            // For an existing record only the status flags are refreshed. The ingredient map is
            // kept, and Changed fires even if nothing differs.
            if (_items.TryGetValue(makeItem.Id, out var item))
            {
                item.Status = makeItem.Status;
                item.IsReleased = makeItem.IsReleased;
                item.IsCanceled = makeItem.IsCanceled;
            }
            else
            {
                _items[makeItem.Id] = CreateItem(makeItem);
            }

            Notify();
        }

        private void RemoveItem(Guid makeItemId)
        {
            // Changed fires only when a record was actually removed, so repeated cancel or finish
            // events for the same id notify once.
            if (_items.TryRemove(makeItemId, out var _))
            {
                Notify();
            }
        }

        /// <summary>
        /// The calculator runs only here, so an item's ingredient quantities are fixed from the
        /// moment its record is created.
        /// </summary>
        private KeyIngredientItemRecord CreateItem(IMakeItem makeItem)
        {
            return new(
                makeItem.Status,
                makeItem.IsReleased,
                makeItem.IsCanceled,
                _keyIngredientCalculator.Calculate(makeItem));
        }

        private void Notify()
        {
            // Subscribers run synchronously on whatever thread raised the queue event.
            Changed?.Invoke();
        }

        #region Definitions

        /// <summary>
        /// Status and flags are settable so AddOrUpdateItem can update a record in place, while the
        /// ingredient map is init-only.
        /// </summary>
        internal sealed record KeyIngredientItemRecord(
            Status status,
            bool isReleased,
            bool isCanceled,
            IReadOnlyDictionary<int, int> keyIngredientCounts)
        {
            public Status Status { get; set; } = status;
            public bool IsReleased { get; set; } = isReleased;
            public bool IsCanceled { get; set; } = isCanceled;
            public IReadOnlyDictionary<int, int> KeyIngredientCounts { get; init; } = keyIngredientCounts;
        }

        /// <summary>
        /// Counts are settable so CalculateCounts can accumulate into them. Each call builds fresh
        /// instances, so results from separate calls are independent.
        /// </summary>
        internal sealed record KeyIngredientCount
        {
            public int KeyIngredient { get; init; }
            public int BacklogCount { get; set; }
            public int ReleasedCount { get; set; }
            public int InProgressCount { get; set; }

            public KeyIngredientCount(int keyIngredient, int backlogCount, int releasedCount, int inProgressCount)
            {
                KeyIngredient = keyIngredient;
                BacklogCount = backlogCount;
                ReleasedCount = releasedCount;
                InProgressCount = inProgressCount;
            }
        }

        #endregion
    }
}
