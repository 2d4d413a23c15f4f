/*
 * Moves an order item's workflow cursor in response to production events: finishing advances to
 * the next step, while recall, rejection and review reset step back until the given item's step is
 * current. The workflow holds the current step, and this class keeps no state of its own.
 */
namespace Dorroza.State.Processing;

//------------------------------------------------------------------------------
// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class WorkflowTransitioner : IWorkflowTransitioner
{
    #region IWorkflowTransitioner

    public void OnExpoItemFinished(IExpoItemInternal expoItem)
    {
        var workflow = GetWorkflow(expoItem);

        // Finishing an expo item advances only when the current step is an expo step; otherwise
        // the cursor stays where it is.
        if (workflow.GetCurrentStep().StationType == StationType.Expo)
        {
            if (workflow.HasMoreSteps())
            {
                workflow.AdvanceStep();
            }
        }
    }

    //--------------------------------------------------------------------------

    public void OnMakeItemFinished(IMakeItemInternal makeItem)
    {
        var workflow = GetWorkflow(makeItem);

        // Unlike the expo case, the current step type is not checked; on the last step the cursor
        // stays put.
        if (workflow.HasMoreSteps())
        {
            workflow.AdvanceStep();
        }
    }

    //--------------------------------------------------------------------------

    public void OnMakeItemRecalled(IMakeItemInternal makeItem) => MakeCurrent(makeItem);

    //--------------------------------------------------------------------------

    public void OnMakeItemRejected(IMakeItemInternal makeItem) => MakeCurrent(makeItem);

    //--------------------------------------------------------------------------

    public void OnReviewReset(IExpoItemInternal expoItem) => MakeCurrent(expoItem);

    #endregion

    //--------------------------------------------------------------------------

    private static IOrderItemWorkflowInternal GetWorkflow(IProductionItemInternal productionItem)
        => productionItem.OrderItemInternal.WorkflowInternal;

    //--------------------------------------------------------------------------

    private static void MakeCurrent(IProductionItemInternal productionItem)
    {
        var workflow = GetWorkflow(productionItem);

        // Steps back one step at a time, comparing item references, until the item's step is
        // current or the first step is reached. Example: with step 3 current and the item at step
        // 1, this takes two retreats; if the item is not found, it stops at the first step.
        while (workflow.HasPriorSteps() && workflow.GetCurrentStep().StationItem != productionItem)
        {
            workflow.RetreatStep();
        }
    }
}
