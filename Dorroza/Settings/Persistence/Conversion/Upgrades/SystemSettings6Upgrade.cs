/*
 * Upgrades system settings from version 5 to 6 by setting StaleOrderThreshold to null whenever the
 * stored JSON contains that property, whatever its value.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class SystemSettings6Upgrade : SettingUpgrade<SystemSettings>
{
	public SystemSettings6Upgrade()
		: base(5, 6)
	{ }

	protected override void Upgrade(SystemSettings setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{
		var root = jsonDocument.RootElement;
		if (root.TryGetProperty("StaleOrderThreshold", out var staleOrderThreshold))
		{
			setting.StaleOrderThreshold = null;
		}
	}
}
