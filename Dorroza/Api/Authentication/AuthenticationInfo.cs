/*
 * Immutable record of an access key, secret and optional site, which defaults to null.
 */
namespace Dorroza.Api.Authentication
{
    public record AuthenticationInfo(string AccessKey, string AccessSecret, string? Site = null);
}
