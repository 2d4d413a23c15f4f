/*
 * Applies expo review decisions (approve, reject, reset) to an order item's shared review and
 * keeps the related make item in step. A rejection also rejects the make item held by the step
 * just before the expo step. Approving a rejected item, or finishing a rejected make item, resets
 * the review first. Each decision is passed to the item handler, whose MakeItemFinished event lets
 * this class react when make items finish.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Processing;

// No interfaces since internal to the library.
#pragma warning disable CA1812

//------------------------------------------------------------------------------
internal class ReviewStatusHandler : IReviewStatusHandler
{
    private readonly IActivityTracker _activityTracker;
    private readonly IItemHandler _itemHandler;

    //--------------------------------------------------------------------------

    public ReviewStatusHandler(IItemHandler itemHandler, IActivityTracker activityTracker)
    {
        _activityTracker = activityTracker;
        _itemHandler = itemHandler;

        // From construction on, every MakeItemFinished raised by the item handler calls back into
        // this handler.
        _itemHandler.MakeItemFinished += ItemHandler_MakeItemFinished;
    }

    //--------------------------------------------------------------------------

    public void AcknowledgeRejection(IMakeItemInternal makeItem, ICommandContext context)
    {
        // Only a rejected make item whose rejection is not yet acknowledged changes; other calls
        // return silently, so repeated acknowledgements do nothing.
        if (!makeItem.IsRejected || makeItem.RejectionAcknowledged)
        {
            return;
        }

        makeItem.AcknowledgeRejection();
    }

    //--------------------------------------------------------------------------

    public void Approve(IExpoItemInternal expoItem, bool finishMakeItems, ICommandContext context)
    {
        var review = expoItem.OrderItemInternal.OrderItemReviewInternal;

        // Approving an already approved review does nothing, so the item handler is not notified a
        // second time.
        if (review.Status == OrderItemReviewStatus.Approved)
        {
            return;
        }

        // Coming from Rejected, the review is first reset through the prior make item's expo step,
        // raising one status change, and is then approved, raising another.
        if (review.Status == OrderItemReviewStatus.Rejected)
        {
            ResetMakeItem(expoItem);
        }

        review.Approve();
        expoItem.RaiseReviewStatusChanged();

        _itemHandler.OnApproved(expoItem, finishMakeItems, context);
    }

    //--------------------------------------------------------------------------

    public void Reject(IExpoItemInternal expoItem, int station, int? reason, ICommandContext context)
    {
        var review = expoItem.OrderItemInternal.OrderItemReviewInternal;

        if (review.Status == OrderItemReviewStatus.Rejected)
        {
            return;
        }

        // The review records the rejecting station, the reason and the command's creation time.
        review.Reject(station, reason, context.Created);
        expoItem.RaiseReviewStatusChanged();

        // The cast requires the step before this expo item to hold a make item; any other item
        // throws InvalidCastException.
        var makeItem = GetPriorMakeItem(expoItem);
        makeItem.Reject();

        // The item handler is notified before the activity tracker records the rejection.
        _itemHandler.OnRejected(expoItem, makeItem);
        _activityTracker.OnExpoItemRejected(expoItem);
    }

    //--------------------------------------------------------------------------

    public void Reset(IExpoItemInternal expoItem, ICommandContext context)
    {
        var review = expoItem.OrderItemInternal.OrderItemReviewInternal;

        // A review with no status is left alone and no change is raised.
        if (review.Status == OrderItemReviewStatus.None)
        {
            return;
        }

        review.Reset();
        expoItem.RaiseReviewStatusChanged();

        _itemHandler.OnReviewReset(expoItem);
    }

    //--------------------------------------------------------------------------

    private static IExpoItemInternal GetExpoItem(IMakeItemInternal makeItem)
        => (IExpoItemInternal)makeItem.OrderItemInternal.WorkflowInternal.GetExpoStep().StationItem;

    //--------------------------------------------------------------------------

    private static IMakeItemInternal GetPriorMakeItem(IExpoItemInternal expoItem)
        => (IMakeItemInternal)expoItem.OrderItemInternal.WorkflowInternal.GetPriorStep(expoItem).StationItem;

    //--------------------------------------------------------------------------

    private static void ResetMakeItem(IExpoItemInternal expoItem)
        => ResetMakeItem(GetPriorMakeItem(expoItem));

    //--------------------------------------------------------------------------

    private static void ResetMakeItem(IMakeItemInternal makeItem)
    {
        // The expo item comes from the workflow's expo step, so the reset applies to the review
        // that belongs to the make item's order item.
        var expoItem = GetExpoItem(makeItem);

        expoItem.OrderItemInternal.OrderItemReviewInternal.Reset();
        expoItem.RaiseReviewStatusChanged();
    }

    //--------------------------------------------------------------------------

    private void ItemHandler_MakeItemFinished(IMakeItemInternal makeItem)
    {
        // Only a rejected make item finishing resets the review; finishes of make items that were
        // not rejected leave it unchanged.
        if (!makeItem.IsRejected)
        {
            return;
        }

        ResetMakeItem(makeItem);
    }
}
