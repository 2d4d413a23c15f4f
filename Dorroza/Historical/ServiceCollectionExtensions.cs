/*
 * Registers the historical-data services with dependency injection as singletons: the service, the
 * summary, the translators, six synchronizers and six service clients. The service and the summary
 * find synchronizers by type with First, which throws for a type that has no registration.
 */
using Dorroza.Historical.Server;
using Dorroza.Historical.Synchronizers;
using Dorroza.Historical.Translation;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Historical;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddHistoricalData(this IServiceCollection services)
    {
        services.AddSingleton<IHistoricalDataService, HistoricalDataService>();
        services.AddSingleton<IHistoricalDataSummary, HistoricalDataSummary>();
        services.AddSingleton<IDayPartTranslator, DayPartTranslator>();
        services.AddSingleton<IOrderTranslator, OrderTranslator>();
        services.AddSingleton<IOrderItemProductionTranslator, OrderItemProductionTranslator>();
        services.AddSingleton<IOrderProductionTranslator, OrderProductionTranslator>();
        services.AddSingleton<IOrderUpdateTranslator, OrderUpdateTranslator>();
        services.AddSingleton<IProductionItemTranslator, ProductionItemTranslator>();
        // Each ISynchronizer registration adds to the set, so IEnumerable<ISynchronizer> resolves
        // all six in this order. That is the order ProcessAsync visits them in each pass and the
        // order a First lookup searches.
        services.AddSingleton<ISynchronizer, DayPartSynchronizer>();
        services.AddSingleton<ISynchronizer, OrderSynchronizer>();
        services.AddSingleton<ISynchronizer, OrderUpdateSynchronizer>();
        services.AddSingleton<ISynchronizer, OrderProductionSynchronizer>();
        services.AddSingleton<ISynchronizer, OrderItemProductionSynchronizer>();
        services.AddSingleton<ISynchronizer, ProductionItemSynchronizer>();
        services.AddSingleton<IDayPartsServiceClient, DayPartsServiceClient>();
        services.AddSingleton<IOrdersServiceClient, OrdersServiceClient>();
        services.AddSingleton<IOrderItemProductionsServiceClient, OrderItemProductionsServiceClient>();
        services.AddSingleton<IOrderProductionsServiceClient, OrderProductionsServiceClient>();
        services.AddSingleton<IOrderUpdatesServiceClient, OrderUpdatesServiceClient>();
        services.AddSingleton<IProductionItemsServiceClient, ProductionItemsServiceClient>();
        return services;
    }
}
