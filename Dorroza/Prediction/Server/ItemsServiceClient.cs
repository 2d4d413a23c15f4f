/*
 * Fetches one page of items from the server's items service. It sends the paged request as JSON
 * with the shared web serializer options, and passes a null result back to the caller.
 */
using Dorroza.Communication.Server.Connection;
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Prediction.Server
{
    internal class ItemsServiceClient : IItemsServiceClient
    {
        #region Fields

        private const String ServiceName = "items";
        private readonly IServerConnection _connection;

        #endregion

        #region Constructors

        public ItemsServiceClient(IServerConnectionFactory connectionFactory)
        {
            // One connection without authorization is created here and reused for every request.
            _connection = connectionFactory.CreateConnection(AuthorizationType.None);
        }

        #endregion

        #region Methods

        public async Task<Item[]?> GetItemsAsync(PagedRequest request, CancellationToken cancellationToken)
        {
            // The request path is the service name followed by a slash.
            const String method = ServiceName + "/";

            return await _connection.MakeRequestAsync<PagedRequest, Item[]>(method, request, JsonSerializerOptionsCache.Web, cancellationToken);
        }

        #endregion
    }
}
