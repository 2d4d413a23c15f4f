/*
 * Named item group listing item integers and mapping rules.
 */
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class ItemGroup : NamedSetting
{
    public List<int> Items { get; set; }

    public List<Mapping> Mappings { get; set; }
}
