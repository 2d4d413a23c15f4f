using Dorroza.State;
using Dorroza.State.Timing.Stations;
using StationItem = Dorroza.State.Timing.Stations.StationItem;

namespace Dorroza.Tests.State;

public class SlotLocatorTests
{
    [Fact]
    public void AReleasedItemStartsAheadOfTheItemsReleasedAfterIt()
    {
        // One item is made at a time; the one in progress finishes in 30 s.
        var now = new DateTimeOffset(2026, 3, 4, 12, 0, 0, TimeSpan.Zero);
        var limits = Fake.Of<IStationLimitsProvider>(("get_MaxReleased", () => 5), ("GetMaxStarted", (Func<DateTimeOffset, int>)(time => 1)));
        var started = new StationItem(Fake.Of<IMakeItem>(), now.AddSeconds(-60), now.AddSeconds(-30), now.AddSeconds(30));
        var first = new StationItem(Fake.Of<IMakeItem>(), now.AddSeconds(-20), now.AddSeconds(-10), now.AddSeconds(50));
        var second = new StationItem(Fake.Of<IMakeItem>(), now.AddSeconds(-5), now.AddSeconds(5), now.AddSeconds(65));
        var locator = new SlotLocator(now, 10, 60, [], [first, second], [started], now, limits);

        var slot = locator.Complete(first);

        Assert.Equal(now.AddSeconds(30), slot.Start);
        Assert.Equal(now.AddSeconds(90), slot.Finish);
    }
}
