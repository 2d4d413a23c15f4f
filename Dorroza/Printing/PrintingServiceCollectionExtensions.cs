using Dorroza.Printing.Documents;
using Dorroza.Printing.Peering;
using Dorroza.Printing.Persistence;
using Dorroza.Printing.Printer;
using Dorroza.Printing.Printer.Connections;
using Dorroza.Printing.Processing;
using Dorroza.Printing.Status;
using Microsoft.EntityFrameworkCore;
using PeerRouteRegistrar = Dorroza.Communication.Peer.Hosting.Sockets.Routing.IRouteRegistrar;

namespace Dorroza.Printing;

public static partial class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers the printing services: print jobs, their routing and rerouting, printer status,
    /// profiles, the print database and the peer routes. All are singletons, so the one printing
    /// service owns the queues. The printer types come from their own registrations
    /// (AddEpsonPrinting, AddVirtualPrinting).
    /// </summary>
    public static IServiceCollection AddPrinting(this IServiceCollection services)
    {
        services.AddPrinterTemplate();

        // The public interfaces resolve through the internal ones, so both give one instance.
        services.AddSingleton<IPrintingServiceInternal, PrintingService>();
        services.AddSingleton<IPrintingService>(i => i.GetRequiredService<IPrintingServiceInternal>());
        services.AddSingleton<IPrinterStatusServiceInternal, PrinterStatusService>();
        services.AddSingleton<IPrinterStatusService>(i => i.GetRequiredService<IPrinterStatusServiceInternal>());

        services.AddSingleton<IPrinterProvider, PrinterProvider>();
        services.AddSingleton<IDocumentRouter, DocumentRouter>();
        services.AddSingleton<IPrintQueueProcessor, PrintQueueProcessor>();
        services.AddSingleton<IPrintJobPrinter, PrintJobPrinter>();
        services.AddSingleton<IPrinterFormatter, PrinterFormatter>();
        services.AddSingleton<IPrinterRouter, PrinterRouter>();
        services.AddSingleton<IReroutingCoordinator, ReroutingCoordinator>();
        services.AddSingleton<IRemoteReroutingComparer, RemoteReroutingComparer>();
        services.AddSingleton<IReroutingSynchronizer, ReroutingSynchronizer>();
        services.AddSingleton<IPrinterStatusMonitor, PrinterStatusMonitor>();
        services.AddSingleton<IPrinterConfigurationService, PrinterConfigurationService>();
        services.AddSingleton<IPrinterProfileManager, PrinterProfileManager>();
        services.AddSingleton<IPrinterConnectionFactory, PrinterConnectionFactory>();
        services.AddSingleton<IDocumentSerializer, DocumentSerializer>();

        // Persistence
        services.AddSingleton<IPrintJobConverter, PrintJobConverter>();
        services.AddSingleton<IPrintRepository, PrintRepository>();
        services.AddDbContextFactory<PrintDbContext>(lifetime: ServiceLifetime.Singleton);

        // Peering
        services.AddSingleton<IPrintJobsServiceClient, PrintJobsServiceClient>();
        services.AddSingleton<IPrinterStatusServiceClient, PrinterStatusServiceClient>();
        services.AddSingleton<IReroutingServiceClient, ReroutingServiceClient>();
        services.AddSingleton<PeerRouteRegistrar, PrintJobsRouteRegistrar>();
        services.AddSingleton<PeerRouteRegistrar, PrinterStatusRouteRegistrar>();

        return services;
    }
}
