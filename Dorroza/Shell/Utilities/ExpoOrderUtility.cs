/*
 * Answers yes/no questions about the items of an expo order; an empty item list gives false for
 * every check. The three Make checks skip canceled and expo-only items, while HasUnapprovedItems
 * skips only canceled ones. So an unapproved expo-only item counts there but not in
 * HasUnapprovedMakeItems.
 */
using System.Linq;
using Dorroza.State;

namespace Dorroza.Shell.Utilities;

internal class ExpoOrderUtility : IExpoOrderUtility
{
    public bool HasUnapprovedMakeItems(IExpoOrder expoOrder)
    {
        return expoOrder.Items.Any(i => i.OrderItem.OrderItemReview.Status != OrderItemReviewStatus.Approved && !i.IsCanceled && !i.IsExpoOnly);
    }

    public bool HasUnfinishedMakeItems(IExpoOrder expoOrder)
    {
        return expoOrder.Items.Any(i => i.MakeStatus != Status.Finished && !i.IsCanceled && !i.IsExpoOnly);
    }

    public bool HasUnstartedMakeItems(IExpoOrder expoOrder)
    {
        return expoOrder.Items.Any(i => !i.IsStarted && !i.IsCanceled && !i.IsExpoOnly);
    }

    public bool HasUnapprovedItems(IExpoOrder expoOrder)
    {
        return expoOrder.Items.Any(i => i.OrderItem.OrderItemReview.Status != OrderItemReviewStatus.Approved && !i.IsCanceled);
    }
}
