/*
 * Entity for Threshold setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class ThresholdSettingInfo : SettingInfo
    {
    }
}
