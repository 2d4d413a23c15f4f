using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Connection;
using Dorroza.Historical;
using Dorroza.Settings;
using Dorroza.Settings.Aggregators;
using Dorroza.State;
using Dorroza.State.Changes;
using Dorroza.State.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using HistoricalOrder = Dorroza.Historical.Site.Order;

namespace Dorroza.Tests.Historical;

/// <summary>
/// The leading device with a server connection pushes the orders of state, translated into the
/// site's historical records, through AddHistoricalData's synchronizers and server clients.
/// </summary>
public class HistoricalDataServiceTests
{
    [Fact]
    public async Task LeaderPushesStateOrdersToTheServerAsHistory()
    {
        var syncTime = new DateTimeOffset(2025, 3, 1, 12, 0, 0, TimeSpan.Zero);
        var order = Fake.Of<IOrder>(
            ("get_Id", () => Guid.Parse("11111111-2222-3333-4444-555555555555")),
            ("get_Name", () => "Ada"),
            ("get_ChannelNumber", () => (int?)3),
            ("get_SyncTime", () => syncTime),
            ("get_Items", () => (IReadOnlyList<IOrderItem>)[]),
            ("get_ExtendedData", () => (IReadOnlyDictionary<string, string>)new Dictionary<string, string> { ["door"] = "2" }));
        var pushed = new TaskCompletionSource<(string Path, object Records)>(TaskCreationOptions.RunContinuationsAsynchronously);
        var offsetEnabled = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        var connection = Fake.Of<IServerConnection>(("MakeRequestAsync/4", (Func<object?[], object?>)(args =>
        {
            if ((string)args[0]! == "orders/")
                pushed.TrySetResult(("orders/", args[1]!));
            return Task.CompletedTask;
        })));

        using var provider = new ServiceCollection()
            .AddSharedServices()
            .AddHistoricalData()
            .AddSingleton(typeof(ILogger<>), typeof(NullLogger<>))
            .AddSingleton(Fake.Of<IState>(("IterateOrders", (Func<object?[], object?>)(args =>
            {
                if (((Func<IOrder, bool>)args[0]!)(order))
                    ((Action<IOrder>)args[2]!)(order);
                return null;
            }))))
            .AddSingleton(Fake.Of<ISettingsService>())
            .AddSingleton(Fake.Of<Dorroza.Services.IDurationCalculator>())
            .AddSingleton(Fake.Of<IOrderChangeNotifier>())
            .AddSingleton(Fake.Of<IGuestExperienceAggregator>())
            .AddSingleton(Fake.Of<IStateMaintenanceService>(("EnableOffsetAdvancement", (bool enable) => offsetEnabled.TrySetResult(enable))))
            .AddSingleton(Fake.Of<ILeaderService>(("get_IsLeader", () => (bool?)true)))
            .AddSingleton(Fake.Of<IServerConnectionStatus>(("get_IsConnected", () => true)))
            .AddSingleton(Fake.Of<IServerConnectionFactory>(("CreateConnection", (AuthorizationType _) => connection)))
            .BuildServiceProvider();

        var service = provider.GetRequiredService<IHistoricalDataService>();
        service.Start();
        var (_, records) = await pushed.Task.WaitAsync(TimeSpan.FromSeconds(10));
        var enabled = await offsetEnabled.Task.WaitAsync(TimeSpan.FromSeconds(10));
        service.Stop();

        var history = Assert.Single((List<HistoricalOrder>)records);
        Assert.Equal(("Ada", 3, syncTime, "2"), (history.Name, history.ChannelNumber, history.SyncTime, history.ExtendedData["door"]));
        Assert.True(enabled);
    }

    [Fact]
    public async Task AnOrderReceivedLate_WithASyncTimeJustBeforeTheLastPush_IsPushedOnTheNextRun()
    {
        static IOrder Order(string id, string name, DateTimeOffset syncTime) => Fake.Of<IOrder>(
            ("get_Id", () => Guid.Parse(id)),
            ("get_Name", () => name),
            ("get_SyncTime", () => syncTime),
            ("get_Items", () => (IReadOnlyList<IOrderItem>)[]),
            ("get_ExtendedData", () => (IReadOnlyDictionary<string, string>)new Dictionary<string, string>()));
        var orders = new List<IOrder> { Order("11111111-2222-3333-4444-555555555555", "Ada", new DateTimeOffset(2025, 3, 1, 12, 0, 30, TimeSpan.Zero)) };
        var pushed = new List<string>();
        var connection = Fake.Of<IServerConnection>(("MakeRequestAsync/4", (Func<object?[], object?>)(args =>
        {
            if ((string)args[0]! == "orders/")
                pushed.AddRange(((List<HistoricalOrder>)args[1]!).Select(o => o.Name));
            return Task.CompletedTask;
        })));

        using var provider = new ServiceCollection()
            .AddSharedServices()
            .AddHistoricalData()
            .AddSingleton(typeof(ILogger<>), typeof(NullLogger<>))
            .AddSingleton(Fake.Of<IState>(("IterateOrders", (Func<object?[], object?>)(args =>
            {
                foreach (var order in orders.Where((Func<IOrder, bool>)args[0]!))
                    ((Action<IOrder>)args[2]!)(order);
                return null;
            }))))
            .AddSingleton(Fake.Of<ISettingsService>())
            .AddSingleton(Fake.Of<Dorroza.Services.IDurationCalculator>())
            .AddSingleton(Fake.Of<IOrderChangeNotifier>())
            .AddSingleton(Fake.Of<IGuestExperienceAggregator>())
            .AddSingleton(Fake.Of<IStateMaintenanceService>())
            .AddSingleton(Fake.Of<ILeaderService>(("get_IsLeader", () => (bool?)true)))
            .AddSingleton(Fake.Of<IServerConnectionStatus>(("get_IsConnected", () => true)))
            .AddSingleton(Fake.Of<IServerConnectionFactory>(("CreateConnection", (AuthorizationType _) => connection)))
            .BuildServiceProvider();
        var synchronizer = provider.GetServices<Dorroza.Historical.Synchronizers.ISynchronizer>()
            .Single(i => i.SynchronizerType == Dorroza.Historical.Synchronizers.SynchronizerType.Order);

        await synchronizer.SynchronizeAsync(CancellationToken.None);
        // An order from a peer, stamped 20 s before the one pushed, is applied after that push.
        orders.Add(Order("66666666-2222-3333-4444-555555555555", "Bo", new DateTimeOffset(2025, 3, 1, 12, 0, 10, TimeSpan.Zero)));
        await synchronizer.SynchronizeAsync(CancellationToken.None);

        Assert.Contains("Bo", pushed);
    }
}
