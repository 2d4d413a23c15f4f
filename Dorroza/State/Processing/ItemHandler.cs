/*
 * Drives status changes of order items and of the make, expo and fulfillment station items in
 * their workflows, where an order item's workflows include those of its modifiers, recursively. A
 * change on one item is pushed along the workflow: releasing or starting a make item also releases
 * or starts its expo item and order item, finishing make items marks the next expo step as
 * make-finished and may finish the root order item, and recalls and rejections put these marks
 * back. The workflow transitioner hears of finishes, recalls, rejections and review resets, the
 * activity tracker of make item finishes, and events let subscribers react, some only when notify
 * is set.
 */
namespace Dorroza.State.Processing;

using Dorroza.State.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

// internal implementation (not part of public API)
internal class ItemHandler : IItemHandler
{
    private readonly IActivityTracker _activityTracker;
    private readonly IWorkflowTransitioner _workflowTransitioner;

    public ItemHandler(IWorkflowTransitioner workflowTransitioner, IActivityTracker activityTracker)
    {
        _activityTracker = activityTracker;
        _workflowTransitioner = workflowTransitioner;
    }

    /// <summary>
    /// Each event fires after the state change it names; OrderItemFinished and OrderItemRecalled
    /// carry the root order item rather than the item the command targeted.
    /// </summary>
    public event Action<IExpoItemInternal, ICommandContext>? ExpoItemApproved;
    public event Action<IExpoItemInternal, ICommandContext>? ExpoItemReleased;
    public event Action<IExpoItemInternal, ICommandContext>? ExpoItemStarted;
    public event Action<IFulfillmentItemInternal>? FulfillmentItemMade;
    public event Action<IFulfillmentItemInternal>? FulfillmentItemMaking;
    public event Action<IFulfillmentItemInternal>? FulfillmentItemResumed;
    public event Action<IMakeItemInternal>? MakeItemFinished;
    public event Action<IMakeItemInternal, ICommandContext>? MakeItemReleased;
    public event Action<IOrderItemInternal, ICommandContext>? OrderItemCanceled;
    public event Action<IOrderItemInternal, ICommandContext>? OrderItemFinished;
    public event Action<IOrderItemInternal, ICommandContext>? OrderItemRecalled;

    public void Cancel(IOrderItemInternal orderItem, bool notify, ICommandContext context)
    {
        // The order item cancels itself first; OnCanceled then cancels each station item across
        // its workflows and those of its modifiers.
        orderItem.Cancel(context.Created, context.Device);
        OnCanceled(orderItem, notify, context);
    }

    public void Finish(IExpoItemInternal expoItem, ICommandContext context)
    {
        // All unfinished make items of the order item and its modifiers are finished first, each
        // with its own events, metrics and finish check.
        FinishMakeItems(expoItem.OrderItemInternal, context);
        // An expo item that is already finished only needs the root finish check, which passes
        // notify false so OrderItemFinished is not raised from this path.
        if (!expoItem.IsFinished)
        {
            FinishCore(expoItem, context);
        }
        else
        {
            CheckFinished(expoItem.OrderItemInternal, false, context);
        }
    }

    public void Finish(IMakeItemInternal makeItem, ICommandContext context)
    {
        makeItem.Finish(context.Created, context.Device, context.Received);
        OnFinished(makeItem, context);
        // The tracker is told last, after the workflow transition and the root finish check have
        // run.
        _activityTracker.OnMakeItemFinished(makeItem);
    }

    public void OnAdded(IOrderItemInternal orderItem, ICommandContext context)
    {
        // A new order item can count as finished at once, e.g. when its tree has neither make nor
        // expo steps, since CheckFinished then finds nothing unfinished.
        CheckFinished(orderItem, false, context);
    }

    public void OnApproved(IExpoItemInternal expoItem, bool finishMakeItems, ICommandContext context)
    {
        if (finishMakeItems)
        {
            FinishMakeItems(expoItem.OrderItemInternal, context);
        }
        FinishCore(expoItem, context);
        ExpoItemApproved?.Invoke(expoItem, context);
    }

