using Dorroza.Application;
using Dorroza.State;
using Dorroza.State.Commands;
using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Dorroza.Persistence;
using Dorroza.State.Timing;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.State;

/// <summary>
/// The order state as AddState and AddOrderTiming join it, with one make and one expo station.
/// </summary>
internal sealed class StateHarness : IDisposable
{
    public const int MakeStation = 1;
    public const int ExpoStation = 2;

    private sealed record HostConfig(int Number, Guid Site) : IDeviceHostConfigProperties;

    private sealed record Directories(string Root) : IApplicationDirectories
    {
        public string GetCacheDirectory() => Path.Combine(Root, "cache");
        public string GetDatabase() => Path.Combine(Root, "data");
        public string GetLog() => Path.Combine(Root, "logs");
        public string GetRoot() => Root;
        public string GetUpgrade() => Path.Combine(Root, "upgrade");
    }

    /// <summary>
    /// With a root, the state database of AddStatePersistence lives under it; device numbers the
    /// events it makes.
    /// </summary>
    public StateHarness(string? root = null, int device = 1)
    {
        var services = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddSingleton<IDeviceHostConfigProperties>(new HostConfig(device, Guid.NewGuid()))
            .AddState()
            .AddOrderTiming();
        if (root is not null)
            services.AddDatabase().AddStatePersistence().AddSingleton<IApplicationDirectories>(new Directories(root));
        Services = services.BuildServiceProvider();
        Processor = Services.GetRequiredService<IEventProcessor>();
        State = Services.GetRequiredService<IState>();
        Apply(new DayPartSetCommand
        {
            Id = Guid.NewGuid(),
            DayPart = 1,
            Stations =
            [
                new StationInfo { Number = MakeStation, Type = StationType.Make, Capacity = 2 },
                new StationInfo { Number = ExpoStation, Type = StationType.Expo }
            ]
        });
    }

    public ServiceProvider Services { get; }

    public IEventProcessor Processor { get; }

    public IState State { get; }

    public List<IEvent> Applied { get; } = [];

    public EventProcessResult Apply(ICommand command)
    {
        var evt = Services.GetRequiredService<IEventFactory>().CreateEvent(Processor.CurrentVersion);
        evt.Command = command;
        Applied.Add(evt);
        return Processor.ProcessEvent(evt, ProcessEventOptions.SetSourceInfo);
    }

    /// <summary>
    /// An order of one item made at the make station and checked at expo.
    /// </summary>
    public static OrderAddCommand NewOrder(string name, int duration = 60) => new()
    {
        Id = Guid.NewGuid(),
        Name = name,
        Items =
        [
            new OrderAddCommand.Item { Id = Guid.NewGuid(), Name = "Burger", Quantity = 1, Workflow = 1 }
        ],
        Workflows =
        [
            new OrderAddCommand.Workflow
            {
                Number = 1,
                Steps =
                [
                    new OrderAddCommand.Step { Number = 1, Station = MakeStation, Duration = duration },
                    new OrderAddCommand.Step { Number = 2, Station = ExpoStation, Duration = 30 }
                ]
            }
        ],
        StationIds = []
    };

    public void Dispose() => Services.Dispose();
}
