using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Represents all items released to a station's production.
/// </summary>
public interface IMakeQueue
{
    /// <summary>
    /// Total quantity waiting to be produced.
    /// </summary>
    int BacklogCount { get; }

    /// <summary>
    /// Total quantity finished.
    /// </summary>
    int FinishedCount { get; }

    /// <summary>
    /// Total quantity in progress.
    /// </summary>
    int InProgressCount { get; }

    /// <summary>
    /// Total quantity released.
    /// </summary>
    int ReleasedCount { get; }

    /// <summary>
    /// Station the queue is for.
    /// </summary>
    int Station { get; }

    /// <summary>
    /// Event triggered when collection of item changes.
    /// </summary>
    event Action<CollectionChangeType, IMakeItem> QueueChanged;

    /// <summary>
    /// Next item is changed by timing.
    /// </summary>
    event Action<IMakeItem, Status> ItemStatusChanged;

    /// <summary>
    /// Gets an item from the queue by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IMakeItem GetItem(Guid id);

    /// <summary>
    /// Gets a collection of items on the queue.
    /// </summary>
    /// <returns></returns>
    /// <remarks>
    /// Method returns collection synchronously, the collection is threadsafe.
    /// </remarks>
    IReadOnlyList<IMakeItem> GetItems();

    /// <summary>
    /// Items on this queue filtered by the given status, for example only Backlog items.
    /// </summary>
    IReadOnlyList<IMakeItem> GetItems(Status status);

    /// <summary>
    /// Event triggered when item timing has expired.
    /// </summary>
    event Action<IMakeItem> ItemCanceled;

    /// <summary>
    /// Event triggered when item cooking has completed.
    /// </summary>
    event Action<IMakeItem> ItemFinished;

    /// <summary>
    /// Event triggered when item is rejected.
    /// </summary>
    event Action<IMakeItem> ItemRejected;

    /// <summary>
    /// Event triggered when item starts GuestTiming.
    /// </summary>
    /// <remarks>
    /// This is when the item enters the expo queue.
    /// </remarks>
    event Action<IMakeItem> ItemReleased;

    /// <summary>
    /// Event triggered when an item has started.
    /// </summary>
    event Action<IMakeItem> ItemStarted;
}