    public void OnRejected(IExpoItemInternal expoItem, IMakeItemInternal makeItem)
    {
        // The make item, the expo item including its make status, and the order item are resumed
        // before the transitioner moves the workflow back for the rejected make item.
        makeItem.Resume();
        Resume(expoItem, true);
        _workflowTransitioner.OnMakeItemRejected(makeItem);
    }

    public void OnReviewReset(IExpoItemInternal expoItem)
    {
        var workflow = GetWorkflow(expoItem);
        // A workflow already at its fulfillment step has that item put back in progress first; the
        // expo item is then resumed with false, where OnRejected passes true.
        if (workflow.GetCurrentStep().StationType == StationType.Fulfillment)
        {
            var fulfillmentItem = (IFulfillmentItemInternal)workflow.GetCurrentStep().StationItem;
            Resume(fulfillmentItem);
        }
        expoItem.Resume(false);
        expoItem.OrderItemInternal.Resume();
        _workflowTransitioner.OnReviewReset(expoItem);
    }

    public void Recall(IMakeItemInternal makeItem, ICommandContext context)
    {
        makeItem.Recall(context.Created);
        OnRecalled(makeItem, context);
    }

    public void Release(IMakeItemInternal makeItem, bool manual, bool autoStartItem, ICommandContext context)
    {
        // OnReleased then raises MakeItemReleased and releases the order item and any unreleased
        // expo item with the same manual flag.
        makeItem.Release(context.Created, autoStartItem);
        OnReleased(makeItem, manual, context);
    }

    public void Release(IExpoItemInternal expoItem, bool manual, ICommandContext context)
    {
        var workflow = GetWorkflow(expoItem);
        // Each workflow of the order item and its modifiers is checked: an unreleased first make
        // item is released, which via OnReleased also releases that workflow's expo item, and
        // otherwise only the expo item's own workflow releases the expo item directly.
        foreach (var otherWorkflow in GetAllWorkflows(expoItem.OrderItemInternal))
        {
            var firstMakeStep = otherWorkflow.Steps.FirstOrDefault(i => i.StationType == StationType.Make);
            var makeItem = (IMakeItemInternal?)firstMakeStep?.StationItem;
            if (makeItem != null && !makeItem.IsReleased)
            {
                makeItem.Release(context.Created, false);
                OnReleased(makeItem, manual, context);
            }
            else if (otherWorkflow == workflow)
            {
                expoItem.Release(context.Created);
                OnReleased(expoItem, manual, context);
            }
        }
    }

    public void Start(IMakeItemInternal makeItem, ICommandContext context)
    {
        // Starting implies release: an unreleased item is first released as non-manual without
        // auto-start, so MakeItemReleased is raised before the start.
        if (!makeItem.IsReleased)
        {
            Release(makeItem, false, false, context);
        }
        makeItem.Start(context.Created);
        OnStarted(makeItem, context);
    }

    private static void CancelStationItem(IOrderItemStep step, ICommandContext context)
    {
        // Fulfillment items cancel without time or device, while make and expo items record the
        // command's time and device.
        if (step.StationType == StationType.Fulfillment)
        {
            var fulfillmentItem = (IFulfillmentItemInternal)step.StationItem;
            fulfillmentItem.Cancel();
        }
        else
        {
            var productionItem = (IProductionItemInternal)step.StationItem;
            productionItem.Cancel(context.Created, context.Device);
        }
    }

