using Dorroza.Printing.Documents;

namespace Dorroza.Printing;

/// <summary>
/// A document queued for one printer: routed to the printer's device, then printed there. Id
/// keeps the job's identity across devices and restarts; Time is when it was created.
/// </summary>
public class PrintJob
{
    public required Document Document { get; set; }

    public Guid Id { get; set; }

    /// <summary>
    /// Number of the printer the job goes to, after rerouting.
    /// </summary>
    public int Printer { get; set; }

    public DateTimeOffset Time { get; set; }
}
