/*
 * Resolves command targets from the current state and turns every failed lookup into a
 * CommandException with a readable message. Item lookups chain through their order, and order
 * lookups through the station's queue, so the first missing link along station queue, order and
 * item decides which message is thrown. The state is resolved from the service provider on each
 * call, and every queue is requested with false as the second argument.
 */
namespace Dorroza.State.Processing;

using Dorroza.State.Commands;
using Microsoft.Extensions.DependencyInjection;
using System;

// internal implementation (not part of public API)
internal class CommandHandlerValidator : ICommandHandlerValidator
{
    private readonly IServiceProvider _serviceProvider;

    public CommandHandlerValidator(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public IExpoItemInternal GetValidExpoItem(int station, Guid expoOrderId, Guid itemId)
    {
        // An unknown queue or order throws before the item is searched, so this item message means
        // the order exists but lacks this item.
        var order = GetValidExpoOrder(station, expoOrderId);
        var expoItem = order.GetItemInternal(itemId);
        return expoItem ?? throw new CommandException($"Item {itemId} not found in queue for Station {station}.");
    }

    public IExpoOrderInternal GetValidExpoOrder(int station, Guid expoOrderId)
    {
        var queue = GetValidExpoQueue(station);
        var order = queue.GetOrderInternal(expoOrderId);
        return order ?? throw new CommandException($"Order {expoOrderId} not found in queue for Station {station}.");
    }

    public IFulfillmentOrderInternal GetValidFulfillmentOrder(int station, Guid fulfillmentOrderId)
    {
        var queue = GetValidFulfillmentQueue(station);
        var order = queue.GetOrderInternal(fulfillmentOrderId);
        return order ?? throw new CommandException($"Order {fulfillmentOrderId} not found in queue for Station {station}.");
    }

    public IMakeItemInternal GetValidMakeItem(int station, Guid itemId)
    {
        // Make items are looked up directly in the station's queue, with no order level in
        // between.
        var queue = GetValidMakeQueue(station);
        var item = queue.GetItemInternal(itemId);
        return item ?? throw new CommandException($"Item {itemId} not found in queue for Station {station}.");
    }

    /// <summary>
    /// Order lookups by id do not go through any station queue.
    /// </summary>
    public IOrderInternal GetValidOrder(Guid orderId)
    {
        var state = _serviceProvider.GetRequiredService<IStateInternal>();
        var order = state.GetOrderInternal(orderId);
        return order ?? throw new CommandException($"Order {orderId} not found.");
    }

    public IOrderItemInternal GetValidOrderItem(Guid orderId, Guid itemId)
    {
        var order = GetValidOrder(orderId);
        // The item is searched only within this order via GetItem; an unknown order throws the
        // order message first.
        var item = order.GetItem(itemId);
        return item ?? throw new CommandException($"Item {itemId} not found in order {orderId}.");
    }

    public IStationInternal GetValidStation(int stationNumber)
    {
        var state = _serviceProvider.GetRequiredService<IStateInternal>();
        // A station number the state does not know throws here, independent of whether it has any
        // queues.
        var station = state.GetStationInternal(stationNumber);
        return station ?? throw new CommandException($"Station {stationNumber} not found.");
    }

    private IExpoQueueInternal GetValidExpoQueue(int station)
    {
        var state = _serviceProvider.GetRequiredService<IStateInternal>();
        // A null queue becomes the queue-not-found error, which then precedes any order or item
        // error for the same station.
        var queue = state.GetExpoQueueInternal(station, false);
        return queue ?? throw new CommandException($"Queue for Station {station} not found.");
    }

    private IFulfillmentQueueInternal GetValidFulfillmentQueue(int station)
    {
        var state = _serviceProvider.GetRequiredService<IStateInternal>();
        var queue = state.GetFulfillmentQueueInternal(station, false);
        return queue ?? throw new CommandException($"Queue for Station {station} not found.");
    }

    private IMakeQueueInternal GetValidMakeQueue(int station)
    {
        var state = _serviceProvider.GetRequiredService<IStateInternal>();
        var queue = state.GetMakeQueueInternal(station, false);
        return queue ?? throw new CommandException($"Queue for Station {station} not found.");
    }
}
