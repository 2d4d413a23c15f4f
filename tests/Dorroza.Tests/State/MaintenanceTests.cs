using Dorroza.State.Eventing;
using Dorroza.State.Maintenance;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.State;

public class MaintenanceTests
{
    [Fact]
    public void PurgeRemovesTheDeletedOrdersAndKeepsTheRest()
    {
        using var harness = new StateHarness();
        var old = StateHarness.NewOrder("Old");
        var kept = StateHarness.NewOrder("Kept");
        harness.Apply(old);
        harness.Apply(kept);

        harness.Services.GetRequiredService<IStateMaintenance>().Purge([old.Id], [new DeviceSequence(1, 3)]);

        Assert.Equal(kept.Id, Assert.Single(harness.State.GetOrders()).Id);
        Assert.Equal(kept.Id, Assert.Single(harness.State.GetMakeQueue(StateHarness.MakeStation).GetItems()).Order);
        Assert.Equal(kept.Id, Assert.Single(harness.State.GetExpoQueue(StateHarness.ExpoStation).GetOrders()).Order.Id);
        Assert.Equal(4, harness.Processor.GetNextSequence(1));
    }
}
