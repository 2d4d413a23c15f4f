/*
 * Connects a component to the upgrade service it reports to.
 */
namespace Dorroza.Upgrade.Peering;

internal interface IPeerMonitor {
    void Initialize(IUpgradeServiceInternal upgradeService);
}
