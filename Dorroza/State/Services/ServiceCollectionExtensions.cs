/*
 * Registers the state subsystem's services in a dependency-injection container, each as a
 * singleton, so one shared instance exists per container. Three helper registrations come first,
 * then offset, eventing, peering, monitoring, automation, state, synchronization, validation and
 * item-processing services. Resolution is lazy, so the order of lines does not affect construction
 * except where one interface is registered more than once. Two registrations use factory lambdas
 * to expose a public interface through the same instance as its internal interface.
 */
using Dorroza.Data;
using Dorroza.State;
using Dorroza.State.Persistence;
using Dorroza.State.Services.Monitoring;
using Dorroza.State.Services.Monitoring.Automation;
using Dorroza.State.Services.Monitoring.CapacitySchedules;
using Dorroza.State.Services.Monitoring.Queue;
using Dorroza.State.Services.Notifications;
using Dorroza.State.Services.Offset;
using Dorroza.State.Services.Offset.Tasks;
using Dorroza.State.Services.Server;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Eventing.Tasks;
using Dorroza.State.Services.Synchronization;
using Dorroza.State.Services.Synchronization.Listening;
using Dorroza.State.Services.Synchronization.Tasks;
using Dorroza.State.Services.Tasks.OrderAddTask;
using Dorroza.State.Services.Validation;
using Dorroza.State.Timing;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.State.Services
{
  public static class ServiceCollectionExtensions
  {
    /// <summary>
    /// Adds descriptors to the collection it is given and returns that same collection. Calling it
    /// twice would add every registration again: a service resolved singly would come from the
    /// later descriptor, and an enumerated service would appear twice.
    /// </summary>
    public static IServiceCollection AddStateServices(this IServiceCollection services)
    {
      services
        .AddState()
        .AddStatePersistence()
        .AddOrderTiming()
        .AddSingleton<IPurgeTarget, StatePurgeTarget>()
        .AddSingleton<INotificationDispatcher, NotificationDispatcher>()
        .AddSingleton<INotificationHandlerFactory, NotificationHandlerFactory>()
        .AddSingleton<IOffsetServiceInternal, OffsetService>()
        .AddSingleton<IOffsetService>(i => i.GetRequiredService<IOffsetServiceInternal>())
        .AddSingleton<IOffsetCalculator, OffsetCalculator>()
        .AddSingleton<IOffsetTaskFactory, OffsetTaskFactory>()
        .AddSingleton<IEventConverter, EventConverter>()
        .AddSingleton<IEventService, EventService>()
        .AddSingleton<IEventServiceTaskFactory, EventServiceTaskFactory>()
        .AddSingleton<ICommandReporter, CommandReporter>()
        .AddSingleton<Peering.IEventsServiceClient, Peering.EventsServiceClient>()
        .AddSingleton<Communication.Peer.Hosting.Sockets.Routing.IRouteRegistrar, Peering.EventsRouteRegistrar>()
        .AddSingleton<Peering.IStateServiceClient, Peering.StateServiceClient>()
        .AddSingleton<Communication.Peer.Hosting.Sockets.Routing.IRouteRegistrar, Peering.StateRouteRegistrar>()
        .AddSingleton<IStateMonitor, StateMonitor>()
        .AddSingleton<IStateMonitorProcessor, StateMonitorProcessor>()
        .AddSingleton<IDayPartCalculator, DayPartCalculator>()
        .AddSingleton<IDayPartMonitor, DayPartMonitor>()
        .AddSingleton<IOffsetMonitor, OffsetMonitor>()
        .AddSingleton<IQueueMonitorOrchestrator, QueueMonitorOrchestrator>()
        .AddSingleton<IQueueMonitorFactory, QueueMonitorFactory>()
        .AddSingleton<ISettingsMonitor, SettingsMonitor>()
        .AddSingleton<IOrderTimingMonitor, OrderTimingMonitor>()
        .AddSingleton<IMakeItemTimingVarianceDetector, MakeItemTimingVarianceDetector>()
        .AddSingleton<IMakeItemReleaseEvaluator, MakeItemReleaseEvaluator>()
        .AddSingleton<ICapacityScheduleMonitor, CapacityScheduleMonitor>()
        .AddSingleton<ICapacityOverrideCalculator, CapacityOverrideCalculator>()
        .AddSingleton<ICapacityOverrideReconciler, CapacityOverrideReconciler>()

        .AddSingleton<IPrimaryStationDeviceTrackerFactory, PrimaryStationDeviceTrackerFactory>()
        .AddSingleton<IAutomationService, AutomationService>()
        .AddSingleton<IAutomationStatus, AutomationStatus>()
        .AddSingleton<IStationAutomationFactory, StationAutomationFactory>()

        .AddSingleton<IStateAggregator, StateAggregator>()
        .AddSingleton<IStateService>(i => i.GetRequiredService<IStateServiceInternal>())
        .AddSingleton<IStateServiceInternal, StateService>()
        .AddSingleton<IStateMaintenanceService, StateMaintenanceService>()
        .AddSingleton<IStateInitializer, StateInitializer>()
        .AddSingleton<IStateLoader, StateLoader>()
        .AddSingleton<IStateResetter, StateResetter>()

        .AddSingleton<IServerSynchronizationStatusService, ServerSynchronizationStatusService>()
        .AddSingleton<ISynchronizationService, SynchronizationService>()
        .AddSingleton<ISynchronizationProcessor, SynchronizationProcessor>()
        .AddSingleton<IServerConverter, ServerConverter>()
        .AddSingleton<IPeerSynchronizationStatusService, PeerSynchronizationStatusService>()
        .AddSingleton<IEventListenerService, EventListenerService>()
        .AddSingleton<IEventListenerProcessor, EventListenerProcessor>()
        .AddSingleton<IReceivedEventsProcessorFactory, ReceivedEventsProcessorFactory>()
        .AddSingleton<IReceivedEventProcessorFactory, ReceivedEventProcessorFactory>()
        .AddSingleton<ISynchronizationTaskFactory, SynchronizationTaskFactory>()
        .AddSingleton<IOffsetServiceClient, OffsetServiceClient>()
        .AddSingleton<IEventsServiceClient, EventsServiceClient>()

        .AddSingleton<IValidationHelper, ValidationHelper>()
        .AddSingleton<IStateValidationProvider, StateValidationProvider>()
        .AddSingleton<IStateValidator, ExpoItemValidator>()
        .AddSingleton<IStateValidator, ExpoOrderValidator>()
        .AddSingleton<IStateValidator, FulfillmentOrderValidator>()
        .AddSingleton<IStateValidator, FulfillmentBatchValidator>()
        .AddSingleton<IStateValidator, MakeItemValidator>()
        .AddSingleton<IStateValidator, OrderValidator>()

        .AddSingleton<IItemsConverterFactory, ItemsConverterFactory>()
        .AddSingleton<IItemSorter, ItemSorter>()
        .AddSingleton<IPrintTriggerResolver, PrintTriggerResolver>()
        .AddSingleton<IStepDurationProvider, StepDurationProvider>()
        .AddSingleton<IThresholdPackagerFactory, ThresholdPackagerFactory>()
        .AddSingleton<IWorkflowPackagerFactory, WorkflowPackagerFactory>()
        ;

      // Returning the collection lets the host chain further registrations after this call.
      return services;
    }
  }
}
