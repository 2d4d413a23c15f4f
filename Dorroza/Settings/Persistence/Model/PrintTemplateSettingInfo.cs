/*
 * Entity for PrintTemplate setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class PrintTemplateSettingInfo : SettingInfo
    {
    }
}
