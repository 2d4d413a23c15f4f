/*
 * Entity for Priority setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class PrioritySettingInfo : SettingInfo
    {
    }
}
