/*
 * Entity for Item setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class ItemSettingInfo : SettingInfo
    {
    }
}
