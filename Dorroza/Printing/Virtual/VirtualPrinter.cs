using Dorroza.Printing.Documents;
using Dorroza.Printing.Printer;
using Dorroza.Settings.Site;

namespace Dorroza.Printing.Virtual;

/// <summary>
/// Represents a virtual printer that does not interact with physical hardware. This class emulates printer behaviours
/// through virtual interfaces and event notifications.
/// </summary>
internal class VirtualPrinter : IPrinter
{
	/// <summary>
	/// Holds a value indicating whether the printer is currently connected. This field reflects the connection
	/// state of the virtual printer, set to true after a successful connection.
	/// </summary>
	private bool _connected;

	/// <summary>
	/// Stores the name assigned to this printer instance.
	/// This field holds the friendly identifier used to distinguish printers within the application context.
	/// </summary>
	private readonly string _name;

	/// <summary>
	/// Stores the unique printer number identifier.
	/// </summary>
	/// <remarks>
	/// This field represents the internal number assigned to a printer within the context of the printer provider.
	/// </remarks>
	private readonly int _number;

	/// <summary>
	/// Manages event notifications for virtual printing actions.
	/// Encapsulates the logic required to report printed events to subscribed components.
	/// </summary>
	private readonly IVirtualPrinterNotifier _virtualPrinterNotifier;

	/// <summary>
	/// Initialises a new instance of the <see cref="VirtualPrinter" /> class with the specified printer number.
	/// </summary>
	/// <param name="number">
	/// The printer number associated with this instance, used to uniquely identify the printer.
	/// </param>
	/// <param name="name">
	/// The name of the printer, used to provide a human-readable identifier for the printer device.
	/// </param>
	/// <param name="virtualPrinterNotifier">
	/// The notifier responsible for signalling virtual printing events.
	/// Facilitates notification of printing events after document processing.
	/// </param>
	public VirtualPrinter(int number, string name, IVirtualPrinterNotifier virtualPrinterNotifier)
	{
		_name = name;
		_number = number;
		_virtualPrinterNotifier = virtualPrinterNotifier;
	}

	/// <summary>
	/// Gets the connection name used for establishing communication with the virtual printer.
	/// This property identifies the unique connection string or name associated with the printer instance.
	/// </summary>
	public string ConnectionName
		=> "Virtual";

	/// <summary>
	/// Gets a value indicating whether the printer is currently connected.
	/// When accessed, this property returns the current connection status of the virtual printer,
	/// which is set to true after a successful connection attempt.
	/// </summary>
	public bool IsConnected
		=> _connected;

	/// <summary>
	/// Gets the name of the printer, providing its descriptive label.
	/// This property resolves to the value passed during instantiation,
	/// ensuring that the printer can be identified by its unique name.
	/// </summary>
	public string Name
		=> _name;

	/// <summary>
	/// Gets the printer number. This number is used to identify the printer in various printing operations.
	/// The value is typically assigned during printer setup and is unique within the printer provider.
	/// </summary>
	public int Number
		=> _number;

	/// <summary>
	/// Applies the specified printer profile settings asynchronously to the virtual printer.
	/// The virtual printer has no settings to change, so this completes without doing anything.
	/// </summary>
	/// <param name="profile">The printer profile to be applied, containing configuration details.</param>
	/// <param name="cancellationToken">A token to cancel the operation if needed.</param>
	/// <returns>
	/// A task that represents the asynchronous operation.
	/// </returns>
	public async Task ApplyProfileAsync(PrinterProfile profile, CancellationToken cancellationToken)
	{
		// No profile setting is applied, and the printer does not even need to be connected for
		// this call to succeed.
		await Task.FromResult(0);
	}

	/// <summary>
	/// Connects to the virtual printer asynchronously.
	/// This method ensures that the printer is in a connected state to enable further communication.
	/// </summary>
	/// <param name="cancellationToken">
	/// A cancellation token that can be used to signal the operation should be canceled.
	/// </param>
	public async Task ConnectAsync(CancellationToken cancellationToken)
	{
		// Connecting twice is rejected rather than ignored, so callers must Disconnect before
		// reconnecting; this mirrors a device that cannot hold two sessions.
		if (_connected)
			throw new InvalidOperationException("Printer is already connected.");

		// The flag is a plain field with no locking, so concurrent connect calls on one instance
		// can both pass the check above.
		_connected = true;

		await Task.FromResult(0);
	}

	/// <summary>
	/// Disconnects the virtual printer from any active connections.
	/// This action updates the connection status to indicate that the printer is no longer connected.
	/// </summary>
	public void Disconnect()
	{
		// Disconnect never throws, even when already disconnected, so it can be called
		// unconditionally during shutdown.
		_connected = false;
	}

	/// <summary>
	/// Disposes the virtual printer instance, suppressing unnecessary finalisation.
	/// </summary>
	public void Dispose()
	{
		// Nothing is released here; the printer holds no handles, and the notifier is shared and
		// must outlive any single printer.
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Retrieves the serial number of the virtual printer asynchronously.
	/// This method ensures the printer is connected; a virtual printer has no serial number, so the result is null.
	/// </summary>
	/// <param name="cancellationToken">
	/// A token to cancel the operation if necessary.
	/// This allows the caller to request cancellation of the asynchronous task.
	/// </param>
	/// <returns>
	/// A task representing the operation.
	/// The result of the task is always <see langword="null"/>.
	/// </returns>
	public async Task<string?> GetSerialNumberAsync(CancellationToken cancellationToken)
	{
		// Every query and print requires a prior ConnectAsync, matching the contract a hardware
		// printer would enforce.
		if (!_connected)
			throw new InvalidOperationException("Printer is not connected.");

		// There is no device to report a serial number, so the result is always null.
		return await Task.FromResult(default(string));
	}

	/// <summary>
	/// Retrieves the current status of the virtual printer asynchronously.
	/// </summary>
	/// <param name="cancellationToken">A token to cancel the operation, if needed.</param>
	/// <returns>
	/// A task representing the operation.
	/// The result of the task is of type <see cref="PrinterStatus" />, representing the current status of the printer.
	/// </returns>
	public async Task<PrinterStatus> GetStatusAsync(CancellationToken cancellationToken)
	{
		if (!_connected)
			throw new InvalidOperationException("Printer is not connected.");

		// Always Normal while connected, so callers polling for readiness never wait.
		return await Task.FromResult(PrinterStatus.Normal);
	}

	/// <summary>
	/// Prints the specified document asynchronously by raising the printed notification for this printer.
	/// </summary>
	/// <param name="document">The document to be printed, representing the content to be sent to the printer.</param>
	/// <param name="cancellationToken">A token to monitor for cancellation requests.</param>
	public async Task PrintAsync(Document document, CancellationToken cancellationToken)
	{
		if (!_connected)
			throw new InvalidOperationException("Printer is not connected.");

		// The Name passed at construction, taken from site settings, is what subscribers see as
		// PrinterName; the cancellation token is never checked, so the event fires even after
		// cancellation is requested.
		_virtualPrinterNotifier.RaisePrinted(document, printerName: Name);

		// Completes synchronously; the event handlers have already run on the caller's thread
		// before this returns.
		await Task.FromResult(0);
	}
}
