using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Single production unit released to a make station. Quantity counts identical units, and Step is
/// its position in the order item's workflow. Order holds the order Id rather than a reference, so
/// callers resolve it through the state.
/// </summary>
public interface IMakeItem : IProductionItem, IStationItem
{
    /// <summary>
    /// Start automatically as soon as released.
    /// </summary>
    bool AutoStartItem { get; }

    /// <summary>
    /// Device that canceled the item. Can be null when taken off the queue by the system (to be replaced by longer queue position)
    /// </summary>
    int? CanceledDevice { get; }

    /// <summary>
    /// Time item was canceled.
    /// </summary>
    DateTimeOffset? CanceledTime { get; }

    /// <summary>
    /// The time the item is expected to finish.
    /// </summary>
    DateTimeOffset ExpectedFinishTime { get; }

    /// <summary>
    /// The time the item is expected to release (out of backlog).
    /// </summary>
    DateTimeOffset ExpectedReleaseTime { get; }

    /// <summary>
    /// The time the item is expected to start production.
    /// </summary>
    DateTimeOffset ExpectedStartTime { get; }

    /// <summary>
    /// Device that finished the item.
    /// </summary>
    int? FinishedDevice { get; }

    /// <summary>
    /// Time item was finished.
    /// </summary>
    DateTimeOffset? FinishedTime { get; }

    /// <summary>
    /// Id of the item.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// Item was canceled.
    /// </summary>
    bool IsCanceled { get; }

    /// <summary>
    /// Item is at the current step.
    /// </summary>
    bool IsCurrentStep { get; }

    /// <summary>
    /// Item has been finished.
    /// </summary>
    bool IsFinished { get; }

    /// <summary>
    /// Item is at the first step.
    /// </summary>
    bool IsFirstStep { get; }

    /// <summary>
    /// Item is specific to a station item.
    /// </summary>
    bool IsModifier { get; }

    /// <summary>
    /// Item was recalled.
    /// </summary>
    bool IsRecalled { get; }

    /// <summary>
    /// Item was rejected.
    /// </summary>
    bool IsRejected { get; }

    /// <summary>
    /// Item has been started.
    /// </summary>
    bool IsStarted { get; }

    /// <summary>
    /// Collection of modifiers that are groomed to a station level.
    /// </summary>
    IReadOnlyList<IStationItemModifier> Modifiers { get; }

    /// <summary>
    /// Name used for destinations.
    /// </summary>
    /// <remarks>
    /// Enables an item to be created separate from a menu item, such as a common print/display name for otherwise distinct menu items.
    /// </remarks>
    string Name { get; }

    /// <summary>
    /// The order the item is part of.
    /// </summary>
    Guid Order { get; }

    /// <summary>
    /// Count of how many times an item was printed.
    /// </summary>
    public int PrintCount { get; }

    /// <summary>
    /// Event used to initiate a print.
    /// </summary>
    PrintTrigger PrintTrigger { get; }

    /// <summary>
    /// Quantity of how many of the same item.
    /// </summary>
    int Quantity { get; }

    /// <summary>
    /// Time item was recalled.
    /// </summary>
    DateTimeOffset? RecalledTime { get; }

    /// <summary>
    /// Rejection has been acknowledged.
    /// </summary>
    bool RejectionAcknowledged { get; }

    /// <summary>
    /// Time item was released.
    /// </summary>
    DateTimeOffset? ReleasedTime { get; }

    /// <summary>
    /// Time item was started.
    /// </summary>
    DateTimeOffset? StartedTime { get; }

    /// <summary>
    /// Current position in the production route.
    /// </summary>
    int Step { get; }

    /// <summary>
    /// Time of most recent sync with provider for values relevant to interface, such as skip and name.
    /// </summary>
    public DateTimeOffset? SyncTime { get; }

    /// <summary>
    /// Event triggered for notifications of update to when events occur.
    /// </summary>
    event Action<IMakeItem, MakeItemChangeType> Changed;
}
