/*
 * Declares the ordering entry points: the public service adds orders and reads, queues and cancels
 * advance orders, while the internal one adds, cancels and updates orders for an application and
 * source. OrderSource lists where an order came in.
 */
using Dorroza.Api.Order;
using Dorroza.State.Services;
using NewOrder = Dorroza.State.Services.NewOrder;
using UpdateOrder = Dorroza.Api.Order.UpdateOrder;

namespace Dorroza.Ordering;

public interface IOrderingService
{
    event Action? AdvanceOrdersChanged;
    event Action<NewOrder>? OrderAcceptanceFailed;

    Task AddOrderAsync(NewOrderInternal order, Guid application);
    Task CancelAdvanceOrderAsync(Guid id);
    AdvanceOrders.AdvanceOrder GetAdvanceOrder(Guid id);
    List<AdvanceOrders.AdvanceOrder> GetAdvanceOrders(bool receivedOnly = true);
    int? GetDestination(string sourceChannelName, string? sourceChannelId);
    Task InitializeAsync(CancellationToken cancellationToken);
    Task QueueAdvanceOrderAsync(Guid id);
    Task TerminateAsync();
}

internal interface IOrderingServiceInternal : IOrderingService
{
    /// <summary>
    /// Unlike the public AddOrderAsync, this overload takes an optional id and the source, and
    /// returns a nullable id.
    /// </summary>
    Task<Guid?> AddOrderAsync(
        NewOrderInternal order,
        Guid? id,
        Guid application,
        OrderSource source
    );

    Task<bool> CancelOrderAsync(Guid order, Guid application);

    Task UpdateOrderAsync(Guid order, UpdateOrder update, Guid application);
}

internal enum OrderSource
{
    Printer,
    LocalApi,
    ServerApi,
}
