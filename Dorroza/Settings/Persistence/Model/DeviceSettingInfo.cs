/*
 * Entity for Device setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class DeviceSettingInfo : SettingInfo
    {
    }
}
