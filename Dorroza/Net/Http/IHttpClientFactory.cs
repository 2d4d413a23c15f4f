/*
 * Creates IHttpClient instances, either a default one or one chosen by name.
 */
namespace Dorroza.Net.Http;

public interface IHttpClientFactory
{
    IHttpClient CreateClient();
    IHttpClient CreateClient(string name);
}
