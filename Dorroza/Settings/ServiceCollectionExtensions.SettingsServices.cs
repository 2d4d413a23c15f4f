/*
 * Registers the settings subsystem with the dependency injection container. Nearly everything is a
 * singleton: the settings service and its clients, the EF Core and Dorroza.Data context factories,
 * the version upgrades, and one repository plus handler per setting type, with a validator for
 * some types. Handlers, validators and upgrades are added under shared interfaces
 * (ISettingHandler, ISettingValidator, ISettingUpgrade), so a consumer that takes an IEnumerable
 * of one of these receives every implementation, in the order registered here. A few lambda
 * registrations forward one interface to another, so several interfaces resolve to a single
 * instance.
 */
using Dorroza.Data;
using Microsoft.Extensions.DependencyInjection;
using Dorroza.Settings.Comparers;
using Dorroza.Settings.Refresh;
using Dorroza.Settings.Peering;
using Dorroza.Devices;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Microsoft.EntityFrameworkCore;
using Dorroza.Settings.Handlers;
using Dorroza.Settings.Persistence;
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Repositories;
using Dorroza.Settings.Persistence.Conversion.Upgrades;
using Dorroza.Settings.Validation;
using Dorroza.Settings.Aggregators;
using Dorroza.Upgrade;

namespace Dorroza.Settings;

