using Dorroza.Printing.Documents;
using Dorroza.Settings;
using Dorroza.Settings.Aggregators;
using Dorroza.Settings.Site;
using Dorroza.SiteInfo;
using Dorroza.State;
using Dorroza.State.Commands;
using Dorroza.State.Services;
using Dorroza.State.Services.Monitoring;
using Dorroza.State.Services.Monitoring.Automation;
using Dorroza.State.Services.Monitoring.CapacitySchedules;
using Dorroza.State.Services.Monitoring.Queue;
using Dorroza.State.Timing;
using Dorroza.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Station = Dorroza.Settings.Site.Station;

namespace Dorroza.Tests.State;

/// <summary>
/// The state monitors of AddStateServices, each built from its own parts with stand-ins for the
/// services around it.
/// </summary>
public class MonitoringTests
{
    private static IBackgrounderFactory Backgrounders() =>
        Fake.Of<IBackgrounderFactory>(("Create", (Func<object?[], object?>)(_ => Fake.Of<IBackgrounder>())));

    private static ITimeProvider Clock(DateTimeOffset now) => Fake.Of<ITimeProvider>(("GetLocalNow", () => now));

    private static IStateServiceInternal Commands(List<object> sent) => Fake.Of<IStateServiceInternal>(
        ("ReleaseMakeItemAsync", (Func<object?[], object?>)(args => { sent.Add(args[0]!); return Task.CompletedTask; })),
        ("StartMakeItemAsync", (Func<object?[], object?>)(args => { sent.Add(args[0]!); return Task.CompletedTask; })));

    [Fact]
    public void AutomationStartedAgainAfterAStopCreatesItsStationAgain()
    {
        var created = 0;
        var status = new AutomationStatus();
        var service = new AutomationService(status,
            Fake.Of<IStationAutomationFactory>(("CreateStation",
                (Func<Station, IAutomationHost, IStationAutomation>)((station, host) => { created++; return Fake.Of<IStationAutomation>(); }))),
            Fake.Of<ISiteInfoService>(("GetSiteInfo", () => new SiteInformation { AutomationEnabled = true })),
            Fake.Of<ISettingsService>(
                ("GetDevice", (Func<int, bool, DeviceSettings>)((number, inactive) => new DeviceSettings { Number = number, Station = 1 })),
                ("GetStation", (Func<int, bool, Station>)((number, inactive) => new Station { Number = number }))),
            new HostDevice(), Backgrounders(), NullLogger<AutomationService>.Instance);

        service.Start();
        service.Stop();
        Assert.False(status.IsRunning);
        service.Start();

        Assert.Equal(2, created);
        Assert.True(status.IsRunning);
    }

    [Fact]
    public async Task APendingOrderPrioritizedTriggerIsNotOverwrittenByALaterOne()
    {
        var options = new List<OrderTimingChangeIdentifierOptions>();
        var state = Fake.Of<IState>();
        var monitor = new OrderTimingMonitor(
            Fake.Of<IOrderTimingChangeIdentifier>(("IdentifyChanges",
                (Func<OrderTimingChangeIdentifierOptions, OrderTimingWithId[]>)(option => { options.Add(option); return []; }))),
            Fake.Of<IMakeItemTimingVarianceDetector>(), state,
            Fake.Of<IGuestExperienceAggregator>(("get_IsEnabled", () => true)),
            Fake.Of<Dorroza.State.Services.Eventing.IEventService>(), new PeerNetwork(1), Clock(DateTimeOffset.Now),
            Backgrounders(), Fake.Of<IDebouncerFactory>(), NullLogger<OrderTimingMonitor>.Instance, Fake.Of<IServiceProvider>());
        monitor.Start();

        Fake.Raise(state, "RecalculateOrderTimingNeeded", RecalculateOrderTimingTrigger.OrderPrioritized);
        Fake.Raise(state, "RecalculateOrderTimingNeeded", RecalculateOrderTimingTrigger.StationClosed);
        await monitor.ProcessAsync(CancellationToken.None);

        Assert.Equal([OrderTimingChangeIdentifierOptions.CaptureAll], options);
    }

    [Fact]
    public void ADailyAllDayScheduleIsActiveInTheHourBeforeItsStart()
    {
        var now = new DateTimeOffset(2026, 3, 4, 5, 30, 0, TimeSpan.Zero);
        var calculator = new CapacityOverrideCalculator(
            Fake.Of<ISettingsService>(("GetCapacityValue", (Func<int?, int?>)(capacity => 3))), Clock(now),
            NullLogger<CapacityOverrideCalculator>.Instance);
        var schedule = new CapacitySchedule
        {
            Number = 1, Station = 1, Capacity = 1, Days = (Days)127, Start = new TimeOnly(6, 0), End = new TimeOnly(6, 0)
        };

        var calculated = Assert.Single(calculator.CalculateCurrent([schedule]));

        Assert.True(calculated.Active);
        Assert.Equal(new DateTimeOffset(2026, 3, 3, 6, 0, 0, TimeSpan.Zero), calculated.Start);
        Assert.Equal(new DateTimeOffset(2026, 3, 4, 6, 0, 0, TimeSpan.Zero), calculated.End);
    }

