using System.Text.Json.Nodes;
using Dorroza.Application;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Authentication;
using Dorroza.Persistence.System;
using Dorroza.Platform.Device;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Tests.Application;
using Dorroza.Tests.Persistence;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Site;

public class SiteStandInTests
{
    [Fact]
    public async Task Device_ActivatesWithACodeRedeemedAtTheSite_ThenAuthenticatesAndLoadsItsSettings()
    {
        using var directories = new TempDirectories();
        using var site = await SiteStandIn.StartAsync();

        var host = await ActivatedDevice.ActivateAsync(directories, site);

        var device = JsonNode.Parse(await File.ReadAllTextAsync(System.IO.Path.Combine(directories.GetRoot(), "appsettings.json")))!["Device"]!;
        Assert.Equal(4, host.Number);
        Assert.Equal(site.Url, (string)device["Server"]!);
        var station = new JsonArray(new JsonObject { ["number"] = 1, ["name"] = "Grill", ["type"] = "Make" });
        (await site.Client.PutAsync("backoffice/settings/Station", new StringContent(station.ToJsonString(), null, "application/json"))).EnsureSuccessStatusCode();

        await using var services = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddSystemPersistence()
            .AddServerCommunication()
            .AddServerConnection(site.Url, autoConnect: false)
            .AddSettingsServices()
            .AddSingleton<IApplicationDirectories>(directories)
            .AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>()
            .AddSingleton<IDeviceHostConfigProperties>(host)
            .BuildServiceProvider();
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
