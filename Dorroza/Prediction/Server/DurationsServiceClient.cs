/*
 * Fetches one page of durations from the server's durations service. It sends the paged request as
 * JSON with the shared web serializer options, and passes a null result back to the caller.
 */
using Dorroza.Communication.Server.Connection;
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Prediction.Server
{
    internal class DurationsServiceClient : IDurationsServiceClient
    {
        #region Fields

        private const String ServiceName = "durations";
        private readonly IServerConnection _connection;

        #endregion

        #region Constructors

        public DurationsServiceClient(IServerConnectionFactory connectionFactory)
        {
            // One connection without authorization is created here and reused for every request.
            _connection = connectionFactory.CreateConnection(AuthorizationType.None);
        }

        #endregion

        #region Methods

        public async Task<Duration[]?> GetDurationsAsync(PagedRequest request, CancellationToken cancellationToken)
        {
            // The request path is the service name followed by a slash.
            const String method = ServiceName + "/";

            return await _connection.MakeRequestAsync<PagedRequest, Duration[]>(method, request, JsonSerializerOptionsCache.Web, cancellationToken);
        }

        #endregion
    }
}
