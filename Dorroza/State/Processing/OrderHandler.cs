/*
 * Drives order-level state changes from commands and from item-level events. Public methods apply
 * a command to an order or to one of its expo or fulfillment orders, pass it down to items through
 * the item handler, and raise notifications on the change notifier. The constructor subscribes to
 * the item handler's events so that item changes roll up into expo, fulfillment and parent order
 * state. Every change is stamped with the command context's Created, Received and Device values.
 * CheckFinished is the shared roll-up that finishes an order once its expo orders and non-ignored
 * items are finished.
 */
using Dorroza.State.Changes;
using Dorroza.State.Commands;
using System.Linq;

namespace Dorroza.State.Processing;

internal class OrderHandler : IOrderHandler
{
    private readonly IOrderChangeNotifierInternal _changeNotifier;
    private readonly IItemHandler _itemHandler;

    public OrderHandler(IItemHandler itemHandler, IOrderChangeNotifierInternal changeNotifier)
    {
        _changeNotifier = changeNotifier;
        _itemHandler = itemHandler;
        // These handlers call Release, Start, Cancel or CheckFinished, and some of those call back
        // into the item handler, so one command can cascade across items and orders.
        _itemHandler.ExpoItemApproved += ItemHandler_ExpoItemApproved;
        _itemHandler.ExpoItemReleased += ItemHandler_ExpoItemReleased;
        _itemHandler.ExpoItemStarted += ItemHandler_ExpoItemStarted;
        _itemHandler.FulfillmentItemMaking += ItemHandler_FulfillmentItemMaking;
        _itemHandler.FulfillmentItemMade += ItemHandler_FulfillmentItemMade;
        _itemHandler.FulfillmentItemResumed += ItemHandler_FulfillmentItemResumed;
        _itemHandler.MakeItemReleased += ItemHandler_MakeItemReleased;
        _itemHandler.OrderItemCanceled += ItemHandler_OrderItemCanceled;
        _itemHandler.OrderItemFinished += ItemHandler_OrderItemFinished;
    }

    public void Cancel(IOrderInternal order, ICommandContext context)
    {
        // The public cancel also cancels each still-active, non-ignored item; the item-canceled
        // event path passes false instead, because there every item is already canceled or
        // ignored.
        Cancel(order, true, context);
    }

    public void Finish(IExpoOrderInternal expoOrder, ICommandContext context)
    {
        expoOrder.Finish(context.Created, context.Device);
        // The expo order is finished before its items, so any CheckFinished reached while the
        // items finish already counts this expo order as finished; the final CheckFinished covers
        // an order that no item event finished.
        foreach (IExpoItemInternal expoItem in expoOrder.ItemsInternal)
        {
            _itemHandler.Finish(expoItem, context);
        }
        CheckFinished(expoOrder.OrderInternal, context);
    }

    public void Fulfill(IFulfillmentOrderInternal fulfillmentOrder, ICommandContext context)
    {
        fulfillmentOrder.Fulfill(context.Created);
        IOrderInternal order = fulfillmentOrder.OrderInternal;
        // The parent is fulfilled and notified only when its last fulfillment order is fulfilled;
        // with three fulfillment orders, the first two calls leave the order unchanged.
        if (order.FulfillmentOrdersInternal.All(i => i.IsFulfilled))
        {
            order.Fulfill(context.Created, context.Received);
            _changeNotifier.NotifyFulfilled(order, context.Created, context.Device);
        }
    }

    public void OnAdded(IOrderInternal order, ICommandContext context)
    {
        // The received notification goes out before any change the item handler makes for the
        // order's items.
        _changeNotifier.NotifyReceived(order, context.Created, context.Device);
        // Ignored items are never handed to the item handler.
        foreach (IOrderItemInternal orderItem in order.ItemsInternal.Where(i => !i.Ignored))
        {
            _itemHandler.OnAdded(orderItem, context);
        }
        CheckFinished(order, context);
        // An order whose items are all ignored or already finished is finished on arrival, then
        // marked released (not manual) and started directly, without Released or Started
        // notifications.
        if (order.IsFinished)
        {
            order.Release(context.Created, false, context.Received);
            order.Start(context.Created, context.Received);
        }
    }

    public void Ready(IExpoOrderInternal expoOrder, ICommandContext context)
    {
        Ready(expoOrder.OrderInternal, context);
    }

    public void Ready(IFulfillmentOrderInternal fulfillmentOrder, ICommandContext context)
    {
        Ready(fulfillmentOrder.OrderInternal, context);
    }

    public void Ready(IOrderInternal order, ICommandContext context)
    {
        order.Ready(context.Created, context.Received);
        _changeNotifier.NotifyReady(order, context.Created, context.Device);
    }

