/*
 * Immutable site message carrying an update for the order with the given id, plus the application
 * and a timestamp.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Api.Order.Notification.Site;

public class UpdateOrderMessage : IMessage
{
    /// <summary>
    /// The order and application parameters are both Guids, in that order; swapping them compiles
    /// silently.
    /// </summary>
    public UpdateOrderMessage(Guid order, UpdateOrder updateOrder, Guid application, DateTimeOffset timestamp)
    {
        Application = application;
        Order = order;
        Timestamp = timestamp;
        UpdateOrder = updateOrder;
    }

    public Guid Application { get; }

    public Guid Order { get; }

    public DateTimeOffset Timestamp { get; }

    public UpdateOrder UpdateOrder { get; }
}
