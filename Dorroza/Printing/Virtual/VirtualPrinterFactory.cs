using Dorroza.Printing.Printer;
using Dorroza.Settings.Site;

namespace Dorroza.Printing.Virtual;

/// <summary>
/// Creates instances of <see cref="IPrinter"/> for virtual printers based on configuration settings.
/// </summary>
/// <remarks>
/// The factory performs a type check against the supplied <see cref="Dorroza.Settings.Site.Printer"/> settings and,
/// when appropriate, constructs a <see cref="VirtualPrinter"/>.
/// </remarks>
internal class VirtualPrinterFactory : IPrinterFactory
{
	/// <summary>
	/// Represents the notification service used to handle virtual printing events.
	/// It enables other components to respond to these events as needed.
	/// </summary>
	private readonly IVirtualPrinterNotifier _virtualPrinterNotifier;

	/// <summary>
	/// Initialises a new instance of the <see cref="VirtualPrinterFactory"/> class.
	/// This constructor facilitates the integration of notification handling for printing events specific to
	/// virtual printers by allowing the injection of a relevant notifier.
	/// </summary>
	/// <param name="virtualPrinterNotifier">
	/// The notifier responsible for broadcasting printing-related events
	/// specific to virtual printers, enabling synchronous communication with other components.
	/// </param>
	public VirtualPrinterFactory(IVirtualPrinterNotifier virtualPrinterNotifier)
	{
		// This notifier is handed to every printer the factory creates, which is what lets one
		// subscription observe all of them.
		_virtualPrinterNotifier = virtualPrinterNotifier;
	}

	/// <summary>
	/// Determines whether the current factory can create a printer instance based on the provided settings.
	/// </summary>
	/// <param name="settings">The configuration settings for the printer, which includes the printer type.</param>
	/// <returns>True if the printer type in the settings matches the type this factory is designed to handle; otherwise, false.</returns>
	public bool CanCreate(Dorroza.Settings.Site.Printer settings)
	{
		// Only the settings type decides the match; name and number are not checked here, so
		// CreatePrinter can still fail later only on a type mismatch.
		return settings.Type == PrinterType.Virtual;
	}

	/// <summary>
	/// Creates a new instance of a printer based on the provided configuration settings.
	/// </summary>
	/// <param name="settings">The configuration settings for the printer, including type, name and other device parameters.</param>
	/// <param name="ipAddressSettings">
	/// IP address endpoint data for the printer connection; unused in this specific implementation.
	/// </param>
	/// <returns>
	/// A <see cref="IPrinter" /> instance corresponding to the configured virtual printer settings.
	/// Throws an exception if the settings do not match the expected printer type.
	/// </returns>
	/// <exception cref="ArgumentException">Thrown when the settings are not configured for a Virtual printer.</exception>
	public IPrinter CreatePrinter(Dorroza.Settings.Site.Printer settings, IPEndpoint? ipAddressSettings)
	{
		// Repeats the CanCreate check because callers may call CreatePrinter directly without
		// asking first; a mismatched type raises ArgumentException naming the settings parameter.
		if (settings.Type != PrinterType.Virtual)
			throw new ArgumentException("Settings are not for a Virtual printer.", nameof(settings));
			
		// The endpoint argument is ignored, so a virtual printer needs no network settings, and
		// each call builds a new printer sharing the one injected notifier.
		return new VirtualPrinter(settings.Number, settings.Name, _virtualPrinterNotifier);
	}
}
