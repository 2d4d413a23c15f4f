/*
 * Upgrades device settings from version 3 to 4 by copying the single old SoundsEnabled flag to all
 * five per-sound flags.
 */
using System.Text.Json;
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class Device4Upgrade : SettingUpgrade<DeviceSettings>
{
	public Device4Upgrade()
		: base(3, 4)
	{ }

	protected override void Upgrade(DeviceSettings setting, JsonDocument jsonDocument, int version)
	{
		var root = jsonDocument.RootElement;
		// Without the old flag, the five sound flags keep their current values. GetBoolean throws
		// if the stored value is not a JSON boolean.
		if (root.TryGetProperty("SoundsEnabled", out var soundsEnabled))
		{
			var value = soundsEnabled.GetBoolean();
			setting.SoundWorkReady = value;
			setting.SoundSystemMessage = value;
			setting.SoundScanError = value;
			setting.SoundScanSuccess = value;
			setting.SoundScanWarning = value;
		}
	}
}
