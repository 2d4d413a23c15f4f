/*
 * Entity for Capacity setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class CapacitySettingInfo : SettingInfo
    {
    }
}
