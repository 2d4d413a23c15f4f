/*
 * Pairs a printer status with the time it was last updated.
 */
namespace Dorroza.Printing.Status;

internal record PrinterStatusDetails(PrinterStatus Status, DateTimeOffset LastUpdated)
{
}
