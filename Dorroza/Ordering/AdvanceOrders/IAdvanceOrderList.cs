/*
 * Declares a list of persisted advance orders that can be added to, looked up by id, queried by
 * requested time and shrunk, raising a change event.
 */
using Dorroza.Ordering.Persistence;

namespace Dorroza.Ordering.AdvanceOrders;

internal interface IAdvanceOrderList
{
    event Action? AdvanceOrdersChanged;

    List<AdvanceOrderInfo> Orders { get; }

    void Add(AdvanceOrderInfo order);
    void AddRange(List<AdvanceOrderInfo> orders);
    AdvanceOrderInfo? GetById(Guid id);
    DateTimeOffset? GetNextRequestedTime();
    List<AdvanceOrderInfo> GetRequestedBefore(DateTimeOffset requestedBefore);
    bool RemoveOrder(Guid id);
}
