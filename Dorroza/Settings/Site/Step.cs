/*
 * Named step: distribution type, print trigger, optional station, station type, balanced station
 * list and destination-to-station pairs.
 */
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class Step : NamedSetting
{
    public StepDistributionType DistributionType { get; set; }

    public PrintTrigger PrintTrigger { get; set; }

    public int? Station { get; set; }

    public StationType StationType { get; set; }

    public List<int> BalancedStations { get; set; }

    public List<StepDestinationStation> DestinationStations { get; set; }
}