public static partial class ServiceCollectionExtensions
{
    /// <summary>
    /// Extension entry point that adds every settings registration to the given collection and
    /// returns that same collection, so calls can be chained.
    /// </summary>
    public static IServiceCollection AddSettingsServices(this IServiceCollection services)
    {
        services.AddSingleton<IRefreshTarget, SettingsRefreshTarget>();
        services.AddSingleton<IRemoteSettingsProvider, RemoteSettingsProvider>();
        services.AddSingleton<ISettingsUpdaterFactory, SettingsUpdaterFactory>();

        services.AddSingleton<IMappingComparer, MappingComparer>();

        services.AddSingleton<IRouteRegistrar, SettingsRouteRegistrar>();
        // Two interfaces share the name ISettingsServiceClient but live in the Peering and Server
        // namespaces, so both are fully qualified. Each gets its own implementation.
        services.AddSingleton<Peering.ISettingsServiceClient, Peering.SettingsServiceClient>();
        services.AddSingleton<Server.ISettingsServiceClient, Server.SettingsServiceClient>();
        services.AddSingleton<ISettingsServiceInternal, SettingsService>();
        // Forwards to the ISettingsServiceInternal registration, so both interfaces share one
        // SettingsService instance and its state. Registering SettingsService here as a second
        // type mapping would create a separate singleton instead.
        services.AddSingleton<ISettingsService>((i) => i.GetRequiredService<ISettingsServiceInternal>());
        // Resolves through ISettingsService, and therefore through ISettingsServiceInternal, then
        // casts to SettingsService. If the line above ever maps ISettingsServiceInternal to
        // another class, resolving IDeviceSettingsProvider throws InvalidCastException at runtime
        // rather than failing at startup.
        services.AddSingleton<IDeviceSettingsProvider>((i) => (SettingsService) i.GetRequiredService<ISettingsService>());
        services.AddSingleton<ISettingsHandler, SettingsHandler>();
        // Exposes the same SettingsHandler singleton as a purge target. No second handler is
        // created.
        services.AddSingleton<IPurgeTarget>(i => i.GetRequiredService<ISettingsHandler>());

        services.AddSingleton<ISettingsRepository, SettingsRepository>();
        // A context factory, rather than a scoped DbContext, lets singletons ask for contexts on
        // demand. Injecting a scoped context straight into a singleton can be rejected by scope
        // validation.
        services.AddDbContextFactory<SettingsDbContext>();
        services.AddSingleton<ISettingValidationProvider, SettingValidationProvider>();
        services.AddSingleton<ISettingsValidator, SettingsValidator>();
        // This is Dorroza.Data's IDbContextFactory. It is separate from EF Core's generic
        // IDbContextFactory<SettingsDbContext> registered above.
        services.AddSingleton<IDbContextFactory, DbContextFactory>();
        services.AddSingleton<ISettingConverter, SettingConverter>();
        services.AddSingleton<ISettingUpgrader, SettingUpgrader>();

        // SettingsUpgrades
        services.AddSingleton<ISettingUpgrade, Destination2Upgrade>();
        // Each call adds an entry rather than replacing the previous one. Enumeration follows
        // registration order, so within a setting type the upgrades come out in ascending order,
        // for example Device2Upgrade through Device6Upgrade. Moving these lines changes the
        // sequence that IEnumerable<ISettingUpgrade> yields.
        services.AddSingleton<ISettingUpgrade, Device2Upgrade>();
        services.AddSingleton<ISettingUpgrade, Device3Upgrade>();
        services.AddSingleton<ISettingUpgrade, Device4Upgrade>();
        services.AddSingleton<ISettingUpgrade, Device5Upgrade>();
        services.AddSingleton<ISettingUpgrade, Device6Upgrade>();
        services.AddSingleton<ISettingUpgrade, GuestMessage2Upgrade>();
        services.AddSingleton<ISettingUpgrade, Integration2Upgrade>();
        services.AddSingleton<ISettingUpgrade, Printer2Upgrade>();
        services.AddSingleton<ISettingUpgrade, Station3Upgrade>();
        services.AddSingleton<ISettingUpgrade, Station4Upgrade>();
        services.AddSingleton<ISettingUpgrade, Station5Upgrade>();
        services.AddSingleton<ISettingUpgrade, Station6Upgrade>();
        services.AddSingleton<ISettingUpgrade, Step2Upgrade>();
        services.AddSingleton<ISettingUpgrade, SystemSettings3Upgrade>();
        services.AddSingleton<ISettingUpgrade, SystemSettings4Upgrade>();
        services.AddSingleton<ISettingUpgrade, SystemSettings5Upgrade>();
        services.AddSingleton<ISettingUpgrade, SystemSettings6Upgrade>();
        
        // Repositories
        services.AddSingleton<IButtonConfigRepository, ButtonConfigRepository>();
        // From here on, each setting type adds a repository and a handler, and some types also add
        // a validator. The handler and validator go into the shared ISettingHandler and
        // ISettingValidator collections, so adding a setting type means appending to those
        // collections as well.
        services.AddSingleton<ISettingHandler, ButtonConfigHandler>();
        services.AddSingleton<ISettingValidator, ButtonConfigValidator>();

        // Capacity adds no validator, so it contributes nothing to the ISettingValidator
        // collection. The same holds for Device, Integration, IPEndpoint, ItemGroup, Path,
        // Printer, PrinterProfile, PrintTemplate, Priority, StationSummary, Step, SystemSettings
        // and Threshold.
        services.AddSingleton<ICapacityRepository, CapacityRepository>();
        services.AddSingleton<ISettingHandler, CapacityHandler>();

        services.AddSingleton<ICapacityScheduleRepository, CapacityScheduleRepository>();
        services.AddSingleton<ISettingHandler, CapacityScheduleHandler>();
        services.AddSingleton<ISettingValidator, CapacityScheduleValidator>();

        services.AddSingleton<IDayPartRepository, DayPartRepository>();
        services.AddSingleton<ISettingHandler, DayPartHandler>();
        services.AddSingleton<ISettingValidator, DayPartValidator>();

        services.AddSingleton<IDestinationRepository, DestinationRepository>();
        services.AddSingleton<ISettingHandler, DestinationHandler>();
        services.AddSingleton<ISettingValidator, DestinationValidator>();

        services.AddSingleton<IDeviceRepository, DeviceRepository>();
        services.AddSingleton<ISettingHandler, DeviceHandler>();

        services.AddSingleton<IIntegrationRepository, IntegrationRepository>();
        services.AddSingleton<ISettingHandler, IntegrationHandler>();

        services.AddSingleton<IIPEndpointRepository, IPEndpointRepository>();
        services.AddSingleton<ISettingHandler, IPEndpointHandler>();

        services.AddSingleton<IItemGroupRepository, ItemGroupRepository>();
        services.AddSingleton<ISettingHandler, ItemGroupHandler>();

        services.AddSingleton<IKeyIngredientRepository, KeyIngredientRepository>();
        services.AddSingleton<ISettingHandler, KeyIngredientHandler>();
        services.AddSingleton<ISettingValidator, KeyIngredientValidator>();

        services.AddSingleton<IItemFormatRepository, ItemFormatRepository>();
        services.AddSingleton<ISettingHandler, ItemFormatHandler>();
        services.AddSingleton<ISettingValidator, ItemFormatValidator>();

        services.AddSingleton<IItemRepository, ItemRepository>();
        services.AddSingleton<ISettingHandler, ItemHandler>();
        services.AddSingleton<ISettingValidator, ItemValidator>();
        
        services.AddSingleton<IOrderingChannelRepository, OrderingChannelRepository>();
        services.AddSingleton<ISettingHandler, OrderingChannelHandler>();
        services.AddSingleton<ISettingValidator, OrderingChannelValidator>();

        services.AddSingleton<IPathRepository, PathRepository>();
        services.AddSingleton<ISettingHandler, PathHandler>();

        services.AddSingleton<IPrintConfigRepository, PrintConfigRepository>();
        services.AddSingleton<ISettingHandler, PrintConfigHandler>();
        services.AddSingleton<ISettingValidator, PrintConfigValidator>();

        // The printer repository's types sit in Persistence.Repository, not the imported
        // Persistence.Repositories namespace. That is why both are written with their namespace
        // here.
        services.AddSingleton<Persistence.Repository.IPrinterRepository, Persistence.Repository.PrinterRepository>();
        services.AddSingleton<ISettingHandler, PrinterHandler>();

        services.AddSingleton<IPrinterProfileRepository, PrinterProfileRepository>();
        services.AddSingleton<ISettingHandler, PrinterProfileHandler>();

        // Unlike the repositories above, this one and the next are single registrations per
        // interface. Resolving IPrintTemplateRepository or IPriorityRepository directly returns
        // the last registration for that interface.
        services.AddSingleton<IPrintTemplateRepository, PrintTemplateRepository>();        
        services.AddSingleton<ISettingHandler, PrintTemplateHandler>();

        services.AddSingleton<IPriorityRepository, PriorityRepository>();
        services.AddSingleton<ISettingHandler, PriorityHandler>();

        services.AddSingleton<IReasonRepository, ReasonRepository>();
        services.AddSingleton<ISettingHandler, ReasonHandler>();
        services.AddSingleton<ISettingValidator, ReasonValidator>();

        services.AddSingleton<IServiceItemRepository, ServiceItemRepository>();
        services.AddSingleton<ISettingHandler, ServiceItemHandler>();
        services.AddSingleton<ISettingValidator, ServiceItemValidator>();

        services.AddSingleton<IStationRepository, StationRepository>();
        services.AddSingleton<ISettingHandler, StationHandler>();
        services.AddSingleton<ISettingValidator, StationValidator>();

        services.AddSingleton<IStationSummaryRepository, StationSummaryRepository>();
        services.AddSingleton<ISettingHandler, StationSummaryHandler>();
        
        services.AddSingleton<IStepRepository, StepRepository>();
        services.AddSingleton<ISettingHandler, StepHandler>();
        
        services.AddSingleton<ISystemSettingsRepository, SystemSettingsRepository>();
        services.AddSingleton<ISettingHandler, SystemSettingsHandler>();
        
        services.AddSingleton<IGuestMessageRepository, GuestMessageRepository>();
        services.AddSingleton<ISettingHandler, GuestMessageHandler>();
        services.AddSingleton<ISettingValidator, GuestMessageValidator>();
        
        services.AddSingleton<IThresholdRepository, ThresholdRepository>();
        services.AddSingleton<ISettingHandler, ThresholdHandler>();

        services.AddSingleton<IWorkflowRepository, WorkflowRepository>();
        services.AddSingleton<ISettingHandler, WorkflowHandler>();
        services.AddSingleton<ISettingValidator, WorkflowValidator>();

        // The aggregators are singletons too. Any dependency they take must be a singleton or
        // transient, or resolution can fail under scope validation.
        services.AddSingleton<IGuestExperienceAggregator, GuestExperienceAggregator>();
        services.AddSingleton<IDynamicDurationAggregator, DynamicDurationAggregator>();

        // Registered by its concrete class with no interface, so consumers must ask for
        // UpgradeDataResetState itself. As a singleton, every service that depends on it shares
        // one instance.
        services.AddSingleton<Refresh.UpgradeDataResetState>();
        // Hooks the settings subsystem into the IUpgradeDataResetTarget registrations. This adds
        // an entry and does not replace other targets of that interface.
        services.AddSingleton<IUpgradeDataResetTarget, SettingsDataResetTarget>();

        // Returns the same instance that was passed in, so a caller can continue chaining
        // registrations.
        return services;
    }
}
