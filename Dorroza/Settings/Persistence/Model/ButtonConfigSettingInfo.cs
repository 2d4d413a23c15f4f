/*
 * Entity for ButtonConfig setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class ButtonConfigSettingInfo : SettingInfo
    {
    }
}
