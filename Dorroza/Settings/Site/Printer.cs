/*
 * Named printer with a type, optional profile and endpoint integers, and a Device integer marked
 * RequiredValue.
 */
using Dorroza.DataAnnotations;

namespace Dorroza.Settings.Site;

public class Printer : NamedSetting
{
    public PrinterType Type { get; set; }

    public int? Profile { get; set; }

    public int? IPEndpoint { get; set; }

    [RequiredValue] public int Device { get; set; }
}
