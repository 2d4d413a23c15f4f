/*
 * Upgrades system settings from version 4 to 5 by setting StaleOrderThreshold to 30, but only when
 * the stored JSON has no such property.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class SystemSettings5Upgrade : SettingUpgrade<SystemSettings>
{
	public SystemSettings5Upgrade()
		: base(4, 5)
	{ }

	protected override void Upgrade(SystemSettings setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{
		var root = jsonDocument.RootElement;
		if (!root.TryGetProperty("StaleOrderThreshold", out var staleOrderThreshold))
		{
			setting.StaleOrderThreshold = 30;
		}
	}
}
