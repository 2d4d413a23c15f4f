using System.Text.Json.Nodes;
using Dorroza.Application;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Activation;
using Dorroza.Communication.Server.Authentication;
using Dorroza.Persistence.System;
using Dorroza.Platform.Device;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Tests.Persistence;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Site;

public class SiteStandInTests
{
    private sealed record DeviceHost(Guid Site, int Number) : IDeviceHostConfigProperties;

    private static ServiceProvider CreateServices(TempDirectories directories, string url, DeviceHost? host = null)
    {
        var services = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddSystemPersistence()
            .AddServerCommunication()
            .AddServerConnection(url, autoConnect: false)
            .AddSettingsServices()
            .AddSingleton<IApplicationDirectories>(directories)
            .AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>();
        if (host != null)
        {
            services.AddSingleton<IDeviceHostConfigProperties>(host);
        }

        return services.BuildServiceProvider();
    }

    [Fact]
    public async Task Device_ActivatesWithACodeRedeemedAtTheSite_ThenAuthenticatesAndLoadsItsSettings()
    {
        using var directories = new TempDirectories();
        using var site = await SiteStandIn.StartAsync();
        var settingsFile = System.IO.Path.Combine(directories.GetRoot(), "appsettings.json");
        await File.WriteAllTextAsync(settingsFile, $"{{\"Device\":{{\"Server\":\"{site.Url}\"}}}}");

        await using (var services = CreateServices(directories, site.Url))
        {
            var repository = services.GetRequiredService<ISystemRepository>();
            await repository.InitializeAsync(CancellationToken.None);
            var activation = services.GetRequiredService<IActivationService>();
            var activated = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            activation.ActivationProgressChanged += progress =>
            {
                if (progress == ActivationProgress.Activated) activated.TrySetResult();
            };

            var code = (await activation.CreateActivationAsync())!.Code;
            (await site.Client.PostAsync($"backoffice/activations/{code}?device=4", null)).EnsureSuccessStatusCode();
            await activated.Task.WaitAsync(TimeSpan.FromSeconds(20));
            await repository.TerminateAsync();
        }

        var device = JsonNode.Parse(await File.ReadAllTextAsync(settingsFile))!["Device"]!;
        var host = new DeviceHost(Guid.Parse((string)device["Site"]!), (int)device["Number"]!);
        Assert.Equal(4, host.Number);
        var station = new JsonArray(new JsonObject { ["number"] = 1, ["name"] = "Grill", ["type"] = "Make", ["updated"] = DateTimeOffset.UtcNow });
        (await site.Client.PutAsync("backoffice/settings/Station", new StringContent(station.ToJsonString(), null, "application/json"))).EnsureSuccessStatusCode();

        await using (var services = CreateServices(directories, site.Url, host))
        {
            var repository = services.GetRequiredService<ISystemRepository>();
            await repository.InitializeAsync(CancellationToken.None);
            var token = await services.GetRequiredService<IAuthenticationService>().AuthorizeAsync(CancellationToken.None);
            var settings = await services.GetRequiredService<Dorroza.Settings.Server.ISettingsServiceClient>()
                .GetSettingsAsync(new SettingsRequest { Types = [new SettingRequest(SettingType.Station, null)] });
            await repository.TerminateAsync();

            Assert.NotNull(token);
            Assert.Equal("Grill", ((Dorroza.Settings.Site.Station)settings.Types.Single().Records.Single()).Name);
        }
    }
}
