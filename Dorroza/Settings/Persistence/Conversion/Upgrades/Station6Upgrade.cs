/*
 * Upgrades station settings from version 5 to 6 without changing the setting itself.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class Station6Upgrade : SettingUpgrade<Station>
{
	public Station6Upgrade()
		: base(5, 6)
	{ }

	protected override void Upgrade(Station setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{ }
}
