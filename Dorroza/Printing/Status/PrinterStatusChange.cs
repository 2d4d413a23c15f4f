namespace Dorroza.Printing.Status;

/// <summary>
/// The new status of one printer, raised when it differs from the one known before.
/// </summary>
public record PrinterStatusChange(int Printer, PrinterStatus Status);
