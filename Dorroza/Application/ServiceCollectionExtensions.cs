/*
 * Builds the application's dependency-injection container in one call. AddCommonServices binds
 * configuration, has each subsystem's extension method register its own services, then adds the
 * application-level singletons for status, initialization, monitoring and restart. Logging is
 * lazy: the first resolution of RegisteredLogger may start error reporting, then replaces the
 * static Serilog logger with a new one that uses the log directory. The Serilog ILogger and the
 * Microsoft ILoggerFactory both reuse that instance. GetEnvironment derives the error-reporting
 * environment name from the configured server host.
 */
using System;
using Dorroza.Communication;
using Dorroza.Communication.Api;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Server;
using Dorroza.Components.Device;
using Dorroza.Device.Services;
using Dorroza.Historical;
using Dorroza.Logging;
using Dorroza.Messaging;
using Dorroza.Ordering;
using Dorroza.Persistence.System;
using Dorroza.Prediction;
using Dorroza.Printing;
using Dorroza.Settings;
using Dorroza.State.Services;
using Dorroza.User;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Dorroza.Upgrade;
using Dorroza.Application.Initialization.Progress;
using Dorroza.Application.Status;
using Dorroza.Application.Initialization;
using Dorroza.Application.Restart;
using Dorroza.Application.Logging;
using Serilog.Extensions.Logging;
using ILogger = Serilog.ILogger;
using Dorroza.TimeZone;
using Dorroza.Application.Monitoring;
using Sentry;
using Sentry.Extensibility;
using Serilog;
using Serilog.Core;


namespace Dorroza.Application;

public static class ServiceCollectionExtensions 
{
    /// <summary>
    /// The flags are passed on to the code that uses them: enableAutoUpgrade to the upgrade
    /// services, backgroundCrashDetection to the device services, and the Sentry and Serilog
    /// options to the private AddLogging below.
    /// </summary>
    public static IServiceCollection AddCommonServices
    (
        this IServiceCollection services,
        Action<SentryOptions>? configureErrorReportingAction = null,
        bool enableAutoUpgrade = true,
        Action<LoggerConfiguration>? configureSerilog = null,
        bool enableSentryReporting = true,
        bool backgroundCrashDetection = true
    )
    {
        IConfiguration configuration = ApplicationContext.Configuration;

        // The lambda returns IConfiguration, so the configuration is registered under that
        // interface as one shared instance.
        services.AddSingleton(_ => configuration);
        // Keys absent from the Window section keep the defaults declared on WindowConfiguration.
        services.Configure<WindowConfiguration>(configuration.GetSection("Window"));

        // Local
        services.AddSystemPersistence();

        // Server
        services.AddServerCommunication();

        // App
        services.AddUpgradeServices(enableAutoUpgrade);
        services.AddDeviceServices(backgroundCrashDetection);

        // Local
        services.AddPeerCommunication();
        services.AddApiCommunication();
        services.AddSharedServices();

        // Server
        services.AddStateServices();

        // Local
        services.AddSettingsServices();
        services.AddPrediction();
        services.AddMessaging();
        services.AddHistoricalData();
        services.AddPrinting();

        // App
        services.AddComponentsServices();

        services.AddUserServices();

        services.AddLocalization();

        services.AddLogging(configureErrorReportingAction, configureSerilog, enableSentryReporting);
        services.AddTimeZoneServices();

        // The public interface forwards to the internal one, so resolving either yields the same
        // singleton. The lambda runs only at resolution time, so it can be registered before its
        // target.
        services.AddSingleton<IApplicationErrorService>(i => i.GetRequiredService<IApplicationErrorServiceInternal>());
        services.AddSingleton<IApplicationErrorServiceInternal, ApplicationErrorService>();
        services.AddSingleton<IDeviceHostMonitor, DeviceHostMonitor>();
        services.AddSingleton<IInitializationProgressCoordinator, InitializationProgressCoordinator>();
        services.AddSingleton<StateInitializationProgressCoordinator>();
        services.AddSingleton<IInitializationService, InitializationService>();
        services.AddSingleton<IInitializationStatusService>(i => i.GetRequiredService<IInitializationStatusServiceInternal>());
        services.AddSingleton<IInitializationStatusServiceInternal, InitializationStatusService>();
        services.AddSingleton<IApplicationRestarterHandler, ApplicationRestarterHandler>();
        services.AddSingleton<IApplicationStatusManager, ApplicationStatusManager>();
        services.AddSingleton<ICommunicationStatusMonitor, CommunicationStatusMonitor>();
        services.AddSingleton<IDeviceHost, DeviceHost>();
        services.AddSingleton<ITimeZoneMonitor, TimeZoneMonitor>();
        services.AddSingleton<ISystemMonitor, SystemMonitor>();
        // Registered twice: GetServices<ISystemCheck> returns both checks, while a single
        // GetService resolves only the last, GarbageCollectionCheck.
        services.AddSingleton<ISystemCheck, ThreadPoolCheck>();
        services.AddSingleton<ISystemCheck, GarbageCollectionCheck>();

        return services;
    }


