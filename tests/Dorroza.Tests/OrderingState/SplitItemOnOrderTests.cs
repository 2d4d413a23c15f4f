using Dorroza.Ordering.State;
using Dorroza.Ordering.State.Calculation;
using Dorroza.Ordering.State.Commands;
using Dorroza.Ordering.State.Handlers;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.OrderingState;

/// <summary>
/// Splits go through the ordering state's own command handler, on an order built from its own
/// classes; only the change applier, which no part holds, is a stand-in.
/// </summary>
public class SplitItemOnOrderTests
{
    [Fact]
    public void SplittingAnItemSharesEachModifierPriceAcrossTheSplits()
    {
        var services = new ServiceCollection().AddSingleton(Fake.Of<IOrderChangeApplier>()).BuildServiceProvider();
        IOrderCommandHandler handler = new SplitItemOnOrderCommandHandler(services);
        var order = new Order(Guid.NewGuid(), Guid.NewGuid(), 1, "Order 1", Guid.NewGuid(), DateTimeOffset.Now, null, Guid.NewGuid());
        var itemId = Guid.NewGuid();
        var item = new OrderItem(itemId, Guid.NewGuid(), 1, 9.00m, "Burger", DateTimeOffset.Now, null, null, Guid.NewGuid(), null,
            [new OrderItemModifier(Guid.NewGuid(), Guid.NewGuid(), null, Guid.NewGuid(), itemId, "Bacon", 1, 10.00m)]);
        item.Send(DateTimeOffset.Now, null);
        order.AddItem(item);

        handler.HandleCommand(new SplitItemOnOrderCommand
        {
            OrderId = order.Id,
            OrderItemId = itemId,
            SplitCount = 3,
            SplitItemId = Guid.NewGuid(),
            NewEntryIds = [Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid()],
        }, order);

        Assert.Equal([3.00m, 3.00m, 3.00m], order.Items.Select(i => i.Price));
        Assert.Equal([3.34m, 3.33m, 3.33m], order.Items.Select(i => Assert.Single(i.Modifiers).Price).OrderDescending());
    }

    [Fact]
    public async Task ChangingAModifiersQuantityReportsTheOrderChange()
    {
        var services = new ServiceCollection().AddSingleton(Fake.Of<IOrderChangeApplier>()).BuildServiceProvider();
        IOrderCommandHandler handler = new UpdateQuantityOnModifierCommandHandler(services);
        var order = new Order(Guid.NewGuid(), Guid.NewGuid(), 1, "Order 1", Guid.NewGuid(), DateTimeOffset.Now, null, Guid.NewGuid());
        var itemId = Guid.NewGuid();
        var modifier = new OrderItemModifier(Guid.NewGuid(), Guid.NewGuid(), null, Guid.NewGuid(), itemId, "Bacon", 1, 1.00m);
        order.AddItem(new OrderItem(itemId, Guid.NewGuid(), 1, 9.00m, "Burger", DateTimeOffset.Now, null, null, Guid.NewGuid(), null, [modifier]));
        var changed = new TaskCompletionSource<OrderChangedType>(TaskCreationOptions.RunContinuationsAsynchronously);
        order.OrderChanged += (_, e) => changed.TrySetResult(e.Type);

        handler.HandleCommand(new UpdateQuantityOnModifierCommand { OrderId = order.Id, OrderItemId = itemId, ModifierId = modifier.Id, Quantity = 2 }, order);

        Assert.Equal(2.00m, modifier.Price);
        Assert.Equal(OrderChangedType.ModifiersUpdated, await changed.Task.WaitAsync(TimeSpan.FromSeconds(5)));
    }
}
