using System.Collections.Concurrent;
using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// Calculates the average time that make items on a station take, based on
/// items that have finished being made, while allowing the calculation time
/// to be overridden so that previous averages can be determined.
/// </summary>
internal class AverageMakeTimeCalculator : IAverageMakeTimeCalculator
{
    /// <summary>
    /// Default look-back window, in minutes, of history considered by
    /// <see cref="Calculate"/> when no explicit window is provided.
    /// </summary>
    internal const int DefaultHistoryMinutes = 30;

    private readonly IState _state;
    private readonly int _station;
    private readonly IMakeQueue _queue;

    /// <summary>
    /// Cache of make items that are eligible to contribute to the average
    /// calculation (finished and not canceled). Kept up to date via queue
    /// events so that calculation does not have to query all make items from
    /// the state and filter them on every call.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, IMakeItem> _items;

    /// <summary>
    /// Creates a new average make time calculator.
    /// </summary>
    /// <param name="state">The state containing the make queues.</param>
    /// <param name="station">The station to calculate averages for.</param>
    public AverageMakeTimeCalculator(IState state, int station)
    {
        _state = state;
        _station = station;

        // The queue is fetched once and its events hold a reference to this instance, so Dispose
        // must run to detach them or the queue keeps the calculator alive.
        _queue = _state.GetMakeQueue(_station, true);

        // Seed the cache with items that are already eligible.
        _items = new ConcurrentDictionary<Guid, IMakeItem>(
            _queue.GetItems()
                .Where(ShouldConsiderItem)
                .ToDictionary(i => i.Id));

        // Keep the cache fresh as the station's queue changes.
        _queue.QueueChanged += Queue_QueueChanged;
        _queue.ItemCanceled += Queue_ItemCanceled;
        _queue.ItemStatusChanged += Queue_ItemStatusChanged;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        _queue.QueueChanged -= Queue_QueueChanged;
        _queue.ItemCanceled -= Queue_ItemCanceled;
        _queue.ItemStatusChanged -= Queue_ItemStatusChanged;
    }

    /// <summary>
    /// Fires when an item is added to or removed from the station's queue.
    /// </summary>
    private void Queue_QueueChanged(CollectionChangeType change, IMakeItem makeItem)
    {
        // Items added before they finish are skipped here; they enter the cache later through a
        // status change.
        if (change == CollectionChangeType.ItemAdded && ShouldConsiderItem(makeItem))
        {
            _items[makeItem.Id] = makeItem;
        }
        else if (change == CollectionChangeType.ItemRemoved)
        {
            // Removal ignores eligibility; TryRemove is a no-op when the item was never cached.
            _items.TryRemove(makeItem.Id, out _);
        }
    }

    /// <summary>
    /// Fires when an item is canceled before being made, making it ineligible.
    /// </summary>
    private void Queue_ItemCanceled(IMakeItem makeItem)
    {
        _items.TryRemove(makeItem.Id, out _);
    }

    /// <summary>
    /// Fires when an item's status changes, e.g. when it finishes being made.
    /// </summary>
    private void Queue_ItemStatusChanged(IMakeItem makeItem, Status status)
    {
        // A status change can move an item in either direction, so ineligible items are removed as
        // well as eligible ones added.
        if (ShouldConsiderItem(makeItem))
        {
            _items[makeItem.Id] = makeItem;
        }
        else
        {
            _items.TryRemove(makeItem.Id, out _);
        }
    }

    /// <inheritdoc />
    public bool ShouldConsiderItem(IMakeItem makeItem)
    {
        return makeItem.IsFinished && !makeItem.IsCanceled;
    }

    /// <inheritdoc />
    public int Calculate(DateTimeOffset time, int historyMinutes = DefaultHistoryMinutes)
    {
        // The window is half-open [cutoff, time). With time 12:30 and 30 minutes, cutoff is 12:00,
        // and an item finished exactly at 12:30 is excluded.
        var cutoff = time.AddMinutes(-historyMinutes);
        long totalSeconds = 0;
        int count = 0;

        foreach (var makeItem in _items.Values)
        {
            // The cache holds exactly the items that are finished and not
            // canceled, so all that remains is the time filtering.
            if (makeItem.StartedTime is DateTimeOffset startedTime &&
                makeItem.FinishedTime is DateTimeOffset finishedTime &&
                finishedTime >= cutoff &&
                finishedTime < time)
            {
                // Each duration is truncated to whole seconds before summing; the long total
                // avoids int overflow over many items.
                totalSeconds += (long)(finishedTime - startedTime).TotalSeconds;
                count++;
            }
        }

        if (count == 0)
        {
            return 0;
        }

        // Integer division truncates, so durations of 60, 61 and 61 seconds average to 60. An
        // empty window returns 0 rather than dividing by zero.
        return (int)(totalSeconds / count);
    }
}
