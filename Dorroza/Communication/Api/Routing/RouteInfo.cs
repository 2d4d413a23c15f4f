/*
 * Describes one API route: its path, HTTP verb, request type, authentication and permission
 * requirements, optional validator, and async handler returning a Response.
 */
using Dorroza.Api.Validation;
using Dorroza.Integrations.Site;
using System.Net.Http;

namespace Dorroza.Communication.Api.Routing;

internal record RouteInfo(
    string Route,
    bool RequiresAuth,
    ServicePermission? Permission,
    HttpMethod Verb,
    Type RequestType,
    IValidator? Validator,
    Func<object, Guid?, IReadOnlyDictionary<string,string>, CancellationToken, Task<Response>> HandlerAsync
);
