/*
 * Named station summary holding a list of counters.
 */
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class StationSummary : NamedSetting
{
    public List<StationSummaryCounter> Counters { get; set; }
}
