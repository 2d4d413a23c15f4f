using System.Net.Http.Headers;
using System.Text.Json;

namespace Dorroza.Net.Http;

/// <summary>
/// The members of an <see cref="HttpClient" /> that the server connections and webhooks call.
/// </summary>
public interface IHttpClient
{
    HttpRequestHeaders DefaultRequestHeaders { get; }

    Task<HttpResponseMessage> GetAsync(string? requestUri, CancellationToken cancellationToken);

    Task<HttpResponseMessage> PostAsync(string? requestUri, HttpContent? content, CancellationToken cancellationToken);

    Task<HttpResponseMessage> PostAsJsonAsync<TValue>(string? requestUri, TValue value, JsonSerializerOptions? options, CancellationToken cancellationToken);

    Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken);
}
