/*
 * Registers the shell application's services in a dependency injection container, all from one
 * extension method. It reads settings from the static ApplicationContext.Configuration and sets up
 * logging and error reporting first. It then adds the ordering, settings, ingestion and printing
 * modules, and builds peer and server communication from the "Communication" and "Device"
 * sections. Next come the shell's calculators, services, handlers, scan processors, providers,
 * resolvers and utilities, and the station-specific registrations come last. Most types are
 * singletons, but a few are scoped. Startup requires a "Device" section, because that section is
 * read with GetRequiredSection.
 */
using Dorroza.Application;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Hosting;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server;
using Dorroza.Ingestion.Printer;
using Dorroza.Ordering;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Epson;
using Dorroza.Printing.Virtual;
using Dorroza.Settings;
using Dorroza.Shell.Calculators;
using Dorroza.Shell.Configuration;
using Dorroza.Shell.Dialogs.Keyboard;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Handlers.Scanning;
using Dorroza.Shell.Handlers.Scanning.Processing;
using Dorroza.Shell.Notifiers;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Expo;
using Dorroza.Shell.Stations.Fulfillment;
using Dorroza.Shell.Stations.Make;
using Dorroza.Shell.Stations.Overwatch;
using Dorroza.Shell.Utilities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Serilog;

namespace Dorroza.Shell
{
    public static partial class ServiceCollectionExtensions
    {
        /// <summary>
        /// Both ports are fixed constants and are not read from configuration. RequestPort goes
        /// into both the hosting settings and the peering settings, so those two values always
        /// match.
        /// </summary>
        const int DiscoveryPort = 22222;
        const int RequestPort = 22244;

