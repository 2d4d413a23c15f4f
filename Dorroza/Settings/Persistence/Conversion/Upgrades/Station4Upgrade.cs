/*
 * Upgrades station settings from version 3 to 4 by turning the stored FilterDestinations integer
 * array into DestinationFilters.
 */
using Dorroza.Settings.Site;
using System.Text.Json;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class Station4Upgrade : SettingUpgrade<Station>
{
	public Station4Upgrade()
		: base(3, 4)
	{ }

	protected override void Upgrade(Station setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{
		var root = jsonDocument.RootElement;
		if (root.TryGetProperty("FilterDestinations", out var filterDestinations))
		{
			setting.DestinationFilters = filterDestinations.EnumerateArray().Select(x => x.GetInt32()).ToList();
			// An empty array becomes null rather than an empty list. For example, [] gives null,
			// while [2, 7] gives a list of two items.
			if (setting.DestinationFilters.Count == 0)
			{
				setting.DestinationFilters = null;
			}
		}

		root.TryGetProperty("StatusView", out var statusView);
		root.TryGetProperty("StatusToggle", out var statusToggle);
	}
}
