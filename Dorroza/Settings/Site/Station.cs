/*
 * Named station: many visibility and behavior flags, optional integers such as Capacity, Printer,
 * PrintTemplate, ReleasedItems and StationSummary, destination filters, a default status filter
 * and a StationType.
 */
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class Station : NamedSetting
{
    public bool ActionableButtonsVisible { get; set; }

    public bool ApproveFinishesMakeItems { get; set; }

    public bool AutoStartItemsFromOtherStations { get; set; }

    public bool CancelVisible { get; set; }

    public int? Capacity { get; set; }

    public List<int> DestinationFilters { get; set; }

    public bool DestinationVisible { get; set; }

    public bool ExpoItemsVisible { get; set; }

    /// <summary>
    /// Defaults to InProgress when unset, since that is the enum's zero value.
    /// </summary>
    public StatusFilterType FilterDefault { get; set; }

    public bool FilterAllVisible { get; set; }

    public bool FilterStartsWithVisible { get; set; }

    public bool FilterInProgressVisible { get; set; }

    public bool IsVirtual { get; set; }

    public bool ItemNumberVisible { get; set; }

    public bool ItemTimerVisible { get; set; }

    public bool MetricsEnabled { get; set; }

    public bool PredictionIndicatorVisible { get; set; }

    public int? Printer { get; set; }

    public int? PrintTemplate { get; set; }

    /// <summary>
    /// A plain int, so an absent value reads as 0, unlike the nullable fields.
    /// </summary>
    public int ReactionTime { get; set; }

    public int? ReleasedItems { get; set; }

    public bool AutoFinishInProgressMakeItems { get; set; }

    public bool RequiresAllItemsApproved { get; set; }

    public int? StationSummary { get; set; }

    public StationType Type { get; set; }
}
