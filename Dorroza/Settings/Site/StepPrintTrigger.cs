/*
 * Pairs a PrintTrigger with a Step integer; PrintConfig lists these.
 */
namespace Dorroza.Settings.Site;

public class StepPrintTrigger
{
    public PrintTrigger PrintTrigger { get; set; }

    public int Step { get; set; }
}
