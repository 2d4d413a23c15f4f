/*
 * Defines the calculator contract and its result row: a schedule number, a dated window, a
 * resolved capacity, and an Active flag that the calculator sets on at most one row.
 */
using Dorroza.Settings.Site;

namespace Dorroza.State.Services.Monitoring.CapacitySchedules;

internal interface ICapacityOverrideCalculator
{
    List<CalculatedCapacityOverride> CalculateCurrent(IEnumerable<CapacitySchedule> schedules);
    DateTimeOffset? CalculateNext(IEnumerable<CapacitySchedule> schedules);
}

internal class CalculatedCapacityOverride
{
    internal int CapacitySchedule { get; set; }
    internal bool Active { get; set; }
    internal DateTimeOffset Start { get; set; }
    internal DateTimeOffset End { get; set; }
    internal int Capacity { get; set; }
}
