/*
 * Index of an item, plus its per-station timings and any nested modifier automations.
 */
namespace Dorroza.Api.Order.Automation;

public class ItemAutomation
{
    public int Index { get; set; } = 0;

    public StationAutomation[]? Stations { get; set; }

    public ItemAutomation[]? Modifiers { get; set; }
}
