/*
 * Named service item: destinations with a limiting flag and a list of item group triggers.
 */
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class ServiceItem : NamedSetting
{
    public List<int> Destinations { get; set; }

    public bool LimitByDestination { get; set; }

    public List<ServiceItemTrigger> Triggers { get; set; }
}
