/*
 * Named path holding a list of step integers.
 */
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class Path : NamedSetting
{
    public List<int> Steps { get; set; }
}
