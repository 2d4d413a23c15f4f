/*
 * Stores the profile last applied to a printer, when it was applied, and the printer's serial.
 */
namespace Dorroza.Printing.Persistence;

internal class PrinterIdentity
{
    public int Printer { get; set; }
    public int? Profile { get; set; }
    public DateTimeOffset? ProfileApplied { get; set; }
    public string? SerialNumber { get; set; }
}
