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

    [Fact]
    public void ARestoredReservationOfAnItemNotYetReleasedGoesBackIntoTheQueueItWasReservedIn()
    {
        // The station has room, so an item reserved from now is released at once.
        var now = new DateTimeOffset(2026, 3, 4, 12, 0, 0, TimeSpan.Zero);
        var limits = Fake.Of<IStationLimitsProvider>(("get_MaxReleased", () => 5), ("GetMaxStarted", (Func<DateTimeOffset, int>)(time => 1)));
        var timing = new MakeStationTiming([], [], [], 10, limits, now,
            Fake.Of<IDurationCalculator>(("Calculate", (Func<IProductionItem, int>)(item => 60))),
            new SlotLocatorFactory(), Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance);
        var item = Fake.Of<IMakeItem>();
        var reservation = timing.ReserveFromRelease(item, now);
        Assert.Equal(item, Assert.Single(timing.Released).MakeItem);

        timing.Release(item, reservation);
        timing.Restore(item, reservation);

        Assert.Empty(timing.Backlog);
        Assert.Equal(item, Assert.Single(timing.Released).MakeItem);
    }
}
