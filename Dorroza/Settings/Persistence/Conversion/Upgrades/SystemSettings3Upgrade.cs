/*
 * Upgrades system settings from version 2 to 3 by copying three renamed flags: FulfillmentBatch,
 * ItemProgress into OrderTimingVisible, and RejectItems into RejectItemVisible.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence.Conversion.Upgrades;

internal class SystemSettings3Upgrade : SettingUpgrade<SystemSettings>
{
	public SystemSettings3Upgrade() : base(2, 3)
	{ }

	protected override void Upgrade(SystemSettings setting, System.Text.Json.JsonDocument jsonDocument, int version)
	{
		var root = jsonDocument.RootElement;
		// Each flag is handled separately, and a missing one leaves its setting as it was.
		if (root.TryGetProperty("FulfillmentBatch", out var fulfillmentBatch))
		{
			setting.FulfillmentBatchVisible = fulfillmentBatch.GetBoolean();
		}

		if (root.TryGetProperty("ItemProgress", out var itemProgress))
		{
			setting.OrderTimingVisible = itemProgress.GetBoolean();
		}

		if (root.TryGetProperty("RejectItems", out var rejectItems))
		{
			setting.RejectItemVisible = rejectItems.GetBoolean();
		}
	}
}
