/*
 * Registers the state services with the dependency-injection container as singletons, so one
 * instance of each is shared for the container's lifetime. State receives every ICommandHandler
 * registered here as an IEnumerable and indexes them by command type, so adding a command means
 * adding one handler line. The public and internal interfaces of the event processor, state and
 * order change notifier resolve to one shared instance each. Internal collaborators use the wider
 * internal contract, while outside callers see the narrower public one.
 */
using Dorroza.State.Changes;
using Dorroza.State.Commands;
using Dorroza.State.Eventing;
using Dorroza.State.Handlers;
using Dorroza.State.Maintenance;
using Dorroza.State.Processing;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.State
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Returns the collection it was given so calls can be chained. Call it only once: a second
        /// call adds a second set of handler registrations, and State's constructor then throws on
        /// the duplicate command types.
        /// </summary>
        public static IServiceCollection AddState(this IServiceCollection services)
        {
            // Register helper services (singleton scope).
            services.AddSingleton<ICommandResolver, CommandResolver>();
            services.AddSingleton<IEventFactory, EventFactory>();
            // The factory forwards to the internal registration instead of registering
            // EventProcessor twice, so both interfaces share one instance. The factory runs at
            // resolution time, so registering it before IEventProcessorInternal does no harm.
            services.AddSingleton<IEventProcessor>(i => i.GetRequiredService<IEventProcessorInternal>());
            services.AddSingleton<IEventProcessorInternal, EventProcessor>();
            services.AddSingleton<IEventDispatcher, EventDispatcher>();
            // Same forwarding as above. IState and IStateInternal yield one State, which holds all
            // the mutable data, so a second instance would split orders and stations between two
            // stores.
            services.AddSingleton<IState>(i => i.GetRequiredService<IStateInternal>());
            services.AddSingleton<IStateInternal, State>();
            services.AddSingleton<IStationMetricsFactory, StationMetricsFactory>();

            // Register command handlers (singleton scope).
            services.AddSingleton<ICommandHandler, DayPartSetCommandHandler>();
            services.AddSingleton<ICommandHandler, ExpoItemApproveCommandHandler>();
            services.AddSingleton<ICommandHandler, ExpoItemRejectCommandHandler>();
            services.AddSingleton<ICommandHandler, ExpoItemResetReviewCommandHandler>();
            services.AddSingleton<ICommandHandler, ExpoOrderFinishCommandHandler>();
            services.AddSingleton<ICommandHandler, ExpoOrderPrintCommandHandler>();
            services.AddSingleton<ICommandHandler, ExpoOrderRecallCommandHandler>();
            services.AddSingleton<ICommandHandler, ExpoOrderReleaseCommandHandler>();
            services.AddSingleton<ICommandHandler, FulfillmentBatchAddCommandHandler>();
            services.AddSingleton<ICommandHandler, FulfillmentBatchRemoveCommandHandler>();
            services.AddSingleton<ICommandHandler, FulfillmentOrderFulfillCommandHandler>();
            services.AddSingleton<ICommandHandler, FulfillmentOrderRecallCommandHandler>();
            services.AddSingleton<ICommandHandler, GuestMessageSentCommandHandler>();
            services.AddSingleton<ICommandHandler, MakeItemAcknowledgeRejectionCommandHandler>();
            services.AddSingleton<ICommandHandler, MakeItemFinishCommandHandler>();
            services.AddSingleton<ICommandHandler, MakeItemPrintCommandHandler>();
            services.AddSingleton<ICommandHandler, MakeItemRecallCommandHandler>();
            services.AddSingleton<ICommandHandler, MakeItemReleaseCommandHandler>();
            services.AddSingleton<ICommandHandler, MakeItemStartCommandHandler>();
            services.AddSingleton<ICommandHandler, OrderAddCommandHandler>();
            services.AddSingleton<ICommandHandler, OrderCancelCommandHandler>();
            services.AddSingleton<ICommandHandler, OrderItemCancelCommandHandler>();
            services.AddSingleton<ICommandHandler, OrderReadyCommandHandler>();
            services.AddSingleton<ICommandHandler, OrderTimingSetCommandHandler>();
            services.AddSingleton<ICommandHandler, OrderUpdateCommandHandler>();
            services.AddSingleton<ICommandHandler, StationCapacityOverrideCommandHandler>();
            services.AddSingleton<ICommandHandler, StationCloseCommandHandler>();
            services.AddSingleton<ICommandHandler, StationOpenCommandHandler>();
            services.AddSingleton<ICommandHandler, StationUpdateCommandHandler>();

            // Register other services (singleton scope).
            services.AddSingleton<IActivityTracker, ActivityTracker>();
            // Fully qualified because Dorroza.Services is not among the imported namespaces.
            services.AddSingleton<Dorroza.Services.IDurationCalculator, Dorroza.Services.DurationCalculator>();
            services.AddSingleton<ICommandHandlerValidator, CommandHandlerValidator>();
            services.AddSingleton<IFulfillmentBatchHandler, FulfillmentBatchHandler>();
            services.AddSingleton<IItemHandler, ItemHandler>();
            services.AddSingleton<IItemNumberGenerator, ItemNumberGenerator>();
            services.AddSingleton<INewItemConverterFactory, NewItemConverterFactory>();
            services.AddSingleton<INewOrderConverterFactory, NewOrderConverterFactory>();
            services.AddSingleton<IOrderHandler, OrderHandler>();
            services.AddSingleton<IOrderTimingHelper, OrderTimingHelper>();
            services.AddSingleton<IQueueItemMover, QueueItemMover>();
            services.AddSingleton<IReviewStatusHandler, ReviewStatusHandler>();
            services.AddSingleton<IStationHandler, StationHandler>();
            services.AddSingleton<IWorkflowTransitioner, WorkflowTransitioner>();

            // Register state maintenance service (singleton scope).
            services.AddSingleton<IStateMaintenance, StateMaintenance>();

            // Register order change notifier (singleton scope).
            services.AddSingleton<IOrderChangeNotifierInternal, OrderChangeNotifier>();
            // Forwards to the internal notifier, so subscribers of the public interface and code
            // raising changes through the internal one share a single OrderChangeNotifier.
            services.AddSingleton<IOrderChangeNotifier>(i => i.GetRequiredService<IOrderChangeNotifierInternal>());

            // Return the service collection.
            return services;
        }
    }
}
