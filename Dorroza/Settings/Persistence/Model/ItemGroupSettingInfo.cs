/*
 * Entity for ItemGroup setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class ItemGroupSettingInfo : SettingInfo
    {
    }
}
