/*
 * Named day part: a Days value and a start time.
 */
namespace Dorroza.Settings.Site;

public class DayPart : NamedSetting
{
    public Days Days { get; set; }

    public TimeOnly Start { get; set; }
}
