using System.Text.Json.Nodes;
using Dorroza.Application;
using Dorroza.Communication;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Data;
using Dorroza.Persistence;
using Dorroza.Prediction;
using Dorroza.State;
using Dorroza.State.Persistence;
using Dorroza.State.Services;
using Dorroza.Tests.Persistence;
using Dorroza.Tests.Settings;
using Dorroza.Upgrade;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.State;

/// <summary>
/// The state services that the stations call, joined by AddStateServices, with the site's
/// settings: a grill (make) and an expo station on one path.
/// </summary>
public class StateServiceTests
{
    private static JsonObject Record(int number, string name) =>
        new() { ["number"] = number, ["name"] = name, ["updated"] = DateTimeOffset.UtcNow };

    private static void Kitchen(SiteSettings site)
    {
        var grill = Record(1, "Grill");
        grill["type"] = "Make";
        var expo = Record(2, "Expo");
        expo["type"] = "Expo";
        site.Records["Station"] = [grill, expo];
        var cook = Record(1, "Cook");
        cook["station"] = 1;
        cook["stationType"] = "Make";
        var check = Record(2, "Check");
        check["station"] = 2;
        check["stationType"] = "Expo";
        site.Records["Step"] = [cook, check];
        var path = Record(1, "Line");
        path["steps"] = new JsonArray(1, 2);
        site.Records["Path"] = [path];
        var workflow = Record(1, "Burgers");
        workflow["path"] = 1;
        workflow["target"] = "Both";
        workflow["durations"] = new JsonArray(
            new JsonObject { ["step"] = 1, ["duration"] = 240 },
            new JsonObject { ["step"] = 2, ["duration"] = 30 });
        site.Records["Workflow"] = [workflow];
        site.Records["DayPart"] = [Record(1, "All day")];
    }

    /// <summary>
    /// Settings loaded and the state store open, as at the program's start.
    /// </summary>
    private static async Task<ServiceProvider> StartAsync(TempDirectories directories, SiteSettings site)
    {
        var host = new HostDevice();
        var network = new PeerNetwork(null);
        var services = SettingsServices.Create(directories, site, configure: s => s
            .AddDatabase()
            .AddPeerCommunication()
            .AddStateServices()
            .AddSingleton<IDataPurger, DataPurger>()
            .AddSingleton<IUpgradeService, NoUpgrade>()
            .AddSingleton<IPredictionService, NoPredictions>()
            .AddSingleton<IDeviceHostRuntimeProperties>(host)
            .AddSingleton<ILeaderService>(network)
            .AddSingleton<IPeerService>(network)
            .AddSingleton<ICommunicationStatus>(network));
        await SettingsServices.StartAsync(services);
        await services.GetRequiredService<IStateRepository>().InitializeAsync(CancellationToken.None);
        return services;
    }

    private static async Task StopAsync(ServiceProvider services)
    {
        await services.GetRequiredService<IStateRepository>().TerminateAsync();
        await SettingsServices.StopAsync(services);
    }

    [Fact]
    public async Task ANewOrder_IsAddedWithItsWorkflow_AndItsItemIsStarted()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        Kitchen(site);
        var services = await StartAsync(directories, site);
        var stateService = services.GetRequiredService<IStateServiceInternal>();

        await stateService.SetDayPartAsync(new DayPartSet { DayPart = 1 });
        var id = Guid.NewGuid();
        await stateService.AddOrderAsync(new NewOrder
        {
            Id = id,
            Name = "Ada",
            ChannelName = "Drive",
            DestinationName = "Drive",
            Items = [new NewItem { Name = "Burger", Quantity = 1, Workflow = 1 }]
        });

        var state = services.GetRequiredService<IState>();
        Assert.Equal("Ada", state.GetOrder(id).Name);
        var makeItem = Assert.Single(state.GetMakeQueue(1).GetItems());
        Assert.Equal(240, makeItem.Duration);
        Assert.Single(state.GetExpoQueue(2).GetOrders());

        await stateService.StartMakeItemAsync(new StartMakeItem { Station = 1, Item = makeItem.Id });
        Assert.Equal(Status.InProgress, makeItem.Status);

        var stored = await services.GetRequiredService<IStateRepository>().GetEventsAsync(CancellationToken.None);
        Assert.Equal(3, stored.Count);
        await StopAsync(services);
    }

    [Fact]
    public async Task AnOrderWithoutChannel_IsRefused()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        Kitchen(site);
        site.Records["OrderingChannel"] = [Record(1, "Drive")];
        var services = await StartAsync(directories, site);
        var stateService = services.GetRequiredService<IStateServiceInternal>();
        await stateService.SetDayPartAsync(new DayPartSet { DayPart = 1 });

        var order = new NewOrder
        {
            Id = Guid.NewGuid(),
            Name = "Ada",
            DestinationName = "Drive",
            Items = [new NewItem { Name = "Burger", Quantity = 1, Workflow = 1 }]
        };
        var refused = await Assert.ThrowsAsync<StateException>(() => stateService.AddOrderAsync(order));

        Assert.Equal("The ChannelName field is required.", refused.Message);
        Assert.Empty(services.GetRequiredService<IState>().GetOrders());
        await StopAsync(services);
    }
}
