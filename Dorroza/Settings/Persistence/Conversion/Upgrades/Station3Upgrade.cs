/*
 * Upgrades station settings from version 2 to 3 by making destinations and expo items visible,
 * ignoring the stored JSON.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class Station3Upgrade : SettingUpgrade<Station>
{
	public Station3Upgrade()
		: base(2, 3)
	{ }

	protected override void Upgrade(Station setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{
		setting.DestinationVisible = true;
		setting.ExpoItemsVisible = true;
	}
}
