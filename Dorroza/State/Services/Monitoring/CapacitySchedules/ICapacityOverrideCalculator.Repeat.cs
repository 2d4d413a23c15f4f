/*
 * From capacity schedules, computes the overrides that apply now and the next relevant time, or
 * null.
 */
using Dorroza.Settings.Site;
using System;
using System.Collections.Generic;

namespace Dorroza.State.Services.Monitoring.CapacitySchedules;

internal interface ICapacityOverrideCalculator
{
    List<CalculatedCapacityOverride> CalculateCurrent(IEnumerable<CapacitySchedule> schedules);

    DateTimeOffset? CalculateNext(IEnumerable<CapacitySchedule> schedules);
}
