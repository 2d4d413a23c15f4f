/*
 * Entity for StationSummary setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class StationSummarySettingInfo : SettingInfo
    {
    }
}
