/*
 * Reads and sets the server's time offset over a connection created with AuthorizationType.None;
 * GetOffsetAsync returns the reply as a nullable DateTimeOffset.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Communication.Server.Connection;

namespace Dorroza.State.Services.Server
{
	internal class OffsetServiceClient : IOffsetServiceClient
	{
		private const string ServiceName = "offset";
		private readonly IServerConnection _connection;


		public OffsetServiceClient( IServerConnectionFactory connectionFactory )
		{
			_connection = connectionFactory.CreateConnection( AuthorizationType.None );
		}


		public async Task<DateTimeOffset?> GetOffsetAsync( CancellationToken cancellationToken )
		{
			string          path   = $"offset/";
			DateTimeOffset? offset = await _connection.MakeRequestAsync<DateTimeOffset?>( path, JsonSerializerOptionsCache.Web, cancellationToken );
			return offset;
		}


		public async Task SetOffsetAsync( DateTimeOffset offset, CancellationToken cancellationToken )
		{
			// The round-trip "o" format keeps the offset and fractional seconds, and escaping is
			// needed because a '+' would otherwise be read as a space in a query string.
			string path = $"offset/" + $"?offset={Uri.EscapeDataString(offset.ToString("o"))}";
			await _connection.MakeRequestAsync( path, cancellationToken );
		}
	}
}
