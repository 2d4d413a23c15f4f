/*
 * Upgrades system settings from version 3 to 4 by copying ItemProgressVisible into
 * ItemTimingVisible. Without that property, ItemTimingVisible stays unchanged.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class SystemSettings4Upgrade : SettingUpgrade<SystemSettings>
{
	public SystemSettings4Upgrade()
		: base(3, 4)
	{ }

	protected override void Upgrade(SystemSettings setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{
		var root = jsonDocument.RootElement;
		if (root.TryGetProperty("ItemProgressVisible", out var itemTiming))
		{
			setting.ItemTimingVisible = itemTiming.GetBoolean();
		}
	}
}
