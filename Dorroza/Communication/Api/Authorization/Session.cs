/*
 * Groups an application's access key, identity, service permissions and an expiring token.
 */
using Dorroza.Integrations.Site;

namespace Dorroza.Communication.Api.Authorization;

internal record Session(
    string AccessKey,
    Guid ApplicationId,
    string ApplicationName,
    ServicePermission[] Permissions,
    string Token,
    DateTimeOffset Expiration);
