using Dorroza.Persistence;
using Dorroza.State.AdvanceOrders;
using Dorroza.State.AdvanceOrders.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Ordering.Persistence;

/// <summary>
/// Stores the orders that wait to be added to state and the advance orders, each operation in a
/// short-lived context of its own.
/// </summary>
internal class OrderingRepository : Repository<OrderingDbContext>, IOrderingRepository
{
    private readonly IDbContextFactory<OrderingDbContext> _contextFactory;

    public OrderingRepository(IDbContextFactory<OrderingDbContext> contextFactory, IServiceProvider serviceProvider)
        : base(contextFactory, serviceProvider)
    {
        _contextFactory = contextFactory;
    }

    public async Task AddAdvanceOrderAsync(AdvanceOrderInfo order)
    {
        using var context = await _contextFactory.CreateDbContextAsync();

        context.AdvanceOrders.Add(order);

        await context.SaveChangesAsync();
    }

    public async Task AddOrderAsync(OrderInfo order)
    {
        using var context = await _contextFactory.CreateDbContextAsync();

        context.Orders.Add(order);

        await context.SaveChangesAsync();
    }

    public async Task DeleteAdvanceOrdersBeforeAsync(DateTimeOffset time, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // SQLite cannot compare DateTimeOffset values in the query, so the rows are read first.
        var orders = (await context.AdvanceOrders.ToListAsync(cancellationToken))
            .Where(o => o.RequestedTime < time)
            .ToList();

        context.AdvanceOrders.RemoveRange(orders);

        await context.SaveChangesAsync(cancellationToken);
    }

    public async Task DeleteOrderAsync(Guid id)
    {
        using var context = await _contextFactory.CreateDbContextAsync();

        await context.Orders
            .Where(o => o.Id == id)
            .ExecuteDeleteAsync();
    }

    public async Task<List<AdvanceOrderIdentifier>> GetAdvanceOrderIdentifiersAsync(DateTimeOffset startRequestedTime, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        return (await context.AdvanceOrders.AsNoTracking().ToListAsync(cancellationToken))
            .Where(o => o.RequestedTime >= startRequestedTime)
            .Select(o => new AdvanceOrderIdentifier { Id = o.Id, Status = o.Status })
            .ToList();
    }

    /// <summary>
    /// With receivedOnly set, only the orders that still wait to be queued are returned.
    /// </summary>
    public async Task<List<AdvanceOrderInfo>> GetAdvanceOrdersAsync(bool receivedOnly, CancellationToken cancellationToken = default)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        IQueryable<AdvanceOrderInfo> orders = context.AdvanceOrders.AsNoTracking();

        if (receivedOnly)
            orders = orders.Where(o => o.Status == AdvanceOrderStatus.Internal || o.Status == AdvanceOrderStatus.Received);

        return await orders.ToListAsync(cancellationToken);
    }

    public async Task<List<AdvanceOrderInfo>> GetAdvanceOrdersAsync(List<Guid> ids, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        return await context.AdvanceOrders
            .AsNoTracking()
            .Where(o => ids.Contains(o.Id))
            .ToListAsync(cancellationToken);
    }

    public async Task<List<OrderInfo>> GetOrdersAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        return await context.Orders
            .AsNoTracking()
            .ToListAsync(cancellationToken);
    }

    public async Task SaveAdvanceOrdersAsync(List<AdvanceOrderInfo> newOrders, List<AdvanceOrderInfo> updatedOrders)
    {
        using var context = await _contextFactory.CreateDbContextAsync();

        context.AdvanceOrders.AddRange(newOrders);
        context.AdvanceOrders.UpdateRange(updatedOrders);

        await context.SaveChangesAsync();
    }

    public async Task UpdateAdvanceOrderAsync(AdvanceOrderInfo order)
    {
        using var context = await _contextFactory.CreateDbContextAsync();

        context.AdvanceOrders.Update(order);

        await context.SaveChangesAsync();
    }

    public async Task UpdateOrderAsync(OrderInfo order)
    {
        using var context = await _contextFactory.CreateDbContextAsync();

        context.Orders.Update(order);

        await context.SaveChangesAsync();
    }
}
