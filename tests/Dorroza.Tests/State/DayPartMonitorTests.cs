using Dorroza.Settings;
using Dorroza.State;
using Dorroza.State.Services;
using Dorroza.State.Services.Monitoring;
using Dorroza.State.Site;
using Dorroza.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using DayPart = Dorroza.Settings.Site.DayPart;

namespace Dorroza.Tests.State;

public class DayPartMonitorTests
{
    [Fact]
    public async Task WithOneDayPartTheMonitorSetsItAndThenWaitsForANotification()
    {
        DayPart[] dayParts = [new() { Number = 1, Name = "All day", Days = (Days)127, Start = TimeOnly.MinValue }];
        var settings = Fake.Of<ISettingsService>(("GetDayParts", () => (IReadOnlyList<DayPart>)dayParts));
        var set = new List<int>();
        var stateService = Fake.Of<IStateServiceInternal>(("SetDayPartAsync",
            (Func<object?[], object?>)(args => { set.Add(((DayPartSet)args[0]!).DayPart); return Task.CompletedTask; })));
        var monitor = new DayPartMonitor(stateService, Fake.Of<IState>(), settings, new DayPartCalculator(settings),
            Fake.Of<ITimeProvider>(("GetLocalNow", () => DateTimeOffset.Now)), NullLogger<StateMonitor>.Instance);

        Assert.Equal(Backgrounders.NoInterval, await monitor.ProcessAsync(CancellationToken.None));
        Assert.Equal(Backgrounders.NoInterval, await monitor.ProcessAsync(CancellationToken.None));
        Assert.Equal([1], set);
    }
}
