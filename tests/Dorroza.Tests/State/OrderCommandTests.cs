using Dorroza.State;
using Dorroza.State.Commands;
using Dorroza.State.Eventing;

namespace Dorroza.Tests.State;

public class OrderCommandTests
{
    [Fact]
    public async Task OrderAddCommandAddsTheOrderWithItsItemsAndRaisesItsEvent()
    {
        using var harness = new StateHarness();
        var added = new TaskCompletionSource<IOrder>(TaskCreationOptions.RunContinuationsAsynchronously);
        harness.State.OrderListChanged += (type, order) =>
        {
            if (type == CollectionChangeType.ItemAdded)
                added.TrySetResult(order);
        };
        var command = StateHarness.NewOrder("Ann");

        Assert.Equal(EventProcessResult.Success, harness.Apply(command));

        var order = harness.State.GetOrder(command.Id);
        Assert.Equal("Ann", order.Name);
        Assert.Equal(command.Items[0].Id, Assert.Single(order.Items).Id);
        var makeItem = Assert.Single(harness.State.GetMakeQueue(StateHarness.MakeStation).GetItems());
        Assert.Equal(Status.Pending, makeItem.Status);
        Assert.Single(harness.State.GetExpoQueue(StateHarness.ExpoStation).GetOrders());
        Assert.Same(order, await added.Task.WaitAsync(TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public void ItemStartedFinishedAndBumpedAdvancesTheOrder()
    {
        using var harness = new StateHarness();
        var command = StateHarness.NewOrder("Bob");
        harness.Apply(command);
        var makeItem = Assert.Single(harness.State.GetMakeQueue(StateHarness.MakeStation).GetItems());
        var expoOrder = Assert.Single(harness.State.GetExpoQueue(StateHarness.ExpoStation).GetOrders());

        harness.Apply(new MakeItemStartCommand { Order = command.Id, Item = makeItem.Id, Station = StateHarness.MakeStation });
        Assert.Equal(Status.InProgress, makeItem.Status);
        Assert.True(harness.State.GetOrder(command.Id).IsStarted);

        harness.Apply(new MakeItemFinishCommand { Order = command.Id, Item = makeItem.Id, Station = StateHarness.MakeStation });
        Assert.Equal(Status.Finished, makeItem.Status);
        Assert.Equal(Status.Finished, Assert.Single(expoOrder.Items).MakeStatus);

        harness.Apply(new ExpoOrderFinishCommand { Order = command.Id, ExpoOrder = expoOrder.Id, Station = StateHarness.ExpoStation });
        Assert.True(expoOrder.IsFinished);
        Assert.True(harness.State.GetOrder(command.Id).IsFinished);
    }
}
