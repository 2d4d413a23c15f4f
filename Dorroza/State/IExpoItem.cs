/*
 * Read-only view of one item at an expo station. It exposes the parent expo order and order, along
 * with lifecycle times and flags for release, start, finish and cancel. It also carries a separate
 * make status, the fulfillment batch, modifiers and timing totals.
 */
namespace Dorroza.State;

using System;
using System.Collections.Generic;

public interface IExpoItem : IProductionItem, IStationItem
{
    DateTimeOffset? CanceledTime { get; }

    int? CanceledDevice { get; }

    IExpoOrder ExpoOrder { get; }

    DateTimeOffset? FinishedTime { get; }

    Guid? FulfillmentBatch { get; }

    Guid Id { get; }

    bool IsCanceled { get; }

    bool IsExpoOnly { get; }

    bool IsFinished { get; }

    bool IsModifier { get; }

    bool IsStarted { get; }

    bool LastMakeItemStarted { get; }

    Status MakeStatus { get; }

    DateTimeOffset? MakeFinishedTime { get; }

    IReadOnlyList<IStationItemModifier> Modifiers { get; }

    string? Name { get; }

    Guid Order { get; }

    IMakeItem? PriorMakeItem { get; }

    int Quantity { get; }

    DateTimeOffset? ReleasedTime { get; }

    DateTimeOffset? StartedTime { get; }

    int Step { get; }

    DateTimeOffset? SyncTime { get; }

    int TotalDuration { get; }

    /// <summary>
    /// Each raise passes the item together with the kind of change from ExpoItemChangeType.
    /// </summary>
    event Action<IExpoItem, ExpoItemChangeType> Changed;
}
