/*
 * Upgrades device settings from version 4 to 5 by copying SoundActionableNotification into
 * SoundWorkReady and SoundAlert into SoundSystemMessage.
 */
using System.Text.Json;
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class Device5Upgrade : SettingUpgrade<DeviceSettings>
{
	public Device5Upgrade()
		: base(4, 5)
	{ }

	protected override void Upgrade(DeviceSettings setting, JsonDocument jsonDocument, int version)
	{
		var root = jsonDocument.RootElement;
		// Each old flag is read separately, and an absent one leaves its target unchanged.
		if (root.TryGetProperty("SoundActionableNotification", out var actionable))
		{
			setting.SoundWorkReady = actionable.GetBoolean();
		}

		if (root.TryGetProperty("SoundAlert", out var alert))
		{
			setting.SoundSystemMessage = alert.GetBoolean();
		}
	}
}