    public void Recall(IExpoOrderInternal expoOrder, ICommandContext context)
    {
        IOrderInternal order = expoOrder.OrderInternal;
        if (order.FulfillmentOrdersInternal.Count > 0)
        {
            var itemLookup = expoOrder.ItemsInternal.Select(i => i.Id).ToHashSet();
            // Only fulfilled fulfillment orders that share at least one item id with this expo
            // order are recalled; the hash set of expo item ids keeps each lookup constant time.
            foreach (IFulfillmentOrderInternal fulfillmentOrder in order.FulfillmentOrdersInternal.Where(i => i.IsFulfilled))
            {
                if (fulfillmentOrder.ItemsInternal.Any(i => itemLookup.Contains(i.Id)))
                {
                    Recall(fulfillmentOrder, context);
                }
            }
        }
        // The expo order is recalled after its fulfillment orders, then the parent order is
        // un-finished only if it was finished.
        expoOrder.Recall(context.Created);
        Recall(expoOrder.OrderInternal, context);
    }

    public void Recall(IFulfillmentOrderInternal fulfillmentOrder, ICommandContext context)
    {
        fulfillmentOrder.Recall();
        IOrderInternal order = fulfillmentOrder.OrderInternal;
        // Recalling any one fulfillment order unfulfills the whole order, because the order is
        // fulfilled only when all of them are.
        if (order.IsFulfilled)
        {
            order.Unfulfill(context.Created, context.Received);
        }
    }

    public void Release(IExpoOrderInternal expoOrder, bool manual, bool expoOnlyItemsOnly, ICommandContext context)
    {
        // The public release always releases the expo order's items as well; expoOnlyItemsOnly
        // narrows that to expo-only items.
        Release(expoOrder, manual, true, expoOnlyItemsOnly, context);
    }

    public void Update(IOrderInternal order, string table, ICommandContext context)
    {
        order.SetTable(table, context.Created, context.Received);
        _changeNotifier.NotifyUpdated(order, context.Created, context.Device);
    }

    private void Cancel(IOrderInternal order, bool cancelItems, ICommandContext context)
    {
        // Order first, then its expo and fulfillment orders, then its items; the notification
        // follows, and CheckFinished runs last so the cancel can finish the order.
        order.Cancel(context.Created, context.Device, context.Received);
        OnCanceled(order, context);
        if (cancelItems)
        {
            // Items already canceled are skipped, so the item-canceled handler is not re-entered
            // for them.
            foreach (IOrderItemInternal i in order.ItemsInternal.Where(i => !i.IsCanceled && !i.Ignored))
            {
                _itemHandler.Cancel(i, false, context);
            }
        }
        _changeNotifier.NotifyCanceled(order, context.Created, context.Device);
        CheckFinished(order, context);
    }

    private void CheckFinished(IOrderInternal order, ICommandContext context)
    {
        if (order.IsFinished)
        {
            return;
        }
        // Both tests are true for empty collections: an order with no expo orders and only ignored
        // items finishes on the first check.
        if (order.ExpoOrdersInternal.All(i => i.IsFinished) && order.ItemsInternal.All(i => i.Ignored || i.IsFinished))
        {
            order.Finish(context.Created, context.Received);
            _changeNotifier.NotifyFinished(order, context.Created, context.Device);
        }
    }

    private void EnsureReleased(IOrderInternal order, bool manual, ICommandContext context)
    {
        // The guard keeps the Released notification to one per order.
        if (!order.IsReleased)
        {
            order.Release(context.Created, manual, context.Received);
            _changeNotifier.NotifyReleased(order, context.Created, context.Device);
        }
    }

    private void ItemHandler_ExpoItemApproved(IExpoItemInternal expoItem, ICommandContext context)
    {
        // If this is an expo-only item, start the order
        if (expoItem.IsExpoOnly)
        {
            IExpoOrderInternal expoOrder = expoItem.ExpoOrderInternal;
            // The guard stops later approvals from starting the expo order again.
            if (!expoOrder.IsStarted)
            {
                Start(expoOrder, context);
            }
        }
    }

    private void ItemHandler_ExpoItemReleased(IExpoItemInternal expoItem, ICommandContext context)
    {
        IExpoOrderInternal expoOrder = expoItem.ExpoOrderInternal;
        // From context version 6, releasing a non-expo-only item also releases the expo order's
        // other unreleased items, narrowed to expo-only ones by the final true; otherwise only the
        // expo order and parent order are released.
        Release(expoOrder, expoItem.OrderItem.ManuallyReleased, context.Version >= 6 && !expoItem.IsExpoOnly, true, context);
    }

    private void ItemHandler_ExpoItemStarted(IExpoItemInternal expoItem, ICommandContext context)
    {
        if (!expoItem.ExpoOrderInternal.IsStarted)
        {
            Start(expoItem.ExpoOrderInternal, context);
        }
    }

    private void ItemHandler_FulfillmentItemMade(IFulfillmentItemInternal fulfillmentItem)
    {
        IFulfillmentOrderInternal fulfillmentOrder = fulfillmentItem.FulfillmentOrder;
        // The order counts as made only when every item's make status is Finished; with two items,
        // the first Made event changes nothing.
        if (fulfillmentOrder.ItemsInternal.All(i => i.MakeStatus == Status.Finished))
        {
            fulfillmentOrder.Made();
        }
    }

