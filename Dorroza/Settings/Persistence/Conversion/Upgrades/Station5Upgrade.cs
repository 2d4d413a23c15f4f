/*
 * Upgrades station settings from version 4 to 5 by carrying StatusFilters over as FilterAllVisible
 * and StatusFilterDefault as FilterDefault.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class Station5Upgrade : SettingUpgrade<Station>
{
	public Station5Upgrade()
		: base(4, 5)
	{ }

	protected override void Upgrade(Station setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{
		var source = jsonDocument.RootElement;
		if (source.TryGetProperty("StatusFilters", out var allVisible))
		{
			setting.FilterAllVisible = allVisible.GetBoolean();
		}

		if (source.TryGetProperty("StatusFilterDefault", out var defaultFilter))
		{
			// The stored integer is cast directly to StatusFilterType, so a number with no
			// matching member is kept as it is.
			setting.FilterDefault = (StatusFilterType)defaultFilter.GetInt32();
		}
	}
}