    private void CheckFinished(IOrderItemInternal orderItem, bool notify, ICommandContext context)
    {
        // The check always works on the root order item, so finishing a modifier's items can
        // finish its parent.
        var root = orderItem.GetRootInternal();
        var allWorkflows = GetAllWorkflows(root);
        bool finished = true;

        var makeSteps = allWorkflows.SelectMany(i => i.Steps).Where(i => i.StationType == StationType.Make);
        var expoSteps = allWorkflows.SelectMany(i => i.Steps).Where(i => i.StationType == StationType.Expo);

        // When the tree has any make step, only make items decide and expo items are ignored; expo
        // items decide only in trees without make steps, and a tree with neither counts as
        // finished.
        if (makeSteps.Any())
        {
            foreach (var step in makeSteps)
            {
                var makeItem = (IMakeItemInternal)step.StationItem;
                if (!makeItem.IsFinished)
                {
                    finished = false; break;
                }
            }
        }
        else
        {
            foreach (var step in expoSteps)
            {
                var expoItem = (IExpoItemInternal)step.StationItem;
                if (!expoItem.IsFinished)
                {
                    finished = false; break;
                }
            }
        }

        // An already finished root is left alone, so OrderItemFinished fires only when this call
        // finishes it and notify is set.
        if (finished && !root.IsFinished)
        {
            root.Finish(context.Created, context.Received);
            if (notify)
            {
                OrderItemFinished?.Invoke(root, context);
            }
        }
    }

    private void Finish(IFulfillmentItemInternal fulfillmentItem)
    {
        // Finishing marks only the fulfillment item's make status; the fulfillment item itself is
        // not finished here.
        fulfillmentItem.SetMakeStatus(Status.Finished);
        FulfillmentItemMade?.Invoke(fulfillmentItem);
    }

    private void FinishCore(IExpoItemInternal expoItem, ICommandContext context)
    {
        expoItem.Finish(context.Created, context.Device, context.Received);
        OnFinished(expoItem, context);
    }

    private void FinishMakeItems(IOrderItemInternal orderItem, ICommandContext context)
    {
        foreach (var workflow in GetAllWorkflows(orderItem))
        {
            // Only make steps are finished here; expo and fulfillment steps are left to the
            // caller.
            var makeSteps = workflow.Steps.Where(step => step.StationType == StationType.Make);
            foreach (var makeStep in makeSteps)
            {
                var makeItem = (IMakeItemInternal)makeStep.StationItem;
                if (!makeItem.IsFinished)
                {
                    makeItem.Finish(context.Created, context.Device, context.Received);
                    OnFinished(makeItem, context);
                    _activityTracker.OnMakeItemFinished(makeItem);
                }
            }
        }
    }

    private bool FinishStationItem(IOrderItemStep step, ICommandContext context)
    {
        if (step.StationType == StationType.Fulfillment)
        {
            return true;
        }
        IProductionItemInternal productionItem = (IProductionItemInternal)step.StationItem;

        if (productionItem.IsReleased)
        {
            return false;
        }
        productionItem.Finish(context.Created, context.Device, context.Received);
        if (step.StationType == StationType.Expo)
        {
            IExpoItemInternal expoItem = (IExpoItemInternal)productionItem;
            OnFinished(expoItem, context);
        }
        return true;
    }

    private static List<IOrderItemWorkflowInternal> GetAllWorkflows(IOrderItemInternal item)
    {
        // Depth-first order: the item's own workflow first, then each modifier's workflows in
        // turn, recursively through nested modifiers.
        var list = new List<IOrderItemWorkflowInternal> { item.WorkflowInternal };
        foreach (var modifier in item.ModifiersInternal)
        {
            list.AddRange(GetAllWorkflows(modifier));
        }
        return list;
    }

    private static IExpoItemInternal? GetExpoItem(IMakeItemInternal makeItem)
    {
        var workflow = GetWorkflow(makeItem);
        var expoStep = workflow.GetExpoStep();
        return (IExpoItemInternal?)expoStep?.StationItem;
    }

    private static IFulfillmentItemInternal? GetFulfillmentItem(IExpoItemInternal expoItem)
    {
        var workflow = GetWorkflow(expoItem);
        var fulfillStep = workflow.GetFulfillmentStep();
        return (IFulfillmentItemInternal?)fulfillStep?.StationItem;
    }

