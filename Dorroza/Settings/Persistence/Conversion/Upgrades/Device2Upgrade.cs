using Dorroza.Settings.Site;
using System.Text.Json;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

#if LOCALDB 
#pragma warning disable IDE0060
#endif

sealed class Device2Upgrade() : SettingUpgrade<DeviceSettings>(1, 2)
{
    protected override void Upgrade(DeviceSettings setting, JsonDocument jsonDocument, int version)
    {
        var root = jsonDocument.RootElement;
        if (root.TryGetProperty("IPAddressSettings", out var ipAddressSettingsProp))
        {
            setting.IPEndpoint = ipAddressSettingsProp.GetInt32();
        }
    }
}
