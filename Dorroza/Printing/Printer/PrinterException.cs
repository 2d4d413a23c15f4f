namespace Dorroza.Printing.Printer;

/// <summary>
/// A standard exception thrown when something goes wrong in the printer context,
/// that we can continue from, but the specific action may be skipped or the already
/// logged error might need to be reported periodically.
/// </summary>
/// <remarks>
/// This can also include things like incorrect configurations or packets from the
/// printers that are not understood or that we were expecting.
/// </remarks>
public class PrinterException(string message) : Exception(message)
{
}
