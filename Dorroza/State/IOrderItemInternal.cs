using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Internal order item. Parent is null for a top-level item, and GetRootInternal walks up to that
/// top item.
/// </summary>
internal interface IOrderItemInternal : IOrderItem
{
    /// <summary>
    /// Item has been canceled.
    /// </summary>
    new bool IsCanceled { get; }

    /// <summary>
    /// Item has workflow with only make station items.
    /// </summary>
    new bool IsMakeOnly { get; }

    /// <summary>
    /// Internal access to INTERNAL modifiers.
    /// </summary>
    new IReadOnlyList<IOrderItemInternal> ModifiersInternal { get; }

    /// <summary>
    /// Internal access to INTERNAL parent order.
    /// </summary>
    new IOrderInternal OrderInternal { get; }

    /// <summary>
    /// Internal access to INTERNAL review object.
    /// </summary>
    new IOrderItemReviewInternal OrderItemReviewInternal { get; }

    /// <summary>
    /// Order item's parent item, if it exists.
    /// </summary>
    new IOrderItemInternal? Parent { get; }

    /// <summary>
    /// Internal access to INTERNAL workflow.
    /// </summary>
    new IOrderItemWorkflowInternal WorkflowInternal { get; }

    /// <summary>
    /// Change the status to canceled.
    /// </summary>
    void Cancel(DateTimeOffset time, int? device);

    /// <summary>
    /// Change the status to complete.
    /// </summary>
    void Finish(DateTimeOffset finished, DateTimeOffset received);

    /// <summary>
    /// Gets the group item by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IOrderItemInternal? GetModifier(Guid id);

    /// <summary>
    /// Returns the top-level item of this item's modifier tree; for a top-level item, this is the
    /// item itself.
    /// </summary>
    IOrderItemInternal GetRootInternal();

    /// <summary>
    /// Marks an order as in progress.
    /// </summary>
    void Recall();

    /// <summary>
    /// Change the status to released.
    /// </summary>
    void Release(DateTimeOffset time, bool manual);

    /// <summary>
    /// Mark the order as in progress.
    /// </summary>
    void Resume();

    /// <summary>
    /// Update the expected times, such as from GroupProcessing.
    /// </summary>
    void SetExpectedTimes(DateTimeOffset? release, DateTimeOffset? start, DateTimeOffset? finish);

    /// <summary>
    /// Change the status to started.
    /// </summary>
    void Start(DateTimeOffset time);
}
