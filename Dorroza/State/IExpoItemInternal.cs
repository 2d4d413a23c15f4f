/*
 * Mutating side of an expo item used inside the state. It covers batch assignment, release, start,
 * and recall and resume with optional make items. It also covers make status and time updates,
 * station moves and change notifications.
 */
namespace Dorroza.State;

using System;
using System.Collections.Generic;

internal interface IExpoItemInternal : IExpoItem, IProductionItemInternal, IStationItemModifierParent
{
    IExpoOrderInternal ExpoOrderInternal { get; }

    /// <summary>
    /// Hides the public Modifiers list with the internal modifier type.
    /// </summary>
    new IReadOnlyList<IStationItemModifierInternal> Modifiers { get; }

    event Action<Status>? StatusChanged;

    void AssignFulfillmentBatch(Guid fulfillmentBatch, DateTimeOffset time);

    void ClearFulfillmentBatch();

    void RaiseReviewStatusChanged();

    void Recall(bool includeMake);

    void Release(DateTimeOffset time);

    void Resume(bool includeMake);

    void SetLastMakeItemStarted();

    void SetMakeFinishedTime(DateTimeOffset? time);

    void SetMakeStatus(Status status, bool notify);

    void SetStation(int toStation);

    void Start(DateTimeOffset time);
}
