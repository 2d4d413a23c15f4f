namespace Dorroza.State;

/// <summary>
/// Internal workflow navigation. AdvanceStep and RetreatStep move CurrentStep, and callers should
/// check HasMoreSteps or HasPriorSteps first. GetNextStep and GetPriorStep return null at either
/// end.
/// </summary>
internal interface IOrderItemWorkflowInternal : IOrderItemWorkflow
{
    /// <summary>
    /// Order item workflow has only expo station items.
    /// </summary>
    new bool IsExpoOnly { get; }

    /// <summary>
    /// Order item workflow has only make station items.
    /// </summary>
    new bool IsMakeOnly { get; }

    /// <summary>
    /// Adds a step to the workflow.
    /// </summary>
    /// <param name="step"></param>
    void AddStep(IOrderItemStep step);

    /// <summary>
    /// Updates the current step to the next step.
    /// </summary>
    void AdvanceStep();

    /// <summary>
    /// Gets the current step of the workflow.
    /// </summary>
    /// <returns></returns>
    IOrderItemStep GetCurrentStep();

    /// <summary>
    /// Gets the first expo step.
    /// </summary>
    /// <returns></returns>
    IOrderItemStep GetExpoStep();

    /// <summary>
    /// Gets the first fulfillment step.
    /// </summary>
    /// <returns></returns>
    IOrderItemStep GetFulfillmentStep();

    /// <summary>
    /// Gets the next step of the workflow.
    /// </summary>
    /// <returns></returns>
    IOrderItemStep? GetNextStep();

    /// <summary>
    /// Gets the prior step of the workflow.
    /// </summary>
    /// <returns></returns>
    IOrderItemStep? GetPriorStep();

    /// <summary>
    /// Gets the prior step of the workflow for a specific station.
    /// </summary>
    /// <param name="stationItem"></param>
    /// <returns></returns>
    IOrderItemStep? GetPriorStep(IStationItem stationItem);

    /// <summary>
    /// Has additional steps remaining in the workflow.
    /// </summary>
    /// <returns></returns>
    bool HasMoreSteps();

    /// <summary>
    /// Has prior steps remaining in the workflow.
    /// </summary>
    /// <returns></returns>
    bool HasPriorSteps();

    /// <summary>
    /// Restores the prior step of the workflow to current step.
    /// </summary>
    /// <returns></returns>
    void RetreatStep();
}
