/*
 * Named workflow: destinations with a limiting flag, per-step durations, optional item group and
 * path integers, a timing-exclusion flag and a WorkflowTarget.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Dorroza.Settings.Site;

public class Workflow : NamedSetting
{
    public List<int> Destinations { get; set; }

    public List<WorkflowDuration> Durations { get; set; }

    public bool ExcludeFromTiming { get; set; }

    public int? ItemGroup { get; set; }

    public bool LimitedByDestination { get; set; }

    public int? Path { get; set; }

    public WorkflowTarget Target { get; set; }
}
