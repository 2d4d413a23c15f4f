/*
 * Wraps optional per-station automation timings for a new item.
 */
namespace Dorroza.State.Services;

public class NewItemAutomation
{
    public NewItemStationAutomation[]? Stations { get; set; } 
}
