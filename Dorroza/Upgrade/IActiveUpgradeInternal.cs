/*
 * Adds Start and Stop controls to the public active-upgrade view for internal callers.
 */
namespace Dorroza.Upgrade;

internal interface IActiveUpgradeInternal : IActiveUpgrade {
    void Start();
    void Stop();
}
