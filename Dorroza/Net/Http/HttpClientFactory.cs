using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;

namespace Dorroza.Net.Http;

/// <summary>
/// Implementation of <see cref="IHttpClientFactory"/> on the named clients of
/// <see cref="System.Net.Http.IHttpClientFactory"/>.
/// </summary>
internal class HttpClientFactory(System.Net.Http.IHttpClientFactory httpClientFactory) : IHttpClientFactory
{
    public IHttpClient CreateClient() => new HttpClientAdapter(httpClientFactory.CreateClient());

    public IHttpClient CreateClient(string name) => new HttpClientAdapter(httpClientFactory.CreateClient(name));

    /// <summary>
    /// Implementation of <see cref="IHttpClient"/> that passes each call on to an <see cref="HttpClient"/>.
    /// </summary>
    private sealed class HttpClientAdapter(HttpClient client) : IHttpClient
    {
        public System.Net.Http.Headers.HttpRequestHeaders DefaultRequestHeaders => client.DefaultRequestHeaders;

        public Task<HttpResponseMessage> GetAsync(string? requestUri, CancellationToken cancellationToken) =>
            client.GetAsync(requestUri, cancellationToken);

        public Task<HttpResponseMessage> PostAsync(string? requestUri, HttpContent? content, CancellationToken cancellationToken) =>
            client.PostAsync(requestUri, content, cancellationToken);

        public Task<HttpResponseMessage> PostAsJsonAsync<TValue>(string? requestUri, TValue value, JsonSerializerOptions? options, CancellationToken cancellationToken) =>
            client.PostAsJsonAsync(requestUri, value, options, cancellationToken);

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            client.SendAsync(request, cancellationToken);
    }
}
