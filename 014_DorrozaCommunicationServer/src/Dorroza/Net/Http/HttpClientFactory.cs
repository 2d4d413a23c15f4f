using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;

namespace Dorroza.Net.Http;

/// <summary>
/// Hands out the named clients registered with <c>AddHttpClient</c>, each behind an <see cref="IHttpClient" />.
/// </summary>
public class HttpClientFactory(System.Net.Http.IHttpClientFactory httpClientFactory) : IHttpClientFactory
{
    private readonly System.Net.Http.IHttpClientFactory _httpClientFactory = httpClientFactory;

    public IHttpClient CreateClient()
        => new HttpClientAdapter(_httpClientFactory.CreateClient());

    public IHttpClient CreateClient(string name)
        => new HttpClientAdapter(_httpClientFactory.CreateClient(name));

    private class HttpClientAdapter(HttpClient client) : IHttpClient
    {
        private readonly HttpClient _client = client;

        public HttpRequestHeaders DefaultRequestHeaders => _client.DefaultRequestHeaders;

        public Task<HttpResponseMessage> GetAsync(string? requestUri, CancellationToken cancellationToken)
            => _client.GetAsync(requestUri, cancellationToken);

        public Task<HttpResponseMessage> PostAsync(string? requestUri, HttpContent? content, CancellationToken cancellationToken)
            => _client.PostAsync(requestUri, content, cancellationToken);

        public Task<HttpResponseMessage> PostAsJsonAsync<TValue>(string? requestUri, TValue value, JsonSerializerOptions? options, CancellationToken cancellationToken)
            => _client.PostAsJsonAsync(requestUri, value, options, cancellationToken);

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            => _client.SendAsync(request, cancellationToken);
    }
}
