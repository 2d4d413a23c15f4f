/*
 * Entity for PrintConfig setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class PrintConfigSettingInfo : SettingInfo
    {
    }
}
