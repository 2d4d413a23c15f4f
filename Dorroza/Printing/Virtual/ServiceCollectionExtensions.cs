using Dorroza.Printing.Printer;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Printing.Virtual;

/// <summary>
/// Provides extension methods for registering virtual printing services with an IoC / DI container.
/// <para>
/// Intended for use during application start-up. Consumers call <see cref="AddVirtualPrinting"/> to ensure the
/// virtual printing implementations are available via the container.
/// </para>
/// </summary>
public static class ServiceCollectionExtensions
{
	/// <summary>
	/// Registers the services required for virtual printing with the supplied <see cref="IServiceCollection"/>.
	/// <para>
	/// Call this method during service registration to wire up the virtual implementations of printer-related
	/// services so they can be injected into components that depend on them.
	/// </para>
	/// </summary>
	/// <param name="services">
	/// The <see cref="IServiceCollection"/> to add the virtual printing service registrations to.
	/// This parameter must not be <see langword="null"/>.
	/// </param>
	/// <returns>
	/// The same <see cref="IServiceCollection"/> instance that was passed into the method, providing a fluent API that
	/// allows users to chain additional service registration calls.
	/// </returns>
	public static IServiceCollection AddVirtualPrinting(this IServiceCollection services)
	{
		// The factory and printers share this one notifier, so a subscriber to Printed on the
		// injected notifier hears every virtual printer; a scoped or transient notifier would
		// leave subscribers on a different instance than the printers raise on.
		services.AddSingleton<IPrinterFactory, VirtualPrinterFactory>();
		// Registered as the same singleton the factory receives, giving one Printed event for the
		// whole container lifetime.
		services.AddSingleton<IVirtualPrinterNotifier, VirtualPrinterNotifier>();

		// Returning the collection allows further registrations to be chained after this call.
		return services;
	}
}
