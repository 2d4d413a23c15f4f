using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Virtual;

/// <summary>
/// Manages the notification of events related to virtual printing operations.
/// This class facilitates the publishing of a standardised event when a document has been processed for printing.
/// </summary>
internal class VirtualPrinterNotifier : IVirtualPrinterNotifier
{
	/// <summary>
	/// Occurs when a document has been processed for printing, providing information about the print job.
	/// </summary>
	public event Action<VirtualPrintJobArgs>? Printed;

	/// <summary>
	/// Raises an event indicating that a document has been printed.
	/// This method encapsulates the process of notifying subscribers about the completion of a printing operation.
	/// </summary>
	/// <param name="document">
	/// The document that has been printed, including relevant details about the printing job.
	/// </param>
	/// <param name="printerName">
	/// The name of the printer on which the document was printed.
	/// </param>
	public void RaisePrinted(Document document, string? printerName)
	{
		// The null-conditional call makes raising with no subscribers a no-op; handlers run
		// synchronously in subscription order, and an exception from one propagates out to
		// PrintAsync.
		Printed?.Invoke(new VirtualPrintJobArgs(document, printerName));
	}
}
