/*
 * Entity for IPEndpoint setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class IPEndpointSettingInfo : SettingInfo
    {
    }
}
