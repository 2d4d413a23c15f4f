/*
 * Timings for one station, chosen by its integer number; any unset time stays null.
 */
namespace Dorroza.Api.Order.Automation;

public class StationAutomation
{
    public int Station { get; set; } = 0;

    public TimeSpan? ReleaseTime { get; set; }

    public TimeSpan? StartTime { get; set; }

    public TimeSpan? FinishTime { get; set; }
}
