/*
 * A follower sends this to the leader when one of its printers changes status; the leader stores
 * it and rebroadcasts it.
 */
using Dorroza.Notification.Site;

namespace Dorroza.Printing.Status.Notifications;

internal class PrinterStatusChangedMessage : IMessage
{
    public PrinterStatusChangedMessage(int printer, PrinterStatus status, DateTimeOffset updated)
    {
        Printer = printer;
        Status = status;
        Updated = updated;
    }

    public int Printer { get; }

    public PrinterStatus Status { get; }

    public DateTimeOffset Updated { get; }
}
