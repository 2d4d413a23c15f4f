/*
 * Entity for Step setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class StepSettingInfo : SettingInfo
    {
    }
}
