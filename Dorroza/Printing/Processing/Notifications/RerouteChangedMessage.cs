/*
 * Message that announces a rerouting change: the source, an optional target, and when the change
 * happened.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Printing.Processing.Notifications;

internal class RerouteChangedMessage(int source, int? target, DateTimeOffset updated) : IMessage
{
    public int Source { get; set; } = source;
    public int? Target { get; set; } = target;
    public DateTimeOffset Updated { get; set; } = updated;
}
