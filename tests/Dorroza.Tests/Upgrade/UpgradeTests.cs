using System.IO.Compression;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;
using Dorroza.Application;
using Dorroza.Data;
using Dorroza.Integrations;
using Dorroza.Persistence;
using Dorroza.Persistence.System;
using Dorroza.Prediction;
using Dorroza.Prediction.Persistence;
using Dorroza.Settings;
using Dorroza.SiteInfo;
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

    [Fact]
    public async Task TheDataResetOfAnUpgradeAtStart_KeepsTheStoredApplication_AndRewindsPredictionsOnceSettingsSayTheyAreOn()
    {
        using var directories = new TempDirectories();
        using var site = await SiteStandIn.StartAsync();
        var ordering = Guid.NewGuid();
        await site.Client.PutAsync("backoffice/applications", new StringContent(
            $$"""
            [{ "id": "{{ordering}}", "name": "Online Ordering", "isEnabled": true, "apiAccessKey": "ordering", "apiAccessSecret": "hash",
               "servicePermissions": ["AddOrder"], "webhookSecret": "secret", "webhookTriggers": ["OrderReady"], "webhookUrl": "https://ordering.example/" }]
            """, null, "application/json"));
        await site.Client.PutAsync("backoffice/settings/Integration", new StringContent(
            $$"""[{ "number": 1, "name": "Online Ordering", "application": "{{ordering}}" }]""", null, "application/json"));
        await site.Client.PutAsync("backoffice/settings/System", new StringContent(
            """[{ "number": 1, "guestExperience": true, "dynamicDurations": true }]""", null, "application/json"));
        var host = await ActivatedDevice.ActivateAsync(directories, site);
        ServiceProvider Start() => ActivatedDevice.CreateServices(directories, site.Url)
            .AddDatabase()
            .AddPrediction()
            .AddSingleton<IDeviceHostConfigProperties>(host)
            .AddSingleton(Fake.Of<ISiteInfoService>(("GetSiteInfo", () => new SiteInformation { GuestExperience = true })))
            .BuildServiceProvider();

        // A start before the upgrade: settings loaded, the application stored, predictions kept.
        await using (var services = Start())
        {
            await services.GetRequiredService<ISystemRepository>().InitializeAsync(CancellationToken.None);
            var settings = services.GetRequiredService<ISettingsService>();
            await settings.InitializeAsync(CancellationToken.None);
            await settings.LoadSettingsAsync(CancellationToken.None);
            var applications = services.GetRequiredService<IApplicationServiceInternal>();
            await applications.InitializeAsync(CancellationToken.None);
            Assert.True(await applications.RefreshApplicationsAsync(new RefreshContext(RefreshTriggers.Initial, true, true, host.Number, false), CancellationToken.None));
            await services.GetRequiredService<IPredictionService>().InitializeAsync(CancellationToken.None);
            await services.GetRequiredService<IPredictionService>().TerminateAsync();
            await applications.TerminateAsync();
            await services.GetRequiredService<Dorroza.Settings.Persistence.ISettingsRepository>().TerminateAsync();
        }

        // The next start: the upgrade found there resets the data while the settings still load.
        await using (var services = Start())
        {
            var resetBefore = new DateTimeOffset(2026, 1, 2, 3, 0, 0, TimeSpan.Zero);
            await services.GetRequiredService<ISystemRepository>().InitializeAsync(CancellationToken.None);
            var settings = services.GetRequiredService<ISettingsService>();
            await settings.InitializeAsync(CancellationToken.None);
            var targets = services.GetServices<IUpgradeDataResetTarget>().ToList();
            foreach (var target in targets.Where(t => t is not PredictionDataResetTarget))
                await target.ResetAsync(resetBefore, CancellationToken.None);
            var predictionReset = targets.OfType<PredictionDataResetTarget>().Single().ResetAsync(resetBefore, CancellationToken.None);
            await settings.LoadSettingsAsync(CancellationToken.None);
            await predictionReset.WaitAsync(TimeSpan.FromSeconds(10));

            var applications = services.GetRequiredService<IApplicationServiceInternal>();
            await applications.InitializeAsync(CancellationToken.None);
            Assert.Equal("Online Ordering", Assert.Single(applications.GetApplications()).Name);
            Assert.Equal(resetBefore, await services.GetRequiredService<IPredictionRepository>().GetItemsLastUpdatedAsync(CancellationToken.None));
            await services.GetRequiredService<IPredictionService>().TerminateAsync();
            await applications.TerminateAsync();
            await services.GetRequiredService<Dorroza.Settings.Persistence.ISettingsRepository>().TerminateAsync();
        }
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
