/*
 * Immutable site message naming a cancelled order and its application, stamped with a time fixed
 * once in the constructor.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Api.Order.Notification.Site;

public class CancelOrderMessage : IMessage
{
    /// <summary>
    /// Both Guids come order first, then application; swapping them at a call site still compiles.
    /// </summary>
    public CancelOrderMessage(Guid order, Guid application, DateTimeOffset timestamp)
    {
        Application = application;
        Order = order;
        Timestamp = timestamp;
    }

    public Guid Application { get; }

    public Guid Order { get; }

    public DateTimeOffset Timestamp { get; }
}
