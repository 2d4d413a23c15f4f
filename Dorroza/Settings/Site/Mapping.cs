/*
 * One mapping rule: a property and comparison kind, optional Start and End integers, and a list of
 * string values.
 */
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class Mapping
{
    public MappingProperty MappingProperty { get; set; }

    public MappingValueType MappingValueType { get; set; }

    public int? Start { get; set; }

    public int? End { get; set; }

    public List<string> Values { get; set; }
}
