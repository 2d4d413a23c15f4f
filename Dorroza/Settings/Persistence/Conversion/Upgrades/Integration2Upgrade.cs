using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class Integration2Upgrade : SettingUpgrade<Integration>
{
	public Integration2Upgrade()
		: base(1, 2)
	{ }

	protected override void Upgrade(Integration setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{
		var root = jsonDocument.RootElement;
		// The old flag becomes an enum: true means Inclusive and false means None. When the flag
		// is absent, ChannelLimitType stays unchanged.
		if (root.TryGetProperty("LimitedByChannel", out var limitedByChannel))
		{
			var value = limitedByChannel.GetBoolean();
			setting.ChannelLimitType = value ? ChannelLimitType.Inclusive : ChannelLimitType.None;
		}
	}
}
