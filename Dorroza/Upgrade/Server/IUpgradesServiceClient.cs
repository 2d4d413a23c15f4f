/*
 * Fetches upgrade details from the server for a described device.
 */
namespace Dorroza.Upgrade.Server;

internal interface IUpgradesServiceClient {
    Task<UpgradeInfo> GetUpgradeAsync(DeviceInfo deviceInfo, CancellationToken cancellationToken);
}
