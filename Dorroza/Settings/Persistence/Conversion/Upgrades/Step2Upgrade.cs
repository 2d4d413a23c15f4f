/*
 * Upgrades steps from version 1 to 2 by rebuilding the destination stations from the old Rules
 * array.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class Step2Upgrade : SettingUpgrade<Step>
{
	public Step2Upgrade()
		: base(1, 2)
	{ }

	protected override void Upgrade(Step setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{
		var root = jsonDocument.RootElement;
		if (root.TryGetProperty("Rules", out var rules))
		{
			// Whenever Rules exists, both lists are reset to empty, and BalancedStations stays
			// empty.
			setting.BalancedStations = new();
            setting.DestinationStations = new();

            foreach (var rule in rules.EnumerateArray())
			{
				// A rule needs both Number and Station to be added. For example, a rule holding
				// only Number 3 adds nothing.
				if (rule.TryGetProperty("Number", out var number)
                    && rule.TryGetProperty("Station", out var station))
				{
					setting.DestinationStations.Add(new StepDestinationStation
					{
						Destination = number.GetInt32(),
						Station = station.GetInt32()
					});
				}
			}
		}
	}
}
