using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Virtual;

/// <summary>
/// Defines the interface for notifying about events related to virtual printing.
/// Provides a mechanism for subscribing to events that signal the completion of printing operations.
/// </summary>
public interface IVirtualPrinterNotifier
{
	/// <summary>
	/// Occurs when a document has been printed, providing details about the print job.
	/// </summary>
	event Action<VirtualPrintJobArgs>? Printed;

	/// <summary>
	/// Raises an event to indicate that a document has been printed.
	/// </summary>
	/// <param name="document">The document that was printed.</param>
	/// <param name="printerName">The name of the printer used for the print job.</param>
	internal void RaisePrinted(Document document, string? printerName);
}
