using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Ordered list of workflow steps. CurrentStep is the position of the current entry in Steps.
/// </summary>
public interface IOrderItemWorkflow
{
    /// <summary>
    /// Step the item is to be at.
    /// </summary>
    int CurrentStep { get; }

    /// <summary>
    /// Steps of the workflow.
    /// </summary>
    IReadOnlyList<IOrderItemStep> Steps { get; }
}
