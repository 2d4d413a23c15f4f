/*
 * Pairs an HTTP status code with an optional payload, which defaults to null.
 */
using System.Net;

namespace Dorroza.Communication.Api.Routing
{
    public record Response(HttpStatusCode Code, object? Data = null);
}
