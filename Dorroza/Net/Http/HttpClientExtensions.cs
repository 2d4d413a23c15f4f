using System.Net.Http.Headers;
using System.Reflection;

namespace Dorroza.Net.Http;

/// <summary>
/// Extensions of <see cref="HttpClient" />.
/// </summary>
public static class HttpClientExtensions
{
    /// <summary>
    /// Names the application and its version in the User-Agent header, e.g. "Dorroza/1.2.3.0". A null
    /// assembly leaves the header unset.
    /// </summary>
    public static void SetUserAgent(this HttpClient httpClient, Assembly? applicationAssembly)
    {
        var name = applicationAssembly?.GetName();
        if (name?.Name is null)
            return;

        httpClient.DefaultRequestHeaders.UserAgent.Add(new ProductInfoHeaderValue(name.Name, name.Version?.ToString()));
    }
}
