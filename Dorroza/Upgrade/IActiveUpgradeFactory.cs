/*
 * Creates a startable and stoppable active upgrade from an UpgradeInfo description.
 */
using Dorroza.Communication.Server.Connection;

namespace Dorroza.Upgrade;

internal interface IActiveUpgradeFactory {
    IActiveUpgradeInternal Create(UpgradeInfo upgradeInfo);
}
