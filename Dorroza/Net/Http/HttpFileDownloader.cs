namespace Dorroza.Net.Http;

/// <summary>
/// Implementation of <see cref="IHttpFileDownloader"/> on the "External" client, which has no base
/// address.
/// </summary>
internal class HttpFileDownloader(IHttpClientFactory httpClientFactory) : IHttpFileDownloader
{
    public async Task<byte[]> DownloadBytesAsync(string url, CancellationToken cancellationToken = default)
    {
        using var response = await httpClientFactory.CreateClient("External").GetAsync(url, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsByteArrayAsync(cancellationToken);
    }
}
