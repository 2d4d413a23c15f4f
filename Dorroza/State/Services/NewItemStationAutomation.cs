/*
 * Holds a station number with optional release, start and finish instants. Station has no setting
 * tag here.
 */
namespace Dorroza.State.Services;

public class NewItemStationAutomation
{
    public int Station { get; set; }
    public DateTimeOffset? ReleaseTime { get; set; }
    public DateTimeOffset? StartTime { get; set; }
    public DateTimeOffset? FinishTime { get; set; }
}
