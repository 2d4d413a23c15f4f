/*
 * Fetches settings from the server's settings service, sending the request to the "settings/" path
 * with the web JSON options. Server communication failures are logged and turned into null instead
 * of propagating.
 */
using Dorroza.Communication.Server.Connection;
using Dorroza.Settings.Site;
using Dorroza.Logging;

using Microsoft.Extensions.Logging;

namespace Dorroza.Settings.Server
{
    internal class SettingsServiceClient : ISettingsServiceClient
    {
        private const string ServiceName = "settings";
        private readonly IServerConnection _connection;
        private readonly ILogger _logger;

        public SettingsServiceClient(
            IServerConnectionFactory connectionFactory,
            ILogger<SettingsServiceClient> logger)
        {
            // The connection is created once, with no authorization, and reused for every request.
            _connection = connectionFactory.CreateConnection(AuthorizationType.None);
            _logger = logger;
        }

        public async Task<SettingsResult?> GetSettingsAsync(SettingsRequest request, CancellationToken cancellationToken = default)
        {
            string serviceUri = $"{ServiceName}/";

            try
            {
                SettingsResult result = await _connection.MakeRequestAsync<SettingsRequest, SettingsResult>(
                    serviceUri,
                    request,
                    JsonSerializerOptionsCache.Web,
                    cancellationToken);

                return result;
            }
            catch (ServerCommunicationException ex) when (ex.Result == ServerResult.NotAvailable)
            {
                _logger.LogWarning(
                    "Communication issue retrieving settings from server: {Message}",
                    ex.Message);

                return null;
            }
            catch (ServerCommunicationException ex) 
            {
                _logger.LogAndReportError(
                    ex,
                    "Unexpected error retrieving settings from server.");

                return null;
            }
        }
    }
}
