/*
 * Named capacity setting: a station integer, a Days value, and Start and End times.
 */
namespace Dorroza.Settings.Site;

public class CapacitySchedule : NamedSetting
{
    public int Capacity { get; set; }

    public Days Days { get; set; }

    public TimeOnly End { get; set; }

    public TimeOnly Start { get; set; }

    public int Station { get; set; }
}
