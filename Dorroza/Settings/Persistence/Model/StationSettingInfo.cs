/*
 * Entity for Station setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class StationSettingInfo : SettingInfo
    {
    }
}
