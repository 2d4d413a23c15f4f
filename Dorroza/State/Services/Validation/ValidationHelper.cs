using System;

namespace Dorroza.State.Services.Validation;

/// <summary>
/// Helper methods related to validation actions.
/// </summary>
internal class ValidationHelper : IValidationHelper
{
    /// <summary>
    /// Gets a valid expo order for the specified station and order.
    /// </summary>
    /// <param name="station">The station number.</param>
    /// <param name="expoOrder">The expo order identifier.</param>
    /// <param name="state">The state.</param>
    /// <returns>The expo order.</returns>
    /// <exception cref="StateException">Thrown when expo queue or expo order is not found.</exception>
    public IExpoOrder GetValidExpoOrder(int station, Guid expoOrder, IState state)
    {
        // Each lookup throws StateException with the missing level named, so callers get the first
        // failing link rather than a null.
        var expoQueue = state.GetExpoQueue(station, false) ?? throw new StateException($"Expo Queue for Station {station} not found.");
        return expoQueue.GetOrder(expoOrder) ?? throw new StateException($"Expo Order {expoOrder} not found in Expo Queue for Station {station}.");
    }

    /// <summary>
    /// Gets a valid expo item for the specified station, order, and item.
    /// </summary>
    /// <param name="station">The station number.</param>
    /// <param name="expoOrder">The expo order identifier.</param>
    /// <param name="item">The item identifier.</param>
    /// <param name="state">The state.</param>
    /// <returns>The expo item.</returns>
    /// <exception cref="StateException">Thrown when expo queue, expo order, or expo item is not found.</exception>
    public IExpoItem GetValidExpoItem(int station, Guid expoOrder, Guid item, IState state)
    {
        var expoQueue = state.GetExpoQueue(station, false) ?? throw new StateException($"Expo Queue for Station {station} not found.");
        // The item is looked up inside the expo order, so an item belonging to another order of
        // the same station is not found.
        var expoOrderValue = expoQueue.GetOrder(expoOrder) ?? throw new StateException($"Expo Order {expoOrder} not found in Expo Queue for Station {station}.");
        return expoOrderValue.GetItem(item) ?? throw new StateException($"Expo Item {item} not found in Expo Queue for Station {station}.");
    }

    /// <summary>
    /// Gets a valid fulfillment batch for the specified station, order, and batch.
    /// </summary>
    /// <param name="station">The station number.</param>
    /// <param name="expoOrder">The expo order identifier.</param>
    /// <param name="fulfillmentBatchId">The fulfillment batch identifier.</param>
    /// <param name="state">The state.</param>
    /// <returns>The fulfillment batch.</returns>
    /// <exception cref="StateException">Thrown when expo queue, expo order, or fulfillment batch is not found.</exception>
    public IFulfillmentBatch GetValidFulfillmentBatch(int station, Guid expoOrder, Guid fulfillmentBatchId, IState state)
    {
        // Passing false at every queue lookup means validation never creates state as a side
        // effect.
        var expoQueue = state.GetExpoQueue(station, false) ?? throw new StateException($"Expo Queue for Station {station} not found.");
        var expoOrderValue = expoQueue.GetOrder(expoOrder) ?? throw new StateException($"Expo Order {expoOrder} not found in Expo Queue for Station {station}.");
        // The batch must belong to the given expo order; a batch id under another order throws.
        return expoOrderValue.GetFulfillmentBatch(fulfillmentBatchId) ?? throw new StateException($"Fulfillment Batch {fulfillmentBatchId} not found in Expo Queue for Station {station}.");
    }

    /// <summary>
    /// Gets a valid fulfillment order for the specified station and order.
    /// </summary>
    /// <param name="station">The station number.</param>
    /// <param name="fulfillmentOrder">The fulfillment order identifier.</param>
    /// <param name="state">The state.</param>
    /// <returns>The fulfillment order.</returns>
    /// <exception cref="StateException">Thrown when fulfillment queue or order is not found.</exception>
    public IFulfillmentOrder GetValidFulfillmentOrder(int station, Guid fulfillmentOrder, IState state)
    {
        // Fulfillment orders sit in their own per-station queue, separate from the expo queue.
        var fulfillmentQueue = state.GetFulfillmentQueue(station, false) ?? throw new StateException($"Fulfillment Queue for Station {station} not found.");
        return fulfillmentQueue.GetOrder(fulfillmentOrder) ?? throw new StateException($"Fulfillment Order {fulfillmentOrder} not found in Queue for Station {station}.");
    }

    /// <summary>
    /// Gets a valid make item for the specified station and item.
    /// </summary>
    /// <param name="station">The station number.</param>
    /// <param name="item">The item identifier.</param>
    /// <param name="state">The state.</param>
    /// <returns>The make item.</returns>
    /// <exception cref="StateException">Thrown when make queue or item is not found.</exception>
    public IMakeItem GetValidMakeItem(int station, Guid item, IState state)
    {
        var makeQueue = state.GetMakeQueue(station, false) ?? throw new StateException($"Make Queue for Station {station} not found.");
        // A make item is found by station and item id alone, with no order id.
        var makeItem = makeQueue.GetItem(item) ?? throw new StateException($"Make Item {item} not found in Make Queue for Station {station}.");
        return makeItem;
    }

    /// <summary>
    /// Gets the valid order with the specified identifier.
    /// </summary>
    /// <param name="id">The order identifier.</param>
    /// <param name="state">The state.</param>
    /// <returns>The order.</returns>
    /// <exception cref="StateException">Thrown when order is not found.</exception>
    public IOrder GetValidOrder(Guid id, IState state)
    {
        // Unlike the other lookups this needs no station, since orders are held directly in state.
        return state.GetOrder(id) ?? throw new StateException($"Order {id} not found.");
    }
}
