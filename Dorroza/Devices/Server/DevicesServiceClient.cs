/*
 * Fetches the device list from the server's "devices" service over one connection, created once
 * with standard authorization.
 */
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Connection;
using Dorroza.Device.Services.Server;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ServerDevice = Dorroza.Authentication.Site.Device;

namespace Dorroza.Devices.Server;

using JsonSerializerOptionsCache = Dorroza.Device.Services.Server.JsonSerializerOptionsCache;

internal class DevicesServiceClient : IDevicesServiceClient
{
    private const string ServiceName = "devices";
    private readonly IServerConnection _connection;

    public DevicesServiceClient(IServerConnectionFactory connectionFactory)
    {
        _connection = connectionFactory.CreateConnection(AuthorizationType.Standard);
    }

    /// <summary>
    /// A null updatedSince requests the full list "devices/". Otherwise the URL-encoded time is
    /// added as the updatedSince query parameter. The reply is read as JSON with the Web options.
    /// </summary>
    public async Task<List<ServerDevice>> GetDevicesAsync(DateTimeOffset? updatedSince, CancellationToken cancellationToken)
    {
        string url = $"{ServiceName}/";

        if (updatedSince != null)
        {
            url += $"?updatedSince={updatedSince.Value.UrlEncode()}";
        }

        return await _connection.MakeRequestAsync<List<ServerDevice>>(url, JsonSerializerOptionsCache.Web, cancellationToken);
    }
}
