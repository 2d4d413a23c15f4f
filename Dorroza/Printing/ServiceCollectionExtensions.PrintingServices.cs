/*
 * Extension methods that register the printing module with dependency injection: its SQLite
 * persistence, its caches and services, and its peer controller. Each method returns the same
 * collection so calls can be chained.
 */
using Microsoft.Extensions.Logging;
using Dorroza.Communication;
using Dorroza.Device;
using Dorroza.Printing.Controllers;
using Dorroza.Printing.Logging;
using Dorroza.Printing.Mocks;
using Dorroza.Printing.Persistence;
using Dorroza.Printing.Services;
using Dorroza.Printing.Status;

namespace Dorroza.Printing;

public static class ServiceCollectionExtensions
{
    #region Methods

    public static IServiceCollection AddPrintingPersistence(
        this IServiceCollection services,
        string dataSource
    )
    {
        services.AddPersistence((opts) =>
        {
            // The connection string combines the database name constant with the caller's data
            // source. AddPersistence also receives mock: true.
            opts.UseSqlite(Settings.Device.ConnectionString(GlobalConstants.DatabaseName, dataSource));
        }, mock: true);
        return services;
    }

    public static IServiceCollection AddPrintingServices(this IServiceCollection services)
    {
        services.AddSingleton<IPrintCache, PrintCache>();
        services.AddSingleton<ICartRackingJobTestCache, CartRackingJobTestCache>();
        services.AddSingleton<RerouteCache>();
        services.AddSingleton<JobFactory>();

        // The real and mock implementations are both registered as singletons. The scoped
        // IPrintingService is resolved through IPrintingServiceInternal, which must be registered
        // or GetRequiredService throws.
        services.AddSingleton<RealPrintingService>();
        services.AddSingleton<MockPrintingService>();
        services.AddScoped<IPrintingService>(
            (i) => i.GetRequiredService<IPrintingServiceInternal>()
        );

        // Same pattern as the printing service, for printer status.
        services.AddSingleton<RealPrinterStatusService>();
        services.AddSingleton<MockPrinterStatusService>();
        services.AddScoped<IPrinterStatusService>(
            (i) => i.GetRequiredService<IPrinterStatusServiceInternal>()
        );

        return services;
    }

    public static IServiceCollection AddPrintingPeerController(this IServiceCollection services)
    {
        services.AddPeer<PrintingController>(ImplementsRoute);
        return services;
    }

    /// <summary>
    /// Returns true if the type implements any constructed form of
    /// RouteControllerInterface&lt;&gt;, for example RouteControllerInterface&lt;string&gt;.
    /// Non-generic interfaces are skipped, and a type with no matching interface returns false.
    /// </summary>
    private static bool ImplementsRoute(Type type)
    {
        Type[] interfaces = type.GetInterfaces();
        for (int i = 0; i < interfaces.Length; i++)
        {
            Type item = interfaces[i];

            if (!item.IsGenericType) continue;

            Type generic = item.GetGenericTypeDefinition();

            if (generic != typeof(RouteControllerInterface<>)) continue;

            return true;
        }

        return false;
    }

    #endregion
}