        /// <summary>
        /// The optional arguments pass straight through to AddCommonServices, and the same
        /// collection is returned so calls can be chained.
        /// </summary>
        public static IServiceCollection AddApplicationServices(
            this IServiceCollection services,
            Action<Sentry.SentryOptions>? configureErrorReportingAction = null,
            bool enableAutoUpgrade = true,
            bool enableSentryReporting = true)
        {
            // Configuration is taken from static state rather than a parameter, so
            // ApplicationContext must already hold it before this method is called.
            var configuration = ApplicationContext.Configuration;
            services.AddSingleton<ILogErrorNotifier, LogErrorNotifier>();

            // ConfigurationBinder.Get returns null when the section is absent, so a missing
            // "Diagnostics" section falls back to a default-constructed DiagnosticsConfiguration.
            var diagnosticsConfig = configuration.GetSection("Diagnostics").Get<DiagnosticsConfiguration>()
                ?? new DiagnosticsConfiguration();
            // When BackgroundErrors is true, this callback adds an asynchronous Serilog sink that
            // writes events to a SnackbarSink. When it is false, AddCommonServices receives null
            // and no such sink is added.
            Action<Serilog.LoggerConfiguration>? configureBackgroundError = diagnosticsConfig.BackgroundErrors
                ? loggerConfig => loggerConfig.WriteTo.Async(a => a.Sink(new SnackbarSink()))
                : null;
            // The CrashDetection flag comes from the same diagnostics section as the sink choice
            // above.
            services.AddCommonServices(
                configureErrorReportingAction,
                enableAutoUpgrade,
                configureBackgroundError,
                enableSentryReporting,
                backgroundCrashDetection: diagnosticsConfig.CrashDetection);

            services.AddOrdering();
            services.AddSharedSettings();
            // Printer ingestion is the only module here that receives the configuration root
            // directly.
            services.AddPrinterIngestion(configuration);
            services.AddEpsonPrinting();
            services.AddVirtualPrinting();
            services.AddPrintDocuments();

            #region Communication
            var communicationSection = configuration.GetSection("Communication");
            // A missing "Communication" section yields defaults, so PeerlessLeader keeps whatever
            // default CommunicationConfiguration gives it.
            var communicationConfig = communicationSection.Get<CommunicationConfiguration>() ?? new CommunicationConfiguration();

            // The factory ignores the provider argument. Because the registration is a singleton,
            // the settings object is built once, on first resolve, from values captured here.
            services.AddSingleton(_ => new PeerCommunicationSettings
            {
                Hosting = new HostingSettings
                {
                    Port = RequestPort,
                },

                Leadership = new LeadershipSettings
                {
                    AllowPeerless = communicationConfig.PeerlessLeader
                },

                Peering = new PeeringSettings
                {
                    DiscoveryPort = DiscoveryPort,
                    RequestPort = RequestPort
                },
            });
            #endregion

            #region Application config loading
            // GetRequiredSection throws InvalidOperationException when "Device" is missing, so a
            // missing section fails registration outright instead of producing defaults.
            var deviceConfigSection = configuration.GetRequiredSection("Device");
            var deviceConfig = deviceConfigSection.Get<DeviceConfiguration>();

            // The section is registered twice. The options registration binds from the section
            // whenever options are resolved. The instance on the next line is the object bound
            // once here at startup, exposed through IDeviceHostConfigProperties.
            services.Configure<DeviceConfiguration>(deviceConfigSection);
            services.AddSingleton<IDeviceHostConfigProperties>(deviceConfig);
            #endregion

            // The server connection uses the Server part of the device settings and connects
            // automatically. It also receives the assembly that contains this code.
            services.AddServerConnection(deviceConfig.Server, autoConnect: true, System.Reflection.Assembly.GetExecutingAssembly());

            // functions
            var functionsConfig = configuration.GetSection("Functions").Get<FunctionsConfiguration>()
                ?? new FunctionsConfiguration();
            // The bound functions settings are registered as a concrete singleton instance, with
            // defaults when the section is absent.
            services.AddSingleton(functionsConfig);

            // calculators
            services.AddSingleton<IActionableCalculator, ActionableCalculator>();
            services.AddSingleton<IAverageMakeTimeCalculatorFactory, AverageMakeTimeCalculatorFactory>();
            services.AddSingleton<IExpoOrderCalculator, ExpoOrderCalculator>();
            services.AddSingleton<IKeyIngredientCalculator, KeyIngredientCalculator>();
            services.AddSingleton<IOrderStartableCalculator, OrderStartableCalculator>();
            // Scoped, unlike its neighbours: each DI scope gets its own instance. When scope
            // validation is enabled, a singleton that takes this type in its constructor fails to
            // resolve.
            services.AddScoped<IPredictionSummaryCalculator, PredictionSummaryCalculator>();
            services.AddSingleton<IWaitingMakeItemsCalculatorFactory, WaitingMakeItemsCalculatorFactory>();

            // services
            services.AddSingleton<IActivationCodeDialogServiceFactory, ActivationCodeDialogServiceFactory>();
            services.AddSingleton<ICurrentDevice, CurrentDevice>();
            services.AddSingleton<ICurrentStation, CurrentStation>();
            services.AddSingleton<IDelayService, DelayService>();
            services.AddSingleton<IErrorMonitorService, ErrorMonitorService>();
            services.AddSingleton<IFinishAllService, FinishAllService>();
            services.AddSingleton<IKeyboardService, KeyboardService>();
            services.AddSingleton<ILayoutService, LayoutService>();
            services.AddSingleton<IPrintingService, PrintingService>();
            services.AddSingleton<ISelectedFilterService, SelectedFilterService>();
            services.AddSingleton<ISoundService, SoundService>();

            // utilitites
            services.AddSingleton<IOrderFormatter, OrderFormatter>();
            services.AddSingleton<IPriorityFormatter, PriorityFormatter>();
            
            // handlers
            services.AddSingleton<ICloseStationHandler, CloseStationHandler>();
            // This handler and the purge and reset handlers below are scoped, so they follow the
            // same per-scope rule as the scoped calculator.
            services.AddScoped<IDiagnosticSubmissionHandler, DiagnosticSubmissionHandler>();
            services.AddSingleton<IEditAppSettingsHandler, EditAppSettingsHandler>();
            services.AddSingleton<IExitApplicationHandler, ExitApplicationHandler>();
            services.AddSingleton<IFinishExpoOrderHandler, FinishExpoOrderHandler>();
            services.AddSingleton<IFinishMakeItemHandler, FinishMakeItemHandler>();
            services.AddSingleton<IOpenAdminDialogHandler, OpenAdminDialogHandler>();
            services.AddSingleton<IOpenStationHandler, OpenStationHandler>();
            services.AddScoped<IPurgeHandler, PurgeHandler>();
            services.AddSingleton<IReleaseAdvanceOrderHandler, ReleaseAdvanceOrderHandler>();
            services.AddScoped<IResetDeviceHandler, ResetDeviceHandler>();
            services.AddSingleton<IScrollHandler, ScrollHandler>();
            services.AddSingleton<IStartMakeItemHandler, StartMakeItemHandler>();

            // scanning handler
            services.AddSingleton<IScanHandler, ScanHandler>();
            services.AddSingleton<IScanContextResolver, ScanContextResolver>();
            services.AddSingleton<IScanDeserializer, ScanDeserializer>();
            services.AddSingleton<IScanStateClient, ScanStateClient>();
            // Every processor below is registered under IScanProcessor. Resolving
            // IEnumerable<IScanProcessor> yields all eight in registration order, while resolving
            // a single IScanProcessor yields the last one, ReadyOrderProcessor.
            services.AddSingleton<IScanProcessorRegistry, ScanProcessorRegistry>();
            // These first three processors have no registration of their own concrete type, so
            // they can only be reached through the interface.
            services.AddSingleton<IScanProcessor, FocusOrderProcessor>();
            services.AddSingleton<IScanProcessor, ProcessItemProcessor>();
            services.AddSingleton<IScanProcessor, ProcessOrderProcessor>();
            // The concrete type is registered first, and the interface entry forwards to it.
            // Resolving ApproveItemProcessor directly or through the enumerable therefore returns
            // the same single instance, not two.
            services.AddSingleton<ApproveItemProcessor>();
            services.AddSingleton<IScanProcessor>(sp => sp.GetRequiredService<ApproveItemProcessor>());
            services.AddSingleton<FinishItemProcessor>();
            services.AddSingleton<IScanProcessor>(sp => sp.GetRequiredService<FinishItemProcessor>());
            services.AddSingleton<FinishOrderProcessor>();
            services.AddSingleton<IScanProcessor>(sp => sp.GetRequiredService<FinishOrderProcessor>());
            services.AddSingleton<FulfillOrderProcessor>();
            services.AddSingleton<IScanProcessor>(sp => sp.GetRequiredService<FulfillOrderProcessor>());
            services.AddSingleton<ReadyOrderProcessor>();
            services.AddSingleton<IScanProcessor>(sp => sp.GetRequiredService<ReadyOrderProcessor>());

            // providers
            services.AddSingleton<IAdditionalAssemblyProvider, AdditionalAssemblyProvider>();
            // Scoped provider: each scope gets its own instance. The queue count and version
            // providers below are scoped in the same way.
            services.AddScoped<IButtonInfoProvider, ButtonInfoProvider>();
            services.AddSingleton<ICurrentCapacityProvider, CurrentCapacityProvider>();
            services.AddSingleton<IDeviceDetailsProvider, DeviceDetailsProvider>();
            services.AddSingleton<IFiltersProviderFactory, FiltersProviderFactory>();
            services.AddSingleton<IOrderDetailsDialogProvider, OrderDetailsDialogProvider>();
            services.AddSingleton<IPrinterDetailsProvider, PrinterDetailsProvider>();
            services.AddScoped<IQueueCountProvider, QueueCountProvider>();
            services.AddScoped<IVersionProvider, VersionProvider>();

            // resolvers
            services.AddSingleton<IChannelResolver, ChannelResolver>();
            services.AddSingleton<IDestinationResolver, DestinationResolver>();
            services.AddSingleton<IItemFormatResolver, ItemFormatResolver>();
            services.AddSingleton<IServiceItemResolver, ServiceItemResolver>();

            //miscellaneous
            services.AddSingleton<IActionScheduler, ActionScheduler>();
            services.AddSingleton<IDocumentConverter, DocumentConverter>();
            services.AddSingleton<IDialogUtility, DialogUtility>();
            services.AddSingleton<IExpoOrderUtility, ExpoOrderUtility>();
            services.AddSingleton<IPredictedFinishUtility, PredictedFinishUtility>();
            services.AddSingleton<IQRCodeUtility, QRCodeUtility>();
            services.AddSingleton<IRenderTracker, RenderTracker>();
            services.AddSingleton<IRenderCoalescerFactory, RenderCoalescerFactory>();
            services.AddSingleton<IScaleManager, ScaleManager>();
            services.AddSingleton<IScrollUtility, ScrollUtility>();

            #region Station-specific
            // Station registrations come after everything above. If any of them adds another
            // registration for an interface already registered here, that later one is what a
            // single-service resolve returns.
            services.AddExpoServices();
            services.AddFulfillmentServices();
            services.AddMakeServices();
            services.AddOverwatchServices();
            #endregion

            // The caller gets back the same collection instance it passed in.
            return services;
        }
    }
}
