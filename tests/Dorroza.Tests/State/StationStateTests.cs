using Dorroza.State;
using Dorroza.State.Commands;

namespace Dorroza.Tests.State;

/// <summary>
/// What the station keeps of the commands applied to it: its make metrics and capacity overrides.
/// </summary>
public class StationStateTests
{
    [Fact]
    public void RecallOfAnItemFinishedAgainAfterARejectionKeepsItsFirstMakeSample()
    {
        using var harness = new StateHarness();
        var command = StateHarness.NewOrder("Dee");
        harness.Apply(command);
        var makeItem = Assert.Single(harness.State.GetMakeQueue(StateHarness.MakeStation).GetItems());
        var expoOrder = Assert.Single(harness.State.GetExpoQueue(StateHarness.ExpoStation).GetOrders());
        var metrics = harness.State.GetDayPart(harness.State.DayPartId!.Value).GetStationMetrics(StateHarness.MakeStation);

        harness.Apply(new MakeItemStartCommand { Order = command.Id, Item = makeItem.Id, Station = StateHarness.MakeStation });
        harness.Apply(new MakeItemFinishCommand { Order = command.Id, Item = makeItem.Id, Station = StateHarness.MakeStation });
        Assert.Equal(100, metrics.MakeItemAverageOnTime);

        // Rejected at expo, made again and finished, then recalled: the second finish added no
        // sample, so the recall takes none away.
        harness.Apply(new ExpoItemRejectCommand { Order = command.Id, ExpoOrder = expoOrder.Id, Item = Assert.Single(expoOrder.Items).Id, Station = StateHarness.ExpoStation });
        harness.Apply(new MakeItemFinishCommand { Order = command.Id, Item = makeItem.Id, Station = StateHarness.MakeStation });
        harness.Apply(new MakeItemRecallCommand { Order = command.Id, Item = makeItem.Id, Station = StateHarness.MakeStation });

        Assert.Equal(Status.InProgress, makeItem.Status);
        Assert.Equal(100, metrics.MakeItemAverageOnTime);
    }

    [Fact]
    public void RemovingAnActiveOverrideThatIsNotCurrentKeepsTheCurrentOne()
    {
        using var harness = new StateHarness();
        var now = DateTimeOffset.Now;
        StationCapacityOverrideCommand.Override Add(int schedule) => new()
        {
            Action = StationCapacityOverrideCommand.OverrideAction.Add,
            Schedule = schedule,
            Capacity = schedule,
            Start = now.AddHours(-1),
            End = now.AddHours(1),
            Active = true
        };
        harness.Apply(new StationCapacityOverrideCommand { Id = Guid.NewGuid(), Station = StateHarness.MakeStation, Overrides = [Add(1), Add(2)] });
        var station = harness.State.GetStation(StateHarness.MakeStation);
        Assert.Equal(2, station.CapacityOverride?.CapacitySchedule);

        harness.Apply(new StationCapacityOverrideCommand
        {
            Id = Guid.NewGuid(),
            Station = StateHarness.MakeStation,
            Overrides = [new() { Action = StationCapacityOverrideCommand.OverrideAction.Remove, Schedule = 1 }]
        });

        Assert.Equal(2, station.CapacityOverride?.CapacitySchedule);
    }
}
