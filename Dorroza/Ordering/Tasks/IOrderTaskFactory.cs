/*
 * Creates tasks for adding, cancelling and updating an order, each run through ExecuteAsync;
 * adding yields the order's id and cancelling a bool.
 */
using Dorroza.Api.Order;
using Dorroza.State.Services;
using UpdateOrder = Dorroza.Api.Order.UpdateOrder;

namespace Dorroza.Ordering.Tasks;

internal interface IOrderTaskFactory
{
    /// <summary>
    /// The id passed in may be null, while the task's ExecuteAsync returns a non-null id.
    /// </summary>
    IAddOrderTask CreateAdd(
        NewOrderInternal order,
        Guid? id,
        Guid application,
        OrderSource source
    );

    ICancelOrderTask CreateCancel(Guid order, Guid application);

    IUpdateOrderTask CreateUpdate(Guid order, UpdateOrder update, Guid application);
}

internal interface IAddOrderTask
{
    Task<Guid> ExecuteAsync();
}

internal interface ICancelOrderTask
{
    Task<bool> ExecuteAsync();
}

internal interface IUpdateOrderTask
{
    Task ExecuteAsync();
}
