/*
 * Two-state printer-level status, separate from the five-value Status.PrinterStatus, where Normal
 * is 4, not 0.
 */
namespace Dorroza.Printing.Printer;

public enum PrinterStatus
{
  Normal,
  NoPaper
}
