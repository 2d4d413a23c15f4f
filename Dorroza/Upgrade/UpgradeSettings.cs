/*
 * Holds the auto-upgrade flag fixed at registration; when it is true, UpgradeService.Upgrade
 * returns without starting anything.
 */
namespace Dorroza.Upgrade;

internal class UpgradeSettings
{
	public UpgradeSettings(bool autoUpgradeDisabled) => AutoUpgradeDisabled = autoUpgradeDisabled;

	internal bool AutoUpgradeDisabled { get; }
}
