using Station = Dorroza.Settings.Site.Station;
using Dorroza.Application;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Shell.Calculators;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Expo.Providers;
using Dorroza.Shell.Stations.Expo.Services;
using Dorroza.Shell.Stations.Fulfillment.Providers;
using Dorroza.Shell.Stations.Fulfillment.Services;
using Dorroza.Shell.Stations.Make.Providers;
using Dorroza.Shell.Stations.Overwatch.Providers;
using Dorroza.State;
using Dorroza.State.Changes;
using Dorroza.State.Commands;
using Dorroza.Tests.State;
using Microsoft.Extensions.Logging.Abstractions;

namespace Dorroza.Tests.Shell;

/// <summary>
/// Station providers and services over the order state as AddState joins it.
/// </summary>
public class StationServicesTests
{
    private static ICurrentStation At(int number) =>
        Fake.Of<ICurrentStation>(("get_Settings", () => new Station { Number = number, FilterDefault = StatusFilterType.All }));

    [Fact]
    public async Task KeyIngredients_CountAStartedItemAsInProgress()
    {
        using var harness = new StateHarness();
        var order = StateHarness.NewOrder("Ann");
        harness.Apply(order);
        var item = Assert.Single(harness.State.GetMakeQueue(StateHarness.MakeStation).GetItems());
        using var provider = new KeyIngredientsProvider(
            harness.State,
            Fake.Of<IKeyIngredientCalculator>(("Calculate", (IMakeItem _) => new Dictionary<int, int> { [7] = 2 })),
            StateHarness.MakeStation);

        harness.Apply(new MakeItemReleaseCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });
        harness.Apply(new MakeItemStartCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });

        // The state raises its events on its dispatcher's thread.
        var count = provider.GetCounts()[7];
        for (var attempt = 0; attempt < 50 && count.InProgressCount == 0; attempt++)
        {
            await Task.Delay(100);
            count = provider.GetCounts()[7];
        }
        Assert.Equal((0, 0, 2), (count.BacklogCount, count.ReleasedCount, count.InProgressCount));
    }

    [Fact]
    public void FulfillmentOrders_LetterFilterSkipsAnOrderWithoutName()
    {
        using var harness = new StateHarness();
        harness.Apply(new DayPartSetCommand
        {
            Id = Guid.NewGuid(),
            DayPart = 1,
            Stations = [new StationInfo { Number = 3, Type = StationType.Fulfillment }]
        });
        foreach (var order in new[] { StateHarness.NewOrder(null!), StateHarness.NewOrder("Ann") })
        {
            order.Workflows[0].Steps = [new OrderAddCommand.Step { Number = 1, Station = 3, Duration = 10 }];
            harness.Apply(order);
        }
        var station = At(3);
        var filters = new SelectedFilterService(station, Fake.Of<ISettingsService>()) { StartsWith = 'a' };
        using var provider = new FulfillmentOrdersProvider(station, filters, harness.State, NullLogger<FulfillmentOrdersProvider>.Instance);

        Assert.Equal(["Ann"], provider.GetRecords().Select(o => o.Name));
    }

    [Fact]
    public void ExpoOrders_LetterFilterSkipsAnOrderWithoutName()
    {
        using var harness = new StateHarness();
        harness.Apply(StateHarness.NewOrder(null!));
        harness.Apply(StateHarness.NewOrder("Ann"));
        var station = At(StateHarness.ExpoStation);
        var filters = new SelectedFilterService(station, Fake.Of<ISettingsService>()) { StartsWith = 'a' };
        using var provider = new ExpoOrdersProvider(station, filters, harness.State, NullLogger<ExpoOrdersProvider>.Instance);

        Assert.Equal(["Ann"], provider.GetRecords().Select(o => o.Name));
    }

    [Fact]
    public async Task CurrentStation_FollowsOnlyTheStationTheDeviceIsMovedTo()
    {
        using var harness = new StateHarness();
        var device = new DeviceSettings { Number = 1, Station = StateHarness.MakeStation };
        var settings = Fake.Of<ISettingsService>(
            ("GetDevice", (int number, bool includeInactive) => device),
            ("GetStation", (int number, bool includeInactive) => new Station { Number = number }));
        var current = new CurrentStation(Fake.Of<IDeviceHost>(("get_Number", () => 1)), harness.State, settings);

        device.Station = StateHarness.ExpoStation;
        Fake.Raise(settings, nameof(ISettingsService.DeviceChanged), 1);
        var closed = new TaskCompletionSource();
        harness.State.GetStation(StateHarness.MakeStation).IsOpenChanged += _ => closed.TrySetResult();
        harness.Apply(new StationCloseCommand { Station = StateHarness.MakeStation, RerouteStation = StateHarness.ExpoStation });
        await closed.Task.WaitAsync(TimeSpan.FromSeconds(5));

        Assert.Equal(StateHarness.ExpoStation, current.Settings!.Number);
        Assert.True(current.IsOpen);
    }

    [Fact]
    public async Task OverwatchItems_RaiseChangedWhenAnItemJoinsTheQueue()
    {
        using var harness = new StateHarness();
        using var provider = new OverwatchItemsProvider(harness.State, Fake.Of<IOrderChangeNotifier>(), StateHarness.MakeStation);
        var changed = new TaskCompletionSource();
        provider.Changed += () => changed.TrySetResult();

        harness.Apply(StateHarness.NewOrder("Ann"));

        await changed.Task.WaitAsync(TimeSpan.FromSeconds(5));
    }

    /// <summary>
    /// Loads the state again from the events applied so far, as a reload does, and waits for it.
    /// </summary>
    private static async Task ReloadAsync(StateHarness harness)
    {
        var loaded = new TaskCompletionSource();
        harness.State.StateLoaded += () => loaded.TrySetResult();
        harness.Processor.ProcessEvents(harness.Applied, true, default);
        await loaded.Task.WaitAsync(TimeSpan.FromSeconds(5));
    }

    [Fact]
    public async Task ActionableExpoOrders_FollowTheExpoQueueAfterAStateReload()
    {
        using var harness = new StateHarness();
        var order = StateHarness.NewOrder("Ann");
        harness.Apply(order);
        var station = At(StateHarness.ExpoStation);
        using var provider = new ExpoOrdersProvider(station, new SelectedFilterService(station, Fake.Of<ISettingsService>()), harness.State, NullLogger<ExpoOrdersProvider>.Instance);
        using var service = new ActionableExpoOrdersService(provider, harness.State, station);
        await ReloadAsync(harness);
        Assert.Empty(service.GetData().ActionableIds);

        var item = Assert.Single(harness.State.GetMakeQueue(StateHarness.MakeStation).GetItems());
        harness.Apply(new MakeItemReleaseCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });
        harness.Apply(new MakeItemStartCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });
        harness.Apply(new MakeItemFinishCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });

        // The state raises its events on its dispatcher's thread.
        for (var attempt = 0; attempt < 50 && service.GetData().ActionableIds.Count == 0; attempt++)
            await Task.Delay(100);
        Assert.Equal([order.Id], service.GetData().ActionableIds);
    }

    [Fact]
    public async Task ActionableFulfillmentOrders_FollowTheFulfillmentQueueAfterAStateReload()
    {
        using var harness = new StateHarness();
        harness.Apply(new DayPartSetCommand
        {
            Id = Guid.NewGuid(),
            DayPart = 1,
            Stations =
            [
                new StationInfo { Number = StateHarness.MakeStation, Type = StationType.Make, Capacity = 2 },
                new StationInfo { Number = StateHarness.ExpoStation, Type = StationType.Expo },
                new StationInfo { Number = 3, Type = StationType.Fulfillment }
            ]
        });
        var order = StateHarness.NewOrder("Ann");
        order.Workflows[0].Steps = [.. order.Workflows[0].Steps, new OrderAddCommand.Step { Number = 3, Station = 3, Duration = 10 }];
        harness.Apply(order);
        var station = At(3);
        using var provider = new FulfillmentOrdersProvider(station, new SelectedFilterService(station, Fake.Of<ISettingsService>()), harness.State, NullLogger<FulfillmentOrdersProvider>.Instance);
        using var service = new ActionableFulfillmentOrdersService(provider, harness.State, station);
        await ReloadAsync(harness);
        Assert.Empty(service.GetData().ActionableIds);

        var item = Assert.Single(harness.State.GetMakeQueue(StateHarness.MakeStation).GetItems());
        var expoOrder = Assert.Single(harness.State.GetExpoQueue(StateHarness.ExpoStation).GetOrders());
        harness.Apply(new MakeItemStartCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });
        harness.Apply(new MakeItemFinishCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });
        harness.Apply(new ExpoOrderFinishCommand { Order = order.Id, ExpoOrder = expoOrder.Id, Station = StateHarness.ExpoStation });

        for (var attempt = 0; attempt < 50 && service.GetData().ActionableIds.Count == 0; attempt++)
            await Task.Delay(100);
        Assert.Equal([order.Id], service.GetData().ActionableIds);
    }

    [Fact]
    public async Task MakeBacklog_FollowsTheMakeQueueAfterAStateReload()
    {
        using var harness = new StateHarness();
        var order = StateHarness.NewOrder("Ann");
        harness.Apply(order);
        using var provider = new MakeQueueBacklogCacheProvider(harness.State, Fake.Of<IOrderChangeNotifier>());
        var backlog = provider.Get(StateHarness.MakeStation);
        await ReloadAsync(harness);

        var item = Assert.Single(harness.State.GetMakeQueue(StateHarness.MakeStation).GetItems());
        harness.Apply(new MakeItemStartCommand { Order = order.Id, Item = item.Id, Station = StateHarness.MakeStation });

        // The state raises its events on its dispatcher's thread.
        for (var attempt = 0; attempt < 50 && backlog.GetItems().Count > 0; attempt++)
            await Task.Delay(100);
        Assert.Empty(backlog.GetItems());
    }
}
