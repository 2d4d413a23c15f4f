/*
 * Entity for Path setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class PathSettingInfo : SettingInfo
    {
    }
}
