/*
 * Entity for PrinterProfile setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class PrinterProfileSettingInfo : SettingInfo
    {
    }
}
