/*
 * Downloads the content at a URL as a byte array and accepts a cancellation token.
 */
namespace Dorroza.Net.Http;

public interface IHttpFileDownloader
{
    Task<byte[]> DownloadBytesAsync(string url, CancellationToken cancellationToken = default);
}
