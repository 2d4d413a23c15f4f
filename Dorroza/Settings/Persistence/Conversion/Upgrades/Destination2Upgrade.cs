using Dorroza.Settings.Site;
using System.Text.Json;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

#if LOCALDB 
#pragma warning disable IDE0060
#endif

sealed class Destination2Upgrade() : SettingUpgrade<Destination>(1, 2)
{
    protected override void Upgrade(Destination setting, JsonDocument jsonDocument, int version)
    {
    }
}
