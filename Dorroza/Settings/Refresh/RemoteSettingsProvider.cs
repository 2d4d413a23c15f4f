/*
 * Routes a settings request to the server when this device is the leader or no leader is known,
 * and otherwise to the leader device through the peer client. Whatever either client returns,
 * including null, is handed back unchanged.
 */
using Dorroza.Application;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Settings.Refresh
{
    internal class RemoteSettingsProvider : IRemoteSettingsProvider
    {
        private int? _hostDevice;

        private ILeaderService? _leaderService;
        private readonly ILogger _logger;
        private readonly Peering.ISettingsServiceClient _peerService;
        private readonly IServiceProvider _serviceProvider;
        private readonly Server.ISettingsServiceClient _serverService;

        public RemoteSettingsProvider(
            Peering.ISettingsServiceClient peerService,
            Server.ISettingsServiceClient serverService,
            IServiceProvider serviceProvider,
            ILogger<RemoteSettingsProvider> logger)
        {
            _logger = logger;
            _peerService = peerService;
            _serviceProvider = serviceProvider;
            _serverService = serverService;
        }

        public async Task<SettingsResult?> GetSettingsAsync(SettingsRequest request, CancellationToken cancellationToken)
        {
            // The host device number and the leader service are resolved from the container on the
            // first call and cached in these fields for every later call.
            _hostDevice ??= _serviceProvider.GetRequiredService<IDeviceHostConfigProperties>().Number;
            _leaderService ??= _serviceProvider.GetRequiredService<ILeaderService>();
            int? leader = _leaderService.LeaderDevice;

            // Example: with leader 3 and host 5 the request goes to peer device 3; with leader 5,
            // or no leader, it goes to the server.
            if (!leader.HasValue || leader.Value == _hostDevice.Value)
            {
                _logger.LogDebug(
                    "Requesting settings from server.");

                return await _serverService.GetSettingsAsync(
                    request,
                    cancellationToken);
            }

            _logger.LogDebug(
                "Requesting settings from leader.");

            return await _peerService.GetSettingsAsync(
                leader.Value,
                request,
                cancellationToken);
        }
    }
}
