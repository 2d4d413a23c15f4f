/*
 * Entity for Reason setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class ReasonSettingInfo : SettingInfo
    {
    }
}
