namespace Dorroza.Shell.Calculators;

/// <summary>
/// Determines which actionable items lie outside of the visible viewport.
/// </summary>
internal interface IActionableCalculator
{
    /// <summary>
    /// Fills the left and right lists with the Ids of actionable items that are outside of the viewport.
    /// </summary>
    /// <param name="allIds">The Ids of all items, in display order.</param>
    /// <param name="actionableIds">The Ids of the items that are actionable.</param>
    /// <param name="scrollInfo">The current scroll position of the viewport.</param>
    /// <param name="leftIds">Receives the Ids of actionable items to the left of the viewport.</param>
    /// <param name="rightIds">Receives the Ids of actionable items to the right of the viewport.</param>
    void SetIdsOutsideViewport(IReadOnlyList<Guid> allIds,
                               IReadOnlyList<Guid> actionableIds,
                               ActionableScrollInfo scrollInfo,
                               List<Guid> leftIds,
                               List<Guid> rightIds);
}
