/*
 * Named ordering channel: a destination integer, mapping rules and an optional priority.
 */
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class OrderingChannel : NamedSetting
{
    public int Destination { get; set; }

    public List<Mapping> Mappings { get; set; }

    public int? Priority { get; set; }
}
