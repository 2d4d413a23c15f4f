using System.Net.Http;
using System.Text.Json;

namespace Dorroza.Net.Http;

/// <summary>
/// An HTTP client behind an interface; the members are those of <see cref="HttpClient"/>.
/// </summary>
public interface IHttpClient
{
    System.Net.Http.Headers.HttpRequestHeaders DefaultRequestHeaders { get; }
    Task<HttpResponseMessage> GetAsync(string? requestUri, CancellationToken cancellationToken);
    Task<HttpResponseMessage> PostAsync(string? requestUri, HttpContent? content, CancellationToken cancellationToken);
    Task<HttpResponseMessage> PostAsJsonAsync<TValue>(string? requestUri, TValue value, JsonSerializerOptions? options, CancellationToken cancellationToken);
    Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken);
}
