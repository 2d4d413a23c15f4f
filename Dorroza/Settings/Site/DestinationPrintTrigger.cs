/*
 * Pairs a PrintTrigger with a Step integer.
 */
namespace Dorroza.Settings.Site;

public class DestinationPrintTrigger
{
    public PrintTrigger PrintTrigger { get; set; }

    public int Step { get; set; }
}
