using System;
using System.Collections.Generic;
using Dorroza.State.Commands;

namespace Dorroza.State;

/// <summary>
/// Internal state with mutators and command handling. Clear removes all data, so it is followed by
/// a reload and then RaiseLoaded.
/// </summary>
internal interface IStateInternal : IState
{
    /// <summary>
    /// Current daypart.
    /// </summary>
    IDayPartInternal? DayPartInternal { get; }

    /// <summary>
    /// Adds a day part to the state.
    /// </summary>
    /// <param name="station"></param>
    void AddDayPart(IDayPartInternal dayPart);

    /// <summary>
    /// Adds an order at the service level.
    /// </summary>
    /// <param name="order"></param>
    void AddOrder(IOrderInternal order);

    /// <summary>
    /// Remove all data. Used to prepare for reloading data from the database.
    /// </summary>
    void Clear();

    /// <summary>
    /// Get internal collection of daypart objects.
    /// </summary>
    /// <returns></returns>
    IReadOnlyList<IDayPartInternal> GetDayParts();

    /// <summary>
    /// Gets INTERNAL expo queue.
    /// </summary>
    /// <param name="station"></param>
    /// <returns></returns>
    IExpoQueueInternal GetExpoQueueInternal(int station, bool createIfMissing = false);

    /// <summary>
    /// Gets INTERNAL fulfillment queue.
    /// </summary>
    /// <param name="station"></param>
    /// <returns></returns>
    IFulfillmentQueueInternal GetFulfillmentQueueInternal(int station, bool createIfMissing = false);

    /// <summary>
    /// Gets INTERNAL production queue.
    /// </summary>
    /// <param name="station"></param>
    /// <returns></returns>
    IMakeQueueInternal GetMakeQueueInternal(int station, bool createIfMissing = false);

    /// <summary>
    /// Gets INTERNAL order.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IOrderInternal GetOrderInternal(Guid id);

    /// <summary>
    /// Strict INTERNAL copy of collection of orders.
    /// </summary>
    /// <returns></returns>
    IReadOnlyList<IOrderInternal> GetOrdersInternal();

    /// <summary>
    /// Gets INTERNAL station.
    /// </summary>
    /// <param name="station"></param>
    /// <returns></returns>
    IStationInternal GetStationInternal(int station);

    /// <summary>
    /// Process commands from the queue.
    /// </summary>
    void HandleCommand(ICommand command, ICommandContext context);

    /// <summary>
    /// Event triggered when database state is loaded in full.
    /// </summary>
    void RaiseLoaded();

    /// <summary>
    /// Event triggered when database changes should trigger orders to have timing recalculated.
    /// </summary>
    void RaiseRecalculateOrderTimingNeeded(RecalculateOrderTimingTrigger trigger);

    /// <summary>
    /// Remove a daypart to the state.
    /// </summary>
    /// <param name="station"></param>
    void RemoveDayPart(IDayPartInternal dayPart);

    /// <summary>
    /// Removes an order from the System Orders collection.
    /// </summary>
    /// <param name="order"></param>
    void RemoveOrder(IOrderInternal order);

    /// <summary>
    /// Sets the current daypart.
    /// </summary>
    /// <param name="dayPart"></param>
    void SetDayPart(IDayPartInternal dayPart);

    /// <summary>
    /// Used to batch update all stations at load.
    /// </summary>
    /// <param name="stations"></param>
    void SetStations(IEnumerable<StationInfo> stations);

    /// <summary>
    /// Updates an existing station or creates it if it doesn't exist.
    /// </summary>
    /// <param name="station"></param>
    void UpdateStation(StationInfo stationInfo);
}
