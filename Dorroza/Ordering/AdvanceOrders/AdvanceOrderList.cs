using Dorroza.Ordering.Persistence;

namespace Dorroza.Ordering.AdvanceOrders;

/// <summary>
/// The advance orders that wait on this device to be queued, held in memory and guarded by a lock.
/// </summary>
internal class AdvanceOrderList : IAdvanceOrderList
{
    private readonly Lock _lockObject = new();
    private readonly List<AdvanceOrderInfo> _orders = [];

    public event Action? AdvanceOrdersChanged;

    /// <summary>
    /// A copy, so the caller can walk it while orders are added or removed.
    /// </summary>
    public List<AdvanceOrderInfo> Orders
    {
        get
        {
            using Lock.Scope _ = _lockObject.EnterScope();

            return [.. _orders];
        }
    }

    public void Add(AdvanceOrderInfo order)
    {
        using (_lockObject.EnterScope())
        {
            _orders.Add(order);
        }

        AdvanceOrdersChanged?.Invoke();
    }

    public void AddRange(List<AdvanceOrderInfo> orders)
    {
        using (_lockObject.EnterScope())
        {
            _orders.AddRange(orders);
        }

        AdvanceOrdersChanged?.Invoke();
    }

    public AdvanceOrderInfo? GetById(Guid id)
    {
        using Lock.Scope _ = _lockObject.EnterScope();

        return _orders.Find(o => o.Id == id);
    }

    public DateTimeOffset? GetNextRequestedTime()
    {
        using Lock.Scope _ = _lockObject.EnterScope();

        return _orders.Count == 0 ? null : _orders.Min(o => o.RequestedTime);
    }

    public List<AdvanceOrderInfo> GetRequestedBefore(DateTimeOffset requestedBefore)
    {
        using Lock.Scope _ = _lockObject.EnterScope();

        return _orders.Where(o => o.RequestedTime < requestedBefore).ToList();
    }

    public bool RemoveOrder(Guid id)
    {
        using (_lockObject.EnterScope())
        {
            if (_orders.RemoveAll(o => o.Id == id) == 0)
                return false;
        }

        AdvanceOrdersChanged?.Invoke();

        return true;
    }
}