    [Fact]
    public void QueueMonitorsFollowTheDevicesStationAndItsDisabledFlag()
    {
        var device = new DeviceSettings { Number = 1, Station = 1, Disabled = true };
        List<Station> stations = [new() { Number = 1 }, new() { Number = 9, IsVirtual = true, Printer = 5 }];
        var settings = Fake.Of<ISettingsService>(
            ("GetDevice", (Func<int, bool, DeviceSettings>)((number, inactive) => device)),
            ("GetPrinters/1", (Func<int, IReadOnlyList<Printer>>)(number => [new Printer { Number = 5, Device = 1 }])),
            ("GetStations", () => (IReadOnlyList<Station>)stations),
            ("GetStation", (Func<int, bool, Station?>)((number, inactive) => stations.Find(i => i.Number == number))));
        var running = new List<int>();
        var orchestrator = new QueueMonitorOrchestrator(
            Fake.Of<IQueueMonitorFactory>(("CreateMonitor", (Func<Station, IQueueMonitor>)(station => Fake.Of<IQueueMonitor>(
                ("get_Station", () => station),
                ("Start", () => running.Add(station.Number)),
                ("Stop", () => running.Remove(station.Number)))))),
            Fake.Of<IState>(), settings, new HostDevice(), NullLogger<QueueMonitor>.Instance);

        // The station of a disabled device is not monitored, also when it starts up.
        orchestrator.Start();
        Assert.Equal([9], running);

        // A device without a station monitors nothing, and monitors the virtual stations of its
        // printers again once it has one.
        device = new DeviceSettings { Number = 1 };
        Fake.Raise(settings, "DeviceChanged", 1);
        Assert.Empty(running);
        device = new DeviceSettings { Number = 1, Station = 1 };
        Fake.Raise(settings, "DeviceChanged", 1);
        Assert.Equal([1, 9], running.Order().ToList());
    }

    [Fact]
    public async Task RaisingTheReleasedItemsOfAStationReleasesTheItemsWaitingForASpot()
    {
        using var harness = new StateHarness();
        var first = StateHarness.NewOrder("Eve");
        var second = StateHarness.NewOrder("Fay");
        harness.Apply(first);
        harness.Apply(second);
        var queue = harness.State.GetMakeQueue(StateHarness.MakeStation);
        var firstItem = queue.GetItems().Single(i => i.Order == first.Id);
        var secondItem = queue.GetItems().Single(i => i.Order == second.Id);
        harness.Apply(new MakeItemReleaseCommand { Order = first.Id, Item = firstItem.Id, Station = StateHarness.MakeStation });
        var sent = new List<object>();
        var processor = new MakeQueueMonitorProcessor(queue, new Station { Number = StateHarness.MakeStation, ReleasedItems = 1 },
            Fake.Of<IMakeItemReleaseEvaluator>(("CanRelease", (Func<IMakeItem, MakeItemReleaseContext, bool>)((item, context) => true))),
            Commands(sent), Fake.Of<IMakeItemPrinter>(),
            Fake.Of<IPrimaryStationDeviceTracker>(("get_IsPrimaryStationDevice", () => true)),
            harness.State, new AutomationStatus(), Clock(DateTimeOffset.Now), NullLogger.Instance);

        await processor.ProcessAsync();
        Assert.Empty(sent);

        Assert.True(processor.UpdateStation(new Station { Number = StateHarness.MakeStation, ReleasedItems = 2 }));
        await processor.ProcessAsync();

        Assert.Equal(secondItem.Id, Assert.IsType<ReleaseMakeItem>(Assert.Single(sent)).Item);
    }

    [Fact]
    public async Task AVirtualStationReleasesAndStartsAnItemAtItsExpectedTimes()
    {
        var now = DateTimeOffset.Now;
        var item = Fake.Of<IMakeItem>(
            ("get_Status", () => Status.Pending),
            ("get_ExpectedReleaseTime", () => now),
            ("get_ExpectedStartTime", () => now.AddSeconds(30)),
            ("get_StartedTime", () => (DateTimeOffset?)now));
        var sent = new List<object>();
        var processor = new VirtualMakeQueueMonitorProcessor(
            Fake.Of<IMakeQueue>(("GetItems/0", () => (IReadOnlyList<IMakeItem>)[item])),
            Commands(sent), Fake.Of<IMakeItemPrinter>(), Clock(now), NullLogger.Instance);

        var wait = await processor.ProcessAsync();

        Assert.IsType<ReleaseMakeItem>(Assert.Single(sent));
        Assert.Equal(30000, wait);
    }
}
