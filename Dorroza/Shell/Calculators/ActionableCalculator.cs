/*
 * Splits the actionable ids into those lying before and those lying after the visible part of an
 * ordered id list, and writes them into two lists the caller owns. The visible range is found by
 * scanning allIds for the first and last ids present in scrollInfo.VisibleIds. The scroll-edge
 * flags can pin either end of that range instead.
 */
using Microsoft.Extensions.Logging;

namespace Dorroza.Shell.Calculators;

internal sealed class ActionableCalculator(ILogger<ActionableCalculator> logger) : IActionableCalculator
{
    private readonly ILogger<ActionableCalculator> _logger = logger;

    /// <summary>
    /// Both output lists are cleared first so callers can reuse them, and each keeps the order of
    /// allIds. Example: allIds A..E, visible C and D, actionable A and E gives startIndex 2 and
    /// endIndex 3, so left is [A] and right is [E].
    /// </summary>
    public void SetIdsOutsideViewport(IReadOnlyList<Guid> allIds, IReadOnlyList<Guid> actionableIds,
        ActionableScrollInfo scrollInfo, List<Guid> leftIds, List<Guid> rightIds)
    {
        leftIds.Clear();
        rightIds.Clear();

        if (allIds.Count == 0 || actionableIds.Count == 0)
        {
            return;
        }

        _logger.LogDebug("Calculating actionable items");
        var actionableLookup = new HashSet<Guid>(actionableIds);
        var startIndex = -1;
        var endIndex = -1;

        // Because of the else-if, IsAtLeft wins when both flags are set. At the left edge the left
        // list stays empty, and at the right edge the right list stays empty.
        if (scrollInfo.IsAtLeft)
        {
            startIndex = 0;
        }
        else if (scrollInfo.IsAtRight)
        {
            endIndex = allIds.Count - 1;
        }

        // Find first visible index
        if (startIndex == -1)
        {
            for (var i = 0; i < allIds.Count; i++)
            {
                if (scrollInfo.VisibleIds.Contains(allIds[i]))
                {
                    startIndex = i;
                    break;
                }
            }
        }

        // Find last visible index
        if (endIndex == -1)
        {
            for (var i = allIds.Count - 1; i >= 0; i--)
            {
                if (scrollInfo.VisibleIds.Contains(allIds[i]))
                {
                    endIndex = i;
                    break;
                }
            }
        }

        // When only one end is known, the range shrinks to that single index. For example,
        // IsAtLeft with no visible ids gives 0..0, so every actionable id after index 0 goes to
        // the right.
        if (startIndex == -1 && endIndex > -1)
        {
            startIndex = endIndex;
        }

        if (endIndex == -1 && startIndex > -1)
        {
            endIndex = startIndex;
        }

        // No visible items
        if (startIndex == -1 || endIndex == -1)
        {
            _logger.LogDebug("No actionable items found");
            return;
        }

        // Add to left-ids
        for (var i = 0; i < startIndex; i++)
        {
            var id = allIds[i];
            if (actionableLookup.Contains(id))
            {
                leftIds.Add(id);
            }
        }

        // Add to right-ids
        for (var i = endIndex + 1; i < allIds.Count; i++)
        {
            var id = allIds[i];
            if (actionableLookup.Contains(id))
            {
                rightIds.Add(id);
            }
        }

        _logger.LogDebug($"Actionable items found {leftIds.Count} left, {rightIds.Count} right");
    }
}
