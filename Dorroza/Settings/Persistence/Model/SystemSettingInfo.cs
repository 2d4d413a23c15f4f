/*
 * Entity for System setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class SystemSettingInfo : SettingInfo
    {
    }
}
