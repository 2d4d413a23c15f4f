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
}
