/*
 * Entity for CapacitySchedule setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class CapacityScheduleSettingInfo : SettingInfo
    {
    }
}
