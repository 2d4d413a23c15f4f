/*
 * Wires the ordering module into dependency injection: ingestion first, then resolvers, API order
 * translation and validation, advance order storage and synchronization, order tasks, recovery and
 * persistence. Every service here is registered as a singleton, so each one resolves to a single
 * instance for the container's lifetime. The database context is the exception: it is provided
 * through a factory.
 */
using Dorroza.Ingestion;
using Dorroza.Ordering.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Ordering;

/// <summary>
/// Provides registration method for ordering services.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers services for the ordering service.
    /// </summary>
    /// <param name="services">Service collection to register the services with.</param>
    /// <returns>A reference to <paramref name="services"/> once the operation has completed.</returns>
    public static IServiceCollection AddOrdering(this IServiceCollection services)
    {
        // Ingestion services are registered as part of ordering, so callers do not register them
        // separately.
        services.AddIngestion();
        
        // The resolvers only read settings and their comparer and keep no per-call state, so one
        // shared instance of each is used.
        services.AddSingleton<Resolver.IChannelResolver, Resolver.ChannelResolver>();
        services.AddSingleton<Resolver.IDestinationResolver, Resolver.DestinationResolver>();
        services.AddSingleton<Resolver.IItemResolver, Resolver.ItemResolver>();
        services.AddSingleton<Resolver.IItemFormatResolver, Resolver.ItemFormatResolver>();
        services.AddSingleton<Resolver.IKeyIngredientsResolver, Resolver.KeyIngredientsResolver>();
        services.AddSingleton<Resolver.IOrderIgnoreResolver, Resolver.OrderIgnoreResolver>();
        services.AddSingleton<Resolver.IServiceItemsResolver, Resolver.ServiceItemsResolver>();
        services.AddSingleton<Resolver.IWorkflowResolver, Resolver.WorkflowResolver>();

        // This is registered under the shared API route registrar interface, alongside whatever
        // other registrations that interface has.
        services.AddSingleton<Communication.Api.Routing.IRouteRegistrar, Api.ApiOrderRouteRegistrar>();
        services.AddSingleton<Api.IApiOrderTranslator, Api.ApiOrderTranslator>();
        services.AddSingleton<Api.IAutomationTranslator, Api.AutomationTranslator>();
        services.AddSingleton<Dorroza.Api.Order.IOrderValidator, Dorroza.Api.Order.OrderValidator>();
        services.AddSingleton<Dorroza.Api.Order.IUpdateOrderValidator, Dorroza.Api.Order.UpdateOrderValidator>();
        
        services.AddSingleton<AdvanceOrders.IAdvanceOrderService, AdvanceOrders.AdvanceOrderService>();
        services.AddSingleton<AdvanceOrders.IAdvanceOrderTranslator, AdvanceOrders.AdvanceOrderTranslator>();
        services.AddSingleton<AdvanceOrders.Server.IAdvanceOrdersServiceClient, AdvanceOrders.Server.AdvanceOrdersServiceClient>();
        services.AddSingleton<AdvanceOrders.Peering.IAdvanceOrdersServiceClient, AdvanceOrders.Peering.AdvanceOrdersServiceClient>();
        // This is registered under the peer socket route registrar interface, which is a separate
        // interface from the API one above.
        services.AddSingleton<Communication.Peer.Hosting.Sockets.Routing.IRouteRegistrar, AdvanceOrders.Peering.AdvanceOrdersRouteRegistrar>();
        services.AddSingleton<AdvanceOrders.IRemoteAdvanceOrdersProvider, AdvanceOrders.RemoteAdvanceOrdersProvider>();
        services.AddSingleton<AdvanceOrders.Synchronization.IAdvanceOrderSynchronizer, AdvanceOrders.Synchronization.AdvanceOrderSynchronizer>();
        services.AddSingleton<AdvanceOrders.IAdvanceOrderQueuer, AdvanceOrders.AdvanceOrderQueuer>();
        services.AddSingleton<AdvanceOrders.IAdvanceOrderList, AdvanceOrders.AdvanceOrderList>();
        services.AddSingleton<AdvanceOrders.Synchronization.IFullSyncOrderIdentifier, AdvanceOrders.Synchronization.FullSyncOrderIdentifier>();
        services.AddSingleton<AdvanceOrders.Synchronization.IAdvanceOrderPuller, AdvanceOrders.Synchronization.AdvanceOrderPuller>();
        services.AddSingleton<AdvanceOrders.Synchronization.IAdvanceOrderPusher, AdvanceOrders.Synchronization.AdvanceOrderPusher>();
        services.AddSingleton<AdvanceOrders.Synchronization.IAdvanceOrderSaver, AdvanceOrders.Synchronization.AdvanceOrderSaver>();
        // Registered under the generic purge target interface, so advance orders take part in data
        // purging through that interface.
        services.AddSingleton<Data.IPurgeTarget, AdvanceOrders.AdvanceOrderPurger>();
        services.AddSingleton<AdvanceOrders.Changes.IAdvanceOrderChangeNotifierInternal, AdvanceOrders.Changes.AdvanceOrderChangeNotifier>();
        // The public interface is forwarded to the internal registration's instance, so both
        // resolve to the same notifier. Registering the class under each interface would create
        // two separate notifiers.
        services.AddSingleton<AdvanceOrders.Changes.IAdvanceOrderChangeNotifier>(i => 
            i.GetRequiredService<AdvanceOrders.Changes.IAdvanceOrderChangeNotifierInternal>());

        services.AddSingleton<IOrderingServiceInternal, OrderingService>();
        // Uses the same forwarding as the notifier, so the public and internal ordering service
        // interfaces share one OrderingService.
        services.AddSingleton<IOrderingService>(i => i.GetRequiredService<IOrderingServiceInternal>());

        // The factory is a singleton, but each task it creates is a new object.
        services.AddSingleton<Tasks.IOrderTaskFactory, Tasks.OrderTaskFactory>();
        
        services.AddSingleton<IOrderRecoveryService, OrderRecoveryService>();
        
        services.AddSingleton<Persistence.IOrderingRepository, Persistence.OrderingRepository>();
        // A context factory is registered instead of a context, so singleton services can create a
        // database context whenever they need one.
        services.AddDbContextFactory<Persistence.OrderingDbContext>();
        
        return services;
    }
}
