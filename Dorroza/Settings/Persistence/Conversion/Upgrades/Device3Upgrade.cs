using Dorroza.Settings.Site;
using System.Text.Json;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

#if LOCALDB 
#pragma warning disable IDE0060
#endif

sealed class Device3Upgrade() : SettingUpgrade<DeviceSettings>(2, 3)
{
    protected override void Upgrade(DeviceSettings setting, JsonDocument jsonDocument, int version)
    {
        var root = jsonDocument.RootElement;
        if (root.TryGetProperty("StartOnly", out var startOnlyProp) && startOnlyProp.GetBoolean())
        {
            setting.MakeStationMode = MakeStationMode.StartOnly;
        }
    }
}
