/*
 * Entity for ServiceItem setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class ServiceItemSettingInfo : SettingInfo
    {
    }
}
