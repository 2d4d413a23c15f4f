using System.Net;
using Sentry;
using Sentry.Extensibility;
using Sentry.Http;
using Sentry.Protocol.Envelopes;

namespace Dorroza.Application.Logging;

/// <summary>
/// Sends error reports over HTTP through the proxy that the options name, or directly without one.
/// </summary>
internal class ProxySentryHttpTransport : HttpTransportBase, ITransport
{
    private readonly HttpClient _httpClient;

    public ProxySentryHttpTransport(SentryOptions options) : base(options)
    {
        _httpClient = new HttpClient(new HttpClientHandler
        {
            AutomaticDecompression = DecompressionMethods.All,
            Proxy = options.HttpProxy,
            UseProxy = options.HttpProxy is not null,
        });
    }

    public async Task SendEnvelopeAsync(Envelope envelope, CancellationToken cancellationToken = default)
    {
        using var processed = ProcessEnvelope(envelope);
        if (processed.Items.Count == 0)
            return;

        using var request = CreateRequest(processed);
        using var response = await _httpClient.SendAsync(request, cancellationToken);
        await HandleResponseAsync(response, processed, cancellationToken);
    }
}
