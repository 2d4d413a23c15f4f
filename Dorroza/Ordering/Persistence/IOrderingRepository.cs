/*
 * Declares storage for orders and advance orders: add, update, delete and read orders, plus
 * advance order reads by id list, by received flag or as identifiers from a requested time on.
 */
using Dorroza.Persistence;
using Dorroza.State.AdvanceOrders.Site;

namespace Dorroza.Ordering.Persistence;

internal interface IOrderingRepository : IRepository
{
    Task AddAdvanceOrderAsync(AdvanceOrderInfo order);
    Task AddOrderAsync(OrderInfo order);
    Task DeleteAdvanceOrdersBeforeAsync(DateTimeOffset time, CancellationToken cancellationToken);
    Task DeleteOrderAsync(Guid id);

    /// <summary>
    /// FullSyncOrderIdentifier passes the current local time as the start.
    /// </summary>
    Task<List<AdvanceOrderIdentifier>> GetAdvanceOrderIdentifiersAsync(
        DateTimeOffset startRequestedTime,
        CancellationToken cancellationToken
    );

    Task<List<AdvanceOrderInfo>> GetAdvanceOrdersAsync(bool receivedOnly, CancellationToken cancellationToken);
    Task<List<AdvanceOrderInfo>> GetAdvanceOrdersAsync(List<Guid> ids, CancellationToken cancellationToken);
    Task<List<OrderInfo>> GetOrdersAsync(CancellationToken cancellationToken);

    /// <summary>
    /// New and updated advance orders are saved together in one call.
    /// </summary>
    Task SaveAdvanceOrdersAsync(
        List<AdvanceOrderInfo> newOrders,
        List<AdvanceOrderInfo> updatedOrders
    );

    Task UpdateAdvanceOrderAsync(AdvanceOrderInfo order);
    Task UpdateOrderAsync(OrderInfo order);
}
