using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace Dorroza.Tests.Site;

/// <summary>
/// The site server stand-in (stubs/SiteServer), started on a free loopback port for one test.
/// </summary>
internal sealed class SiteStandIn : IDisposable
{
    private readonly Process _process;

    private SiteStandIn(Process process, string url)
    {
        _process = process;
        Url = url;
        Client = new HttpClient { BaseAddress = new Uri(url) };
    }

    public HttpClient Client { get; }
    public string Url { get; }

    public static async Task<SiteStandIn> StartAsync()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
        listener.Stop();
        var directory = Path.Combine(AppContext.BaseDirectory, "site-server");
        var start = new ProcessStartInfo("dotnet", ["SiteServer.dll", "--urls", url]) { WorkingDirectory = directory };
        var site = new SiteStandIn(Process.Start(start)!, url);
        for (var tries = 0; ; tries++)
        {
            try
            {
                await site.Client.GetAsync("backoffice/texts");
                return site;
            }
            catch (HttpRequestException) when (tries < 100)
            {
                await Task.Delay(200);
            }
        }
    }

    public void Dispose()
    {
        Client.Dispose();
        _process.Kill();
        _process.WaitForExit();
        _process.Dispose();
    }
}
