/*
 * Upgrades device settings from version 5 to 6 by hiding in-progress items, whatever the stored
 * JSON holds.
 */
using System.Text.Json;
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class Device6Upgrade : SettingUpgrade<DeviceSettings>
{
	public Device6Upgrade()
		: base(5, 6)
	{ }

	protected override void Upgrade(DeviceSettings setting, JsonDocument jsonDocument, int version)
	{
		setting.InProgressItemsVisible = false;
	}
}
