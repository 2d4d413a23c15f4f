using System;

namespace Dorroza.State;

/// <summary>
/// Production automation times. All three are nullable, so a null value means that time has not
/// been set.
/// </summary>
public interface IProductionItemAutomation
{
    /// <summary>
    /// Time item enters the documents/orders table.
    /// </summary>
    DateTimeOffset? ReleaseTime { get; }

    /// <summary>
    /// Time the item begins cooking.
    /// </summary>
    DateTimeOffset? StartTime { get; }

    /// <summary>
    /// Time item should finish to be on time.
    /// </summary>
    DateTimeOffset? FinishTime { get; }
}
