namespace Dorroza.State;

#nullable enable

/// <summary>
/// Item that is part of production.
/// </summary>
public interface IProductionItem : IStationItem
{
    /// <summary>
    /// Custom data used by production.
    /// </summary>
    IProductionItemAutomation Automation { get; }

    /// <summary>
    /// The finish threshold of the item.
    /// </summary>
    int Duration { get; }

    /// <summary>
    /// Time item was released.
    /// </summary>
    bool IsReleased { get; }

    /// <summary>
    /// Current status of the item.
    /// </summary>
    Status Status { get; }
}
