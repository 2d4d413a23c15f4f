using System.IO.Compression;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;
using Dorroza.Application;
using Dorroza.Data;
using Dorroza.Persistence.System;
using Dorroza.Tests.Persistence;
using Dorroza.Tests.Application;
using Dorroza.Tests.Site;
using Dorroza.Upgrade;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Upgrade;

public class UpgradeTests
{
    [Fact]
    public async Task AnUpgradeTheSitePublishes_IsFoundDownloadedAndUnpackedOverTheApplication()
    {
        using var directories = new TempDirectories();
        using var site = await SiteStandIn.StartAsync();
        File.WriteAllText(Path.Combine(directories.GetRoot(), "app.dll"), "old");
        using var files = FileServer.Start(CreatePackage(directories.GetRoot()));
        var host = await ActivatedDevice.ActivateAsync(directories, site);
        var upgrade = new JsonObject
        {
            ["platform"] = RuntimeInformation.RuntimeIdentifier,
            ["version"] = "99.0.0",
            ["url"] = files.Url + "99.0.0.zip",
            ["dataResetTime"] = DateTimeOffset.UtcNow,
        };
        (await site.Client.PutAsync("backoffice/upgrades", new StringContent(upgrade.ToJsonString(), null, "application/json"))).EnsureSuccessStatusCode();

        await using var services = ActivatedDevice.CreateServices(directories, site.Url)
            .AddSingleton<IDeviceHostConfigProperties>(host)
            .BuildServiceProvider();
        await services.GetRequiredService<ISystemRepository>().InitializeAsync(CancellationToken.None);
        var target = services.GetServices<IRefreshTarget>().OfType<UpgradeRefreshTarget>().Single();

        Assert.True(await target.ProcessAsync(new RefreshContext(RefreshTriggers.Initial, true, true, host.Number, false), CancellationToken.None));
        Assert.Equal(new Version(99, 0, 0), services.GetRequiredService<IUpgradeService>().ActiveUpgrade!.Version);
        for (var tries = 0; File.ReadAllText(Path.Combine(directories.GetRoot(), "app.dll")) == "old" && tries < 100; tries++)
            await Task.Delay(100);

        Assert.Equal("new", File.ReadAllText(Path.Combine(directories.GetRoot(), "app.dll")));
        Assert.Equal(UpgradeStatus.Complete, services.GetRequiredService<IUpgradeStatus>().Status);
        services.GetRequiredService<IUpgradeService>().Terminate();
        await services.GetRequiredService<ISystemRepository>().TerminateAsync();
    }

    private static byte[] CreatePackage(string root)
    {
        var package = Directory.CreateDirectory(Path.Combine(root, "package")).FullName;
        File.WriteAllText(Path.Combine(package, "app.dll"), "new");
        using var stream = new MemoryStream();
        ZipFile.CreateFromDirectory(package, stream);
        Directory.Delete(package, true);
        return stream.ToArray();
    }

    /// <summary>
    /// Serves one file on a loopback port, with its length for HEAD and byte ranges for GET.
    /// </summary>
    private sealed class FileServer : IDisposable
    {
        private readonly HttpListener _listener = new();

        public string Url { get; private init; } = "";

        public static FileServer Start(byte[] content)
        {
            var port = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            var server = new FileServer { Url = url };
            server._listener.Prefixes.Add(url);
            server._listener.Start();
            _ = Task.Run(async () =>
            {
                while (server._listener.IsListening)
                {
                    var context = await server._listener.GetContextAsync();
                    var range = context.Request.Headers["Range"];
                    var (start, end) = (0, content.Length - 1);
                    if (range is not null)
                    {
                        var bounds = range["bytes=".Length..].Split('-');
                        (start, end) = (int.Parse(bounds[0]), int.Parse(bounds[1]));
                        context.Response.StatusCode = 206;
                    }
                    context.Response.ContentLength64 = end - start + 1;
                    if (context.Request.HttpMethod == "GET")
                        await context.Response.OutputStream.WriteAsync(content.AsMemory(start, end - start + 1));
                    context.Response.Close();
                }
            });
            return server;
        }

        public void Dispose() => _listener.Close();
    }
}
