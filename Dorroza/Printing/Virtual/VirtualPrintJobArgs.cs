using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Virtual;

/// <summary>
/// Represents the arguments for virtual printed events.
/// This class encapsulates information about a print job, including the document and printer details.
/// </summary>
public class VirtualPrintJobArgs
{
	/// <summary>
	/// Gets or sets the document associated with the print job.
	/// Represents the content to be printed and provides context for the printing operation.
	/// Used to encapsulate details about what is being printed.
	/// </summary>
	public Document Document { get; set; }

	/// <summary>
	/// Gets or sets the name of the printer used for the print job.
	/// Represents the identifier for the printer selected to execute the printing operation.
	/// </summary>
	public string? PrinterName { get; set; }

	/// <summary>
	/// Initialises a new instance of the <see cref="VirtualPrintJobArgs" /> class, encapsulating the details required for
	/// handling virtual printed events.
	/// </summary>
	/// <param name="document">The document associated with the print job.</param>
	/// <param name="printerName">The name of the printer used for the print job.</param>
	public VirtualPrintJobArgs(Document document, string? printerName)
	{
		// The document is stored as given, so a subscriber sees the same instance that was passed
		// to PrintAsync.
		Document = document;
		// PrinterName may be null, and both properties are settable, so a handler can change them
		// and later handlers of the same event will see the change.
		PrinterName = printerName;
	}
}
