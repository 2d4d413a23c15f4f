/*
 * Named print configuration listing StepPrintTrigger entries.
 */
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class PrintConfig : NamedSetting
{
    public List<StepPrintTrigger> PrintTriggers { get; set; }
}
