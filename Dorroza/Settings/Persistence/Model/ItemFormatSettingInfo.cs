/*
 * Entity for ItemFormat setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class ItemFormatSettingInfo : SettingInfo
    {
    }
}
