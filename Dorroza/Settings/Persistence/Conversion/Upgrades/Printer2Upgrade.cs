/*
 * Upgrades printer settings from version 1 to 2 by copying the integer under IPAddressSettings
 * into IPEndpoint. If that property is absent, IPEndpoint is unchanged.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class Printer2Upgrade : SettingUpgrade<Printer>
{
	public Printer2Upgrade()
		: base(1, 2)
	{ }

	protected override void Upgrade(Printer setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{
		var root = jsonDocument.RootElement;
		if (root.TryGetProperty("IPAddressSettings", out var ipEndpoint))
		{
			setting.IPEndpoint = ipEndpoint.GetInt32();
		}
	}
}
