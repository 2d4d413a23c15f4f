using Dorroza.Notification.Site;

namespace Dorroza.Printing.Status.Notifications;

/// <summary>
/// Printer status update broadcast to followers.
/// </summary>
internal class PrinterStatusBroadcastMessage : IMessage
{
    /// <param name="printer">Number of the printer.</param>
    /// <param name="status">New status of the printer.</param>
    /// <param name="updated">When the status was updated.</param>
    public PrinterStatusBroadcastMessage(int printer, PrinterStatus status, DateTimeOffset updated)
    {
        Printer = printer;
        Status = status;
        Updated = updated;
    }

    public int Printer { get; }

    public PrinterStatus Status { get; }

    public DateTimeOffset Updated { get; }
}
