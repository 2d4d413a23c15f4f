/*
 * Entity for GuestMessage setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class GuestMessageSettingInfo : SettingInfo
    {
    }
}