    private static IOrderItemWorkflowInternal GetWorkflow(IProductionItemInternal productionItem)
    {
        return productionItem.OrderItemInternal.WorkflowInternal;
    }

    private static bool IsLastMakeItem(IMakeItemInternal makeItem)
    {
        var workflow = GetWorkflow(makeItem);
        // True only when the workflow has a further step and that next step is expo.
        if (workflow.HasMoreSteps())
        {
            var nextStep = workflow.GetNextStep();
            if (nextStep?.StationType == StationType.Expo)
            {
                return true;
            }
        }
        return false;
    }

    private void OnCanceled(IOrderItemInternal orderItem, bool notify, ICommandContext context)
    {
        bool finished = true;
        // Each station item is canceled and then passed to FinishStationItem; finished is
        // overwritten on every step, so the root check below depends on the result for the last
        // step of the flattened list.
        var steps = GetAllWorkflows(orderItem).SelectMany(i => i.Steps);
        foreach (var step in steps)
        {
            CancelStationItem(step, context);
            finished = FinishStationItem(step, context);
        }

        // OrderItemCanceled is raised before the finish check, so subscribers see the cancel
        // before any OrderItemFinished.
        if (notify)
        {
            OrderItemCanceled?.Invoke(orderItem, context);
        }
        if (finished)
        {
            CheckFinished(orderItem, true, context);
        }
    }

    private void OnFinished(IExpoItemInternal expoItem, ICommandContext context)
    {
        // Finishing an expo item finishes its own order item directly, without waiting for
        // CheckFinished, and then marks any fulfillment step's item as made.
        if (!expoItem.OrderItemInternal.IsFinished)
        {
            expoItem.OrderItemInternal.Finish(context.Created, context.Received);
        }
        _workflowTransitioner.OnExpoItemFinished(expoItem);
        if (GetFulfillmentItem(expoItem) is { } fulfillmentItem)
        {
            this.Finish(fulfillmentItem);
        }
    }

    private void OnFinished(IMakeItemInternal makeItem, ICommandContext context)
    {
        // When the next step is expo, that expo item is marked make-finished at the command time
        // before the workflow transitions.
        MakeItemFinished?.Invoke(makeItem);
        var workflow = GetWorkflow(makeItem);
        if (workflow.HasMoreSteps())
        {
            var nextStep = workflow.GetNextStep();
            if (nextStep.StationType == StationType.Expo)
            {
                var expoItem = (IExpoItemInternal)nextStep.StationItem;
                expoItem.SetMakeFinishedTime(context.Created);
                expoItem.SetMakeStatus(Status.Finished, true);
            }
        }
        // The root check passes notify true, so finishing the last unfinished make item can raise
        // OrderItemFinished.
        _workflowTransitioner.OnMakeItemFinished(makeItem);
        CheckFinished(makeItem.OrderItemInternal, true, context);
    }

    private void OnRecalled(IMakeItemInternal makeItem, ICommandContext context)
    {
        var workflow = GetWorkflow(makeItem);
        // If the workflow has already moved on to fulfillment, that item is resumed and the check
        // steps back to the step before it, which is then handled if it is expo.
        var step = workflow.GetCurrentStep();
        if (step.StationType == StationType.Fulfillment)
        {
            var fulfillmentItem = (IFulfillmentItemInternal)step.StationItem;
            Resume(fulfillmentItem);
            step = workflow.GetPriorStep();
        }
        if (step.StationType == StationType.Expo)
        {
            Recall((IExpoItemInternal)step.StationItem);
        }
        _workflowTransitioner.OnMakeItemRecalled(makeItem);
        // Last, a finished root order item is recalled and OrderItemRecalled is raised; an
        // unfinished root is left as is.
        this.Recall(makeItem.OrderItemInternal, context);
    }

