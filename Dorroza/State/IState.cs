using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State;

/// <summary>
/// Root of the live kitchen state. GetExpoQueue, GetFulfillmentQueue and GetMakeQueue create the
/// queue by default when it is missing, while the internal getters default to not creating it.
/// </summary>
public interface IState
{
    /// <summary>
    /// Current daypart.
    /// </summary>
    /// <remarks>
    /// Updates with the DayPartChanged event.
    /// </remarks>
    int? DayPart { get; }

    /// <summary>
    /// Current daypart id.
    /// </summary>
    /// <remarks>
    /// Updates with the DayPartChanged event.
    /// </remarks>
    Guid? DayPartId { get; }

    /// <summary>
    /// Shared lock for the state. Hold it while reading several values that need to agree with each
    /// other.
    /// </summary>
    Lock LockObject { get; }

    /// <summary>
    /// Event triggered when database state is loaded in full.
    /// </summary>
    event Action? StateLoaded;

    /// <summary>
    /// Event triggered when daypart changes.
    /// </summary>
    event Action<Guid>? DayPartChanged;

    /// <summary>
    /// Event triggered when orders are added.
    /// </summary>
    event Action<CollectionChangeType, IOrder>? OrderListChanged;

    /// <summary>
    /// Event triggered when order timing is manipulated.
    /// </summary>
    event Action<RecalculateOrderTimingTrigger>? RecalculateOrderTimingNeeded;

    /// <summary>
    /// Gets daypart.
    /// </summary>
    /// <param name="dayPartId"></param>
    /// <returns></returns>
    IDayPart GetDayPart(Guid dayPartId);

    /// <summary>
    /// Gets expo queue.
    /// </summary>
    /// <param name="station"></param>
    /// <returns></returns>
    IExpoQueue GetExpoQueue(int station, bool createIfMissing = true);

    /// <summary>
    /// Gets fulfillment queue.
    /// </summary>
    /// <param name="station"></param>
    /// <returns></returns>
    IFulfillmentQueue GetFulfillmentQueue(int station, bool createIfMissing = true);
    
    /// <summary>
    /// Gets production queue.
    /// </summary>
    /// <param name="station"></param>
    /// <returns></returns>
    IMakeQueue GetMakeQueue(int station, bool createIfMissing = true);

    /// <summary>
    /// Gets order.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IOrder GetOrder(Guid id);

    /// <summary>
    /// Strict copy of collection of orders.
    /// </summary>
    /// <returns></returns>
    IReadOnlyList<IOrder> GetOrders();

    /// <summary>
    /// Gets station.
    /// </summary>
    /// <param name="station"></param>
    /// <returns></returns>
    IStation GetStation(int station);

    /// <summary>
    /// Gets all stations.
    /// </summary>
    /// <returns></returns>
    IReadOnlyList<IStation> GetStations();

    /// <summary>
    /// Enumerates dayparts by applying filters, sorting, then calls back with each daypart.
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <param name="filter"></param>
    /// <param name="sort"></param>
    /// <param name="callback"></param>
    void IterateDayParts<TKey>(
        Func<IDayPart, bool> filter,
        Func<IDayPart, TKey> sort,
        Action<IDayPart> callback);

    /// <summary>
    /// Enumerates INTERNAL items by applying filters, sorting, then calls back with each item.
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <param name="filter"></param>
    /// <param name="sort"></param>
    /// <param name="callback"></param>
    void IterateExpoItems<TKey>(Func<IExpoItem, bool> filter, Func<IExpoItem, TKey> sort, Action<IExpoItem> callback);

    /// <summary>
    /// Enumerates INTERNAL items by applying filters, sorting, then calls back with each item.
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <param name="filter"></param>
    /// <param name="sort"></param>
    /// <param name="callback"></param>
    void IterateMakeItems<TKey>(Func<IMakeItem, bool> filter, Func<IMakeItem, TKey> sort, Action<IMakeItem> callback);

    /// <summary>
    /// Enumerates IORDERS by applying filters, sorting, then calls back with each order.
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <param name="filter"></param>
    /// <param name="sort"></param>
    /// <param name="callback"></param>
    void IterateOrders<TKey>(Func<IOrder, bool> filter, Func<IOrder, TKey> sort, Action<IOrder> callback);

    /// <summary>
    /// Wait for a condition be met or time to expire.
    /// </summary>
    /// <param name="condition"></param>
    /// <param name="maxWaitMilliseconds"></param>
    /// <returns>
    /// True when condition is met, otherwise false.
    /// </returns>
    public Task<bool> WaitForConditionAsync(Func<bool> condition, int maxWaitMilliseconds = 5000);
}
