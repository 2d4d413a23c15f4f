using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using Dorroza.Application;
using Dorroza.Communication;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Data;
using Dorroza.Json;
using Dorroza.Notification.Site;
using Dorroza.Settings.Aggregators;
using Dorroza.Settings.Comparers;
using Dorroza.Settings.Peering;
using Dorroza.Settings.Notification.Site;
using Dorroza.Settings.Refresh;
using Dorroza.Settings.Site;
using Dorroza.SiteInfo;
using Dorroza.Tests.Persistence;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Settings;

public class SettingsUseTests
{
    private sealed class Peers : INotificationService
    {
        public List<IMessage> Broadcasts { get; } = [];
        public void Broadcast<T>(T message) where T : IMessage => Broadcasts.Add(message);
        public void Broadcast<T>(T message, SendOptions options) where T : IMessage => Broadcasts.Add(message);
        public void Broadcast<T>(T message, SendOptions options, HashSet<int> excludeDevices) where T : IMessage => Broadcasts.Add(message);
        public Task SendAsync<T>(int device, T message, CancellationToken cancellationToken) where T : IMessage => Task.CompletedTask;
        public Task SendAsync<T>(int device, T message, SendOptions options, CancellationToken cancellationToken) where T : IMessage => Task.CompletedTask;
        public void Subscribe<T>(Action<T> handler) where T : IMessage { }
    }

    private sealed class Launched : IDeviceHostRuntimeProperties
    {
        public Version Version { get; } = new(1, 0);
        public DateTimeOffset LaunchedTime { get; } = DateTimeOffset.Now;
    }

    private sealed class Network : ICommunicationStatus
    {
        public bool IsNetworkAvailable => true;
        public IReadOnlyList<IPAddress> LocalIPAddresses => [IPAddress.Loopback];
        public event Action<bool>? NetworkAvailabilityChanged { add { } remove { } }
    }

    private sealed class Host : IRefreshHost
    {
        public int Wakes;
        public void Wake() => Wakes++;
    }

    [Fact]
    public void Mappings_MatchNamesByWholeWordPrefix_AndIdsByRangeOrValue_OfTheirOwnProperty()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        using var services = SettingsServices.Create(directories, site);
        var comparer = services.GetRequiredService<IMappingComparer>();
        Mapping[] mappings =
        [
            new() { MappingProperty = MappingProperty.Name, MappingValueType = MappingValueType.StartsWithWord, Values = ["Burger"] },
            new() { MappingProperty = MappingProperty.RecordId, MappingValueType = MappingValueType.NumericRange, Start = 100, End = 199 },
            new() { MappingProperty = MappingProperty.GroupId, MappingValueType = MappingValueType.ExactMatch, Values = ["G7"] }
        ];

        Assert.True(comparer.IsNameMatch(mappings, " burger-large "));
        Assert.False(comparer.IsNameMatch(mappings, "Burgers"));
        Assert.True(comparer.IsSourceIdMatch(mappings, "150"));
        Assert.False(comparer.IsSourceIdMatch(mappings, "G7"));
        Assert.True(comparer.IsSourceGroupIdMatch(mappings, "g7"));
        Assert.False(comparer.IsSourceGroupIdMatch(mappings, "150"));
    }

    [Fact]
    public async Task GuestExperience_AndDynamicDurations_AreOn_WhenTheSiteAndTheSystemSettingsBothAllowThem()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        site.Records["System"] = [new JsonObject { ["number"] = 1, ["updated"] = DateTimeOffset.UtcNow, ["guestExperience"] = true, ["dynamicDurations"] = true }];
        var services = SettingsServices.Create(directories, site, new SiteInformation { GuestExperience = true });
        var guestExperience = services.GetRequiredService<IGuestExperienceAggregator>();
        var dynamicDurations = services.GetRequiredService<IDynamicDurationAggregator>();
        Assert.False(guestExperience.IsEnabled || dynamicDurations.IsEnabled);

        await SettingsServices.StartAsync(services);

        Assert.True(guestExperience.IsEnabled && dynamicDurations.IsEnabled);
        await SettingsServices.StopAsync(services);
    }

    [Fact]
    public async Task TheLeader_RefreshesSettingsFromTheSite_AndTellsItsPeersWhichTypesChanged()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        var peers = new Peers();
        var services = SettingsServices.Create(directories, site, configure: i => i
            .AddSingleton<INotificationService>(peers)
            .AddSingleton<IDeviceHostRuntimeProperties, Launched>()
            .AddSingleton<ICommunicationStatus, Network>());
        var target = services.GetServices<IRefreshTarget>().OfType<SettingsRefreshTarget>().Single();
        var host = new Host();
        target.Initialize(host);
        var leader = new RefreshContext(RefreshTriggers.ServerConnectionStatus, true, true, 1, false);

        Assert.True(await target.ProcessAsync(leader, CancellationToken.None));
        Assert.Equal(0, site.Requests);

        var settings = await SettingsServices.StartAsync(services);
        site.Records["Reason"] = [new JsonObject { ["number"] = 3, ["name"] = "Burnt", ["updated"] = DateTimeOffset.UtcNow }];
        Assert.True(await target.ProcessAsync(leader, CancellationToken.None));

        Assert.Equal(1, host.Wakes);
        Assert.Equal("Burnt", settings.GetReason(3)!.Name);
        var changed = Assert.IsType<SettingsChangedMessage>(Assert.Single(peers.Broadcasts));
        Assert.Equal(["Reason"], changed.ChangedTypes);
        await SettingsServices.StopAsync(services);
    }

    private sealed class Peer : IMessageSource
    {
        public int Device => 2;
        public bool IsConnected => true;
        public string GetPeerId() => "2";
    }

    [Fact]
    public async Task APeer_AskingForSettings_GetsTheStoredRecords_ThroughTheSettingsRoute()
    {
        using var directories = new TempDirectories();
        using var site = new SiteSettings();
        site.Records["Station"] = [new JsonObject { ["number"] = 1, ["name"] = "Grill", ["updated"] = DateTimeOffset.UtcNow }];
        var services = SettingsServices.Create(directories, site);
        await SettingsServices.StartAsync(services);
        var routes = new RouteMap();
        services.GetServices<IRouteRegistrar>().OfType<SettingsRouteRegistrar>().Single().Register(new RouteMapper(routes));
        var request = JsonSerializer.Serialize(new SettingsRequest { Types = [new SettingRequest("Station", null)] }, SerializerOptions.Optimal);

        var reply = await routes.Get("settings")(request, new Peer(), CancellationToken.None);

        var wire = JsonSerializer.Serialize(reply, SerializerOptions.Optimal);
        var result = Assert.Single(JsonSerializer.Deserialize<SettingsResult>(wire, SerializerOptions.Optimal)!.Types);
        Assert.Equal("Grill", Assert.IsType<Station>(Assert.Single(result.Records)).Name);
        await SettingsServices.StopAsync(services);
    }
}
