/*
 * Carries one day-part number, tagged as a settings reference.
 */
using Dorroza.Settings.DataAnnotations;

namespace Dorroza.State.Services;

public class DayPartSet
{
    [SettingAttribute]
    public int DayPart { get; set; }
}
