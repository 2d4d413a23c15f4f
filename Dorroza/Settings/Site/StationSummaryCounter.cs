/*
 * Pairs a key ingredient integer with a position integer.
 */
namespace Dorroza.Settings.Site;

public class StationSummaryCounter
{
    public int KeyIngredient { get; set; }

    public int Position { get; set; }
}
