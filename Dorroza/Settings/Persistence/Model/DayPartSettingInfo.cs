/*
 * Entity for DayPart setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class DayPartSettingInfo : SettingInfo
    {
    }
}