    /// <summary>
    /// All three registrations derive from one RegisteredLogger, and nothing here runs until one of
    /// them is first resolved.
    /// </summary>
    private static IServiceCollection AddLogging
    (
        this IServiceCollection services,
        Action<SentryOptions>? configureErrorReportingAction,
        Action<LoggerConfiguration>? configureSerilog,
        bool enableSentryReporting = true
    )
    {
        services.AddSingleton<ISentryEventProcessor, DeviceSentryEventProcessor>();
        services.AddSingleton
        (
            new Func<IServiceProvider, RegisteredLogger>
            (
                serviceProvider =>
                {
                    // Error reporting starts inside this factory, so it happens only when
                    // RegisteredLogger is first resolved and enableSentryReporting is true.
                    if (enableSentryReporting)
                    {
                        InitializeErrorReporting(serviceProvider, configureErrorReportingAction);
                    }

                    // Flushes and closes any static logger that existed before the container, so
                    // its buffered events are written before the new logger takes over.
                    Serilog.Log.CloseAndFlush();
                    IApplicationDirectories directories = serviceProvider.GetRequiredService<IApplicationDirectories>();
                    return new RegisteredLogger(LoggerFactory.CreateLogger(ApplicationContext.Configuration, directories.GetLog(), configureSerilog));
                }
            )
        );
            
        services.AddSingleton<ILogger>
        (
            serviceProvider =>
            {
                RegisteredLogger registeredLogger = serviceProvider.GetRequiredService<RegisteredLogger>();
                // ForContext with an enricher that adds nothing returns a wrapper that writes to
                // the same sinks as the registered logger.
                ILogger logger = registeredLogger.Logger.ForContext(new NullEnricher());
                return logger;
            }
        );

        services.AddSingleton<Microsoft.Extensions.Logging.ILoggerFactory>
        (
            serviceProvider =>
            {
                RegisteredLogger registeredLogger = serviceProvider.GetRequiredService<RegisteredLogger>();
                // This assignment must come first: with a null logger, SerilogLoggerFactory writes
                // to the static Log.Logger, and passing true makes disposing the factory close and
                // flush it.
                Serilog.Log.Logger = registeredLogger.Logger;
                SerilogLoggerFactory factory = new SerilogLoggerFactory(null, true);
                return factory;
            }
        );

        return services;
    }


    private static void InitializeErrorReporting
    (
        IServiceProvider serviceProvider,
        Action<SentryOptions>? configureAction
    )
    {
        IApplicationDirectories directories = serviceProvider.GetRequiredService<IApplicationDirectories>();

        ErrorReporting.Initialize
        (
            options =>
            {
                // The event processors are fetched from the provider through a callback, so every
                // registered ISentryEventProcessor is supplied, DeviceSentryEventProcessor
                // included.
                options.AddEventProcessorProvider(() => serviceProvider.GetServices<ISentryEventProcessor>());
                options.CacheDirectoryPath = directories.GetRoot();
                options.Dsn = "<SENTRY_DSN>";
                options.Environment = GetEnvironment(ApplicationContext.Configuration);
                options.IsGlobalModeEnabled = true;
                options.SendDefaultPii = true;
                options.Transport = new ProxySentryHttpTransport(options);

                // The caller's action runs last, so it can override any option set above.
                configureAction?.Invoke(options);
            }
        );
    }


    /// <summary>
    /// An empty setting gives live, and a host lacking services or cloud.example gives dev. A host
    /// where cloud.example directly follows services. also gives live. Otherwise the segment
    /// between the two is returned.
    /// </summary>
    private static string GetEnvironment(IConfiguration configuration)
    {
        string? server = configuration.GetValue<string?>("Device:Server");

        if (string.IsNullOrEmpty(server))
        {
            return "live";
        }

        int start = server.IndexOf("services");

        if (start == -1)
        {
            return "dev";
        }

        start += 9; // skip "services."

        int end = server.IndexOf("cloud.example");

        if (end == -1)
        {
            return "dev";
        }

        if (start == end)
        {
            return "live";
        }

        // The extra minus one drops the dot before cloud.example. For example, with services at
        // index 4 and cloud.example at 21, start becomes 13 and the result is the 7 characters at
        // indices 13 to 19.
        return server.Substring(start, end - start - 1);
    }


    internal class RegisteredLogger
    {
        public RegisteredLogger(ILogger logger)
        {
            Logger = logger;
        }

        public ILogger Logger { get; }
    }


    /// <summary>
    /// Adds no properties; it serves only to obtain a ForContext wrapper.
    /// </summary>
    internal class NullEnricher : ILogEventEnricher
    {
        public void Enrich(Serilog.Events.LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
        }
    }
}
