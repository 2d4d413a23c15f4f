/*
 * Requests upgrade info by sending the device info to the server's upgrades endpoint. It uses a
 * standard-authorized connection that is created once in the constructor and reused for every
 * call.
 */
using Dorroza.Communication.Server.Connection;

namespace Dorroza.Upgrade.Server;

internal class UpgradesServiceClient : IUpgradesServiceClient {
    const string ServiceName = "upgrades";

    private readonly IServerConnection _connection;

    public UpgradesServiceClient(IServerConnectionFactory connectionFactory) {
        _connection = connectionFactory.CreateConnection(AuthorizationType.Standard);
    }

    public async Task<UpgradeInfo> GetUpgradeAsync(
        DeviceInfo deviceInfo,
        CancellationToken cancellationToken) {

        // The request uses the shared web JSON settings, and the cancellation token is passed
        // straight through.
        return await _connection.MakeRequestAsync<DeviceInfo, UpgradeInfo>(
            "upgrades/", deviceInfo, JsonSerializerOptionsCache.Web, cancellationToken);
    }
}
