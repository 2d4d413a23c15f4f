/*
 * Upgrades guest messages from version 1 to 2 by giving group delete and group reject triggers a
 * threshold of 5 when none is set.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class GuestMessage2Upgrade : SettingUpgrade<GuestMessage>
{
	public GuestMessage2Upgrade()
		: base(1, 2)
	{ }

	protected override void Upgrade(GuestMessage setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{
		if (setting.Trigger == Messaging.TextTrigger.GroupDeleteItems
			|| setting.Trigger == Messaging.TextTrigger.GroupRejectItems)
		{
			// A threshold that is already set is kept.
			if (!setting.Threshold.HasValue)
			{
				setting.Threshold = 5;
			}
		}
	}
}
