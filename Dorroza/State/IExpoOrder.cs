using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Represents a collection of items that are expedited.
/// </summary>
public interface IExpoOrder
{
    /// <summary>
    /// Device that canceled.
    /// </summary>
    int? CanceledDevice { get; }

    /// <summary>
    /// Time canceled.
    /// </summary>
    DateTimeOffset? CanceledTime { get; }

    /// <summary>
    /// Number used to identify destination. Goes to main display and printer. As opposed to DestinationName, which is only used for notifications.
    /// </summary>
    int? DestinationNumber { get; }

    /// <summary>
    /// Human readable name used to identify destination.
    /// </summary>
    string DestinationName { get; }

    /// <summary>
    /// Current time expo is expected to be finished.
    /// </summary>
    DateTimeOffset ExpectedFinishTime { get; }

    /// <summary>
    /// Current time expo is expected to be released.
    /// </summary>
    DateTimeOffset ExpectedReleaseTime { get; }

    /// <summary>
    /// Device that finished the expo.
    /// </summary>
    int? FinishedDevice { get; }

    /// <summary>
    /// Time expo was finished.
    /// </summary>
    DateTimeOffset? FinishedTime { get; }

    /// <summary>
    /// Fulfillment batches that the expo is a part of.
    /// </summary>
    IReadOnlyList<IFulfillmentBatch> FulfillmentBatches { get; }

    /// <summary>
    /// Id of expo order.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// The expo was canceled.
    /// </summary>
    bool IsCanceled { get; }

    /// <summary>
    /// All items in the expo are fulfillment only.
    /// </summary>
    bool IsExpoOnly { get; }

    /// <summary>
    /// Expo has been finished started.
    /// </summary>
    bool IsFinished { get; }

    /// <summary>
    /// Expo was recalled after being finished.
    /// </summary>
    bool IsRecalled { get; }

    /// <summary>
    /// Expo has been released.
    /// </summary>
    bool IsReleased { get; }

    /// <summary>
    /// Expo has been started.
    /// </summary>
    bool IsStarted { get; }

    /// <summary>
    /// Items that will be expedited.
    /// </summary>
    IReadOnlyList<IExpoItem> Items { get; }

    /// <summary>
    /// Human readable name used to identify order.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Reference to full order.
    /// </summary>
    IOrder Order { get; }

    /// <summary>
    /// Station where the expo was originally released to.
    /// </summary>
    int OriginalStation { get; }

    /// <summary>
    /// Count of how many times an item was printed.
    /// </summary>
    public int PrintCount { get; }

    /// <summary>
    /// Event used to initiate a print.
    /// </summary>
    PrintTrigger PrintTrigger { get; }

    /// <summary>
    /// Time expo was recalled.
    /// </summary>
    DateTimeOffset? RecalledTime { get; }

    /// <summary>
    /// Time expo was released.
    /// </summary>
    DateTimeOffset? ReleasedTime { get; }

    /// <summary>
    /// Time expo was started.
    /// </summary>
    DateTimeOffset? StartedTime { get; }

    /// <summary>
    /// Station the make item was released.
    /// </summary>
    int Station { get; }

    /// <summary>
    /// Status of the expo.
    /// </summary>
    Status Status { get; }

    /// <summary>
    /// Event triggered for notifications of changes.
    /// </summary>
    event Action<IExpoOrder, ExpoOrderChangeType> Changed;
    /// <summary>
    /// Get fulfillment batch by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IFulfillmentBatch GetFulfillmentBatch(Guid id);

    /// <summary>
    /// Get the fulfillment batch eligible expo items.
    /// </summary>
    /// <returns></returns>
    IReadOnlyList<Guid> GetFulfillmentBatchEligibleItems();

    /// <summary>
    /// Get expo item by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IExpoItem GetItem(Guid id);
}
