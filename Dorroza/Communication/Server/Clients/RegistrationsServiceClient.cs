/*
 * Client for the registrations route on the server: each call gets a new connection from the
 * factory and sends to the same "registrations/" route. Listing and deleting use Standard
 * authorization, while registering uses Basic. Listing can be limited to records updated since a
 * given time, and deleting counts a not-found reply as done.
 */
#nullable enable

using Dorroza.Communication.Server.Connection;
using Dorroza.Registration.Site;

namespace Dorroza.Communication.Server.Clients;

internal class RegistrationsServiceClient : IRegistrationsServiceClientInternal
{
    /// <summary>
    /// All three calls build the same route from this name, "registrations/", and differ only in
    /// the connection method and authorization.
    /// </summary>
    private const string ServiceName = "registrations";
    private readonly IServerConnectionFactory _connectionFactory;

    public RegistrationsServiceClient(IServerConnectionFactory connectionFactory)
    {
        _connectionFactory = connectionFactory;
    }

    public async Task<List<Registration.Site.Registration>?> GetRegistrationsAsync(
        DateTimeOffset? updatedSince,
        CancellationToken cancellationToken)
    {
        var connection = _connectionFactory.CreateConnection(AuthorizationType.Standard);

        var route = $"{ServiceName}/";

        // Without a value the route stays "registrations/"; with one it becomes
        // "registrations/?updatedSince=" plus the encoded time.
        if (updatedSince.HasValue)
        {
            // Must be URL-encoded before concatenation as any '+' will otherwise be parsed as a space character.
            route += $"?updatedSince={updatedSince.Value.UrlEncode()}";
        }

        // The declared result is nullable, so callers must handle a null list.
        return await connection.MakeRequestAsync<List<Registration.Site.Registration>>(
            route,
            JsonSerializerOptionsCache.Web,
            cancellationToken);
    }

    public async Task<RegisterResult?> RegisterAsync(RegisterRequest registrationInfo, CancellationToken cancellationToken)
    {
        var connection = _connectionFactory.CreateConnection(AuthorizationType.Basic);

        var route = $"{ServiceName}/";

        return await connection.MakeRequestAsync<RegisterRequest, RegisterResult>(
            route,
            registrationInfo,
            JsonSerializerOptionsCache.Web,
            cancellationToken);
    }

    public async Task DeleteDeviceRegistrationAsync(CancellationToken cancellationToken = default)
    {
        var connection = _connectionFactory.CreateConnection(AuthorizationType.Standard);

        var route = $"{ServiceName}/";

        // Only a 404 is swallowed, so deleting twice succeeds; other status codes and other
        // exception types still reach the caller.
        try
        {
            await connection.MakeDeleteRequestAsync(route, cancellationToken);
        }
        catch (ServerCommunicationException ex) when (ex.HttpStatusCode == System.Net.HttpStatusCode.NotFound)
        {
            // Device may already be deregistered — treat as success.
        }
    }
}
