/*
 * Adds internal calls that mark an upgrade as required or begin one from an UpgradeInfo.
 */
namespace Dorroza.Upgrade;

internal interface IUpgradeServiceInternal : IUpgradeService, IUpgradeStatus {
    void RequireUpgrade();
    void Upgrade(UpgradeInfo upgradeInfo);
}