    private void OnReleased(IExpoItemInternal expoItem, bool manual, ICommandContext context)
    {
        var orderItem = expoItem.OrderItemInternal;
        // From command version 6 any expo release releases the unreleased order item; older
        // commands do so only when the expo order is expo-only.
        if (context.Version >= 6)
        {
            if (!orderItem.IsReleased)
            {
                orderItem.Release(context.Created, manual);
            }
        } else if (expoItem.ExpoOrderInternal.IsExpoOnly && !orderItem.IsReleased)
        { 
            orderItem.Release(context.Created, manual);
        }

        ExpoItemReleased?.Invoke(expoItem, context);
        if (GetFulfillmentItem(expoItem) is { } fulfillmentItem)
        {
            this.Release(fulfillmentItem);
        }
    }

    private void OnReleased(IMakeItemInternal makeItem, bool manual, ICommandContext context)
    {
        MakeItemReleased?.Invoke(makeItem, context);
        var orderItem = makeItem.OrderItemInternal;
        if (!orderItem.IsReleased)
        {
            orderItem.Release(context.Created, manual);
        }
        // An unreleased expo item on this make item's workflow is released with it, carrying the
        // same manual flag and raising ExpoItemReleased.
        if (GetExpoItem(makeItem) is { } expoItem && !expoItem.IsReleased)
        {
            expoItem.Release(context.Created);
            OnReleased(expoItem, manual, context);
        }
    }

    private void OnStarted(IMakeItemInternal makeItem, ICommandContext context)
    {
        if (GetExpoItem(makeItem) is { } expoItem)
        {
            if (!expoItem.IsStarted)
            {
                expoItem.Start(context.Created);
                ExpoItemStarted?.Invoke(expoItem, context);
            }
            // The last-make-started flag is set once, when the started item's workflow has expo as
            // its next step.
            if(!expoItem.LastMakeItemStarted && IsLastMakeItem(makeItem))
            {
                expoItem.SetLastMakeItemStarted();
            }
        }
        var orderItem = makeItem.OrderItemInternal;
        if (!orderItem.IsStarted)
        {
            orderItem.Start(context.Created);
        }
    }

    private static void Recall(IExpoItemInternal expoItem)
    {
        // A finished expo item is recalled outright; an unfinished one only loses its
        // make-finished time and has its make status put back to in progress.
        if (expoItem.IsFinished)
        {
            expoItem.Recall(true);
        }
        else
        {
            expoItem.SetMakeFinishedTime(null);
            expoItem.SetMakeStatus(Status.InProgress, true);
        }
    }

    private void Recall(IOrderItemInternal orderItem, ICommandContext context)
    {
        var root = orderItem.GetRootInternal();
        // Only a finished root is recalled, so recalling twice raises OrderItemRecalled only once.
        if (root.IsFinished)
        {
            root.Recall();
            OrderItemRecalled?.Invoke(root, context);
        }
    }

    private void Release(IFulfillmentItemInternal fulfillmentItem)
    {
        // Release puts the fulfillment item's make status to in progress and raises
        // FulfillmentItemMaking, whereas Resume sets the same status but raises
        // FulfillmentItemResumed.
        fulfillmentItem.SetMakeStatus(Status.InProgress);
        FulfillmentItemMaking?.Invoke(fulfillmentItem);
    }

    private void Resume(IExpoItemInternal expoItem, bool includeMakeStatus)
    {
        var workflow = GetWorkflow(expoItem);
        var step = workflow.GetCurrentStep();
        if (step.StationType == StationType.Fulfillment)
        {
            var fulfillmentItem = (IFulfillmentItemInternal)step.StationItem;
            Resume(fulfillmentItem);
        }
        expoItem.Resume(includeMakeStatus);
        expoItem.OrderItemInternal.Resume();
    }

    private void Resume(IFulfillmentItemInternal fulfillmentItem)
    {
        fulfillmentItem.SetMakeStatus(Status.InProgress);
        FulfillmentItemResumed?.Invoke(fulfillmentItem);
    }
}
