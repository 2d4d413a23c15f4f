using Station = Dorroza.Settings.Site.Station;
using Dorroza.Application;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Shell.Calculators;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Expo.Providers;
using Dorroza.Shell.Stations.Fulfillment.Providers;
using Dorroza.Shell.Stations.Make.Providers;
using Dorroza.State;
using Dorroza.State.Commands;
using Dorroza.Tests.State;
using Microsoft.Extensions.Logging.Abstractions;

namespace Dorroza.Tests.Shell;

/// <summary>
/// Station providers and services over the order state as AddState joins it.
/// </summary>
public class StationServicesTests
{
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
}