    private void ItemHandler_FulfillmentItemMaking(IFulfillmentItemInternal fulfillmentItem)
    {
        IFulfillmentOrderInternal fulfillmentOrder = fulfillmentItem.FulfillmentOrder;
        if (!fulfillmentOrder.IsMaking)
        {
            fulfillmentOrder.Making();
        }
    }

    private void ItemHandler_FulfillmentItemResumed(IFulfillmentItemInternal fulfillmentItem)
    {
        IFulfillmentOrderInternal fulfillmentOrder = fulfillmentItem.FulfillmentOrder;
        // A resumed item puts a made fulfillment order back into making; an order not yet made is
        // left as it is.
        if (fulfillmentOrder.IsMade)
        {
            fulfillmentOrder.Making();
        }
    }

    private void ItemHandler_MakeItemReleased(IMakeItemInternal makeItem, ICommandContext context)
    {
        if (makeItem.IsModifier && makeItem.OrderItemInternal.IsMakeOnly)
        {
            // This is a make-only modifier that has been released. Now release
            // all expo orders and items which reference this modifier's root product
            IOrderItemInternal root = makeItem.OrderItemInternal.GetRootInternal();
            // If the root is itself make-only, nothing is released. The releaseItems argument is
            // false, so only each expo order and the parent order are released.
            if (!root.IsMakeOnly)
            {
                root.OrderInternal.GetExpoOrdersByItem(root.Id).ForEach(o =>
                {
                    Release(o, makeItem.OrderItemInternal.ManuallyReleased, false, false, context);
                });
            }
        }
    }

    private void ItemHandler_OrderItemCanceled(IOrderItemInternal orderItem, ICommandContext context)
    {
        IOrderInternal order = orderItem.OrderInternal;
        // The IsCanceled guard keeps an order from being canceled twice when several items cancel.
        if (!order.IsCanceled)
        {
            // cancelItems is false because the trigger is an item cancel and every other item is
            // already canceled or ignored.
            if (order.ItemsInternal.All(i => i.IsCanceled || i.Ignored))
            {
                Cancel(order, false, context);
            }
        }
    }

    private void ItemHandler_OrderItemFinished(IOrderItemInternal orderItem, ICommandContext context)
    {
        CheckFinished(orderItem.OrderInternal, context);
    }

    private static void OnCanceled(IOrderInternal order, ICommandContext context)
    {
        foreach (IExpoOrderInternal expoOrder in order.ExpoOrdersInternal)
        {
            // Expo orders never released are also finished, so CheckFinished counts them as
            // finished; released ones keep their finish state.
            if (!expoOrder.IsCanceled)
            {
                expoOrder.Cancel(context.Created, context.Device);
                if (!expoOrder.IsReleased)
                {
                    expoOrder.Finish(context.Created, context.Device);
                }
            }
        }
        foreach (IFulfillmentOrderInternal fulfillmentOrder in order.FulfillmentOrdersInternal)
        {
            // Each uncanceled fulfillment order is both canceled and marked fulfilled.
            if (!fulfillmentOrder.IsCanceled)
            {
                fulfillmentOrder.Cancel();
                fulfillmentOrder.Fulfill(context.Created);
            }
        }
    }

    private static void Recall(IOrderInternal order, ICommandContext context)
    {
        // Only a finished order is recalled.
        if (order.IsFinished)
        {
            order.Recall(context.Created, context.Received);
        }
    }

    private void Release(IExpoOrderInternal expoOrder, bool manual, bool releaseItems, bool expoOnlyItemsOnly, ICommandContext context)
    {
        // Release work runs once per expo order, but an expo-only order is still started on every
        // call.
        if (!expoOrder.IsReleased)
        {
            expoOrder.Release(context.Created);
            if (releaseItems)
            {
                foreach (IExpoItemInternal i in expoOrder.ItemsInternal.Where(i => !i.IsReleased && (!expoOnlyItemsOnly || i.IsExpoOnly)))
                {
                    _itemHandler.Release(i, manual, context);
                }
            }
            // The parent order is released with the same manual flag, and notified only the first
            // time.
            EnsureReleased(expoOrder.OrderInternal, manual, context);
        }
        if (expoOrder.IsExpoOnly)
        {
            Start(expoOrder, context);
        }
    }

    private void Start(IExpoOrderInternal expoOrder, ICommandContext context)
    {
        expoOrder.Start(context.Created);
        IOrderInternal order = expoOrder.OrderInternal;
        // The parent is started and notified only on the first expo order to start.
        if (!order.IsStarted)
        {
            order.Start(context.Created, context.Received);
            _changeNotifier.NotifyStarted(order, context.Created, context.Device);
        }
    }
}
