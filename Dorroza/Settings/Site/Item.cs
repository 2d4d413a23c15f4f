/*
 * Named item with a display name, per-step durations, and lists of source ids and source names.
 */
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class Item : NamedSetting
{
    public string DisplayName { get; set; }

    public List<ItemDuration> Durations { get; set; }

    public List<string> SourceIds { get; set; }

    public List<string> SourceNames { get; set; }
}
