/*
 * Entity for Integration setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class IntegrationSettingInfo : SettingInfo
    {
    }
}
