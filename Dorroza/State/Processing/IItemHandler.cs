/*
 * Drives state transitions for order, make and expo items and announces them through events, so
 * subscribers hear of changes that the methods make. Some events carry the command context and
 * others only the item. Subscribers to the fulfillment events and to MakeItemFinished therefore
 * get no context, timestamps or device from the event.
 */
using Dorroza.State.Changes;
using Dorroza.State.Commands;
using System;

namespace Dorroza.State.Processing
{
    internal interface IItemHandler
    {
        event Action<IExpoItemInternal, ICommandContext> ExpoItemApproved;
        event Action<IExpoItemInternal, ICommandContext> ExpoItemReleased;
        event Action<IExpoItemInternal, ICommandContext> ExpoItemStarted;
        event Action<IFulfillmentItemInternal> FulfillmentItemMade;
        event Action<IFulfillmentItemInternal> FulfillmentItemMaking;
        event Action<IFulfillmentItemInternal> FulfillmentItemResumed;
        event Action<IMakeItemInternal, ICommandContext> MakeItemReleased;
        event Action<IMakeItemInternal> MakeItemFinished;
        event Action<IOrderItemInternal, ICommandContext> OrderItemCanceled;
        event Action<IOrderItemInternal, ICommandContext> OrderItemFinished;
        event Action<IOrderItemInternal, ICommandContext> OrderItemRecalled;

        void Cancel(IOrderItemInternal orderItem, bool notify, ICommandContext context);
        void Finish(IExpoItemInternal expoItem, ICommandContext context);
        void Finish(IMakeItemInternal makeItem, ICommandContext context);
        void OnAdded(IOrderItemInternal orderItem, ICommandContext context);
        /// <summary>
        /// Takes the same finishMakeItems flag and context as IReviewStatusHandler.Approve.
        /// </summary>
        void OnApproved(IExpoItemInternal expoItem, bool finishMakeItems, ICommandContext context);
        void OnRejected(IExpoItemInternal expoItem, IMakeItemInternal makeItem);
        void OnReviewReset(IExpoItemInternal expoItem);
        void Recall(IMakeItemInternal makeItem, ICommandContext context);
        /// <summary>
        /// Both Release overloads take a manual flag. Only this make item form also takes
        /// autoStartItem.
        /// </summary>
        void Release(IMakeItemInternal makeItem, bool manual, bool autoStartItem, ICommandContext context);
        void Release(IExpoItemInternal expoItem, bool manual, ICommandContext context);
        void Start(IMakeItemInternal makeItem, ICommandContext context);
    }
}
