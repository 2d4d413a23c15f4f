using System;
using System.Collections.Generic;

namespace Dorroza.State;

#nullable enable

/// <summary>
/// Internal make item with state transitions and events. The events are nullable, so raising code
/// has to allow for no subscribers. Recall, Resume and AcknowledgeRejection reverse or settle
/// earlier transitions.
/// </summary>
internal interface IMakeItemInternal : IMakeItem, IProductionItem, IStationItem, IProductionItemInternal, IStationItemModifierParent
{
    /// <summary>
    /// Station that the item was finished at.
    /// </summary>
    int? FinishedStation { get; }

    /// <summary>
    /// Access to modifiers.
    /// </summary>
    new IReadOnlyList<IStationItemModifierInternal> Modifiers { get; }

    /// <summary>
    /// The item was previously rejected during milestone review.
    /// </summary>
    bool WasPreviouslyRejected { get; }

    #region INTERNAL EVENTS

    /// <summary>
    /// Event triggered when item timing has expired.
    /// </summary>
    event Action<IMakeItemInternal>? ItemCanceled;

    /// <summary>
    /// Event triggered when item cooking has completed.
    /// </summary>
    event Action<IMakeItemInternal>? ItemFinished;

    /// <summary>
    /// Event triggered when item is rejected.
    /// </summary>
    event Action<IMakeItemInternal>? ItemRejected;

    /// <summary>
    /// Event triggered when an item has started.
    /// </summary>
    event Action<IMakeItemInternal, bool>? ItemStarted;

    /// <summary>
    /// Event triggered when item status changes.
    /// </summary>
    event Action<IMakeItemInternal, Status, Status>? StatusChanged;

    #endregion

    /// <summary>
    /// Acknowledgement of reject.
    /// </summary>
    void AcknowledgeRejection();

    /// <summary>
    /// Updates the print count.
    /// </summary>
    void CapturePrint(DateTimeOffset time);

    /// <summary>
    /// Restores a finished item to its prior state.
    /// </summary>
    void Recall(DateTimeOffset time);

    /// <summary>
    /// Reject the item.
    /// </summary>
    void Reject();

    /// <summary>
    /// Releases the item from the backlog.
    /// </summary>
    void Release(DateTimeOffset time, bool autoStartItem);

    /// <summary>
    /// Resume item that has been canceled.
    /// </summary>
    void Resume();

    /// <summary>
    /// Set expected timing (used to manage timing restrictions).
    /// </summary>
    /// <param name="release"></param>
    /// <param name="start"></param>
    /// <param name="finish"></param>
    void SetExpectedTimes(DateTimeOffset? release, DateTimeOffset? start, DateTimeOffset? finish);

    /// <summary>
    /// Marks the item as being at the step it's intended for.
    /// </summary>
    /// <param name="isCurrentStep"></param>
    void SetIsCurrentStep(bool isCurrentStep);

    /// <summary>
    /// Sets the station to the destination station.
    /// </summary>
    /// <param name="toStation"></param>
    void SetStation(int toStation);

    /// <summary>
    /// Starts production.
    /// </summary>
    void Start(DateTimeOffset time);
}
