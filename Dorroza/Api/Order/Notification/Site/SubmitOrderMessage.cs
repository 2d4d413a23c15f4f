/*
 * Immutable site message carrying a new order with its automation data, its id, the application
 * and a timestamp.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Api.Order.Notification.Site;

public class SubmitOrderMessage : IMessage
{
    /// <summary>
    /// Id and application are both Guids, so their argument order matters and a swap is not caught
    /// by the compiler.
    /// </summary>
    public SubmitOrderMessage(NewOrderInternal order, Guid id, Guid application, DateTimeOffset timestamp)
    {
        Application = application;
        Id = id;
        Order = order;
        Timestamp = timestamp;
    }

    public Guid Application { get; }

    public Guid Id { get; }

    public NewOrderInternal Order { get; }

    public DateTimeOffset Timestamp { get; }
}
