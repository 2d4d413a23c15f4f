/*
 * Wires printer ingestion into dependency injection and enables legacy code page encodings. Every
 * service is registered as a singleton, so each is built once and shared by all consumers. The
 * many ICommand registrations are injected together as IEnumerable<ICommand> into
 * CommandProcessor. That processor indexes them once in its constructor, so the set of commands is
 * fixed for the life of the container.
 */
using System.Text;
using Microsoft.Extensions.Configuration;
using Dorroza.Communication.Api.Routing;
using Dorroza.Ingestion.Printer.Commands;
using Dorroza.Ingestion.Printer.Communication;
using Dorroza.Ingestion.Printer.Documents;
using Dorroza.Ingestion.Printer.Logging;
using Dorroza.Ingestion.Printer.Persistence;
using Dorroza.Ingestion.Printer.Generation;
using Dorroza.Ingestion.Printer.Generation.Resolution;
using Dorroza.Ingestion.Printer.Generation.Exceptions;
using Dorroza.Ingestion.Printer.Generation.Replaceables;
using Dorroza.Ingestion.Printer.Generation.Modifiers;
using Dorroza.Ingestion.Printer.Processing;
using Dorroza.Ingestion.Printer.Routing;

namespace Dorroza.Ingestion.Printer;

/// <summary>
/// Extension methods for <see cref="IServiceCollection"/>.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers printer ingestion services with the dependency injection container.
    /// </summary>
    /// <param name="services">The service collection to register services against.</param>
    /// <param name="configuration">The application configuration.</param>
    /// <returns>The service collection for chaining.</returns>
    public static IServiceCollection AddPrinterIngestion(this IServiceCollection services, IConfiguration configuration)
    {
        // As singletons, these services and anything they hold persist for the whole application
        // lifetime.
        services.AddSingleton<IClientConnection, ClientConnection>();
        services.AddSingleton<IConnectionProcessorFactory, ConnectionProcessorFactory>();
        // Its constructor takes every ICommand registered below and indexes them once.
        services.AddSingleton<ICommandProcessor, CommandProcessor>();
        services.AddSingleton<IDocumentBuilder, DocumentBuilder>();
        services.AddSingleton<IDocumentProcessor, DocumentProcessor>();
        services.AddSingleton<IIngestor, PrinterIngestor>();
        services.AddSingleton<IPrintTemplateCache, PrintTemplateCache>();
        services.AddSingleton<IRunner, Runner>();
        services.AddSingleton<IDocumentTranslator, DocumentTranslator>();

        // Adds the POST "documents" route, which queues validated documents through the singleton
        // IDocumentProcessor.
        services.AddSingleton<IRouteRegistrar, ApiPrintDocumentRouteRegistrar>();

        // Persistence
        services.AddSingleton<IIngestRepository, IngestRepository>();
        // The factory is registered as a singleton so that singleton consumers such as the
        // repository can depend on it. Each context is obtained separately from the factory rather
        // than held as one shared instance.
        services.AddDbContextFactory<IngestDbContext>(lifetime: ServiceLifetime.Singleton);

        // Loggers
        services.Configure<IngestionSettings>(configuration.GetSection("Logs:Ingestion"));
        // Bound to the "Logs:Ingestion" configuration section through the options pattern
        // registered just above.
        services.AddSingleton<IDocumentLogger, DocumentLogger>();
        services.AddSingleton<IOrderLogger, OrderLogger>();
        services.AddSingleton<IFilePurger, FilePurger>();

        // Order generation
        services.AddSingleton<IOrderGeneratorFactory, OrderGeneratorFactory>();
        // The generation services are all singletons, so one instance of each is shared by every
        // order generated.
        services.AddSingleton<ILineBalancer, LineBalancer>();
        services.AddSingleton<ILineComparer, LineComparer>();
        services.AddSingleton<ITextParser, TextParser>();
        services.AddSingleton<IReplaceableProcessorFactory, ReplaceableProcessorFactory>();
        services.AddSingleton<IReplaceableValidator, ReplaceableValidator>();
        services.AddSingleton<ITokenExtractorFactory, TokenExtractorFactory>();
        services.AddSingleton<IExceptionProcessorFactory, ExceptionProcessorFactory>();
        services.AddSingleton<IModifierLevelerFactory, ModifierLevelerFactory>();
        services.AddSingleton<IDocumentPreprocessor, DocumentPreprocessor>();
        services.AddSingleton<IItemProcessorFactory, ItemProcessorFactory>();
        services.AddSingleton<IDocumentHelper, DocumentHelper>();
        services.AddSingleton<IItemsEndIndexCalculatorFactory, ItemsEndIndexCalculatorFactory>();
        services.AddSingleton<IOrderFinalizer, OrderFinalizer>();

        // Commands
        services.AddSingleton<ICommand, AutomaticStatusBackCommand>();
        // Every ICommand registration adds to the sequence injected into CommandProcessor, in this
        // order. Where commands share a first code byte, this order decides which one is tried
        // first, so reordering lines can change which command matches. Calling AddPrinterIngestion
        // twice would register each command twice.
        services.AddSingleton<ICommand, CancelKanjiCharacterModeCommand>();
        services.AddSingleton<ICommand, ClearBuffersCommand>();
        services.AddSingleton<ICommand, CutCommand>();
        services.AddSingleton<ICommand, Escape40sCommand>();
        services.AddSingleton<ICommand, GS40JCommand>();
        services.AddSingleton<ICommand, InitializePrinterCommand>();
        services.AddSingleton<ICommand, PrintAndCarriageReturnCommand>();
        services.AddSingleton<ICommand, PrintAndFeedCommand>();
        services.AddSingleton<ICommand, PrintAndFeedLinesCommand>();
        services.AddSingleton<ICommand, PrintAndLineFeedCommand>();
        services.AddSingleton<ICommand, PrintNVGraphicsCommand>();
        services.AddSingleton<ICommand, PrintPageModeCommand>();
        services.AddSingleton<ICommand, PrintQRCodeCommand>();
        services.AddSingleton<ICommand, SelectBitImageModeCommand>();
        services.AddSingleton<ICommand, SelectCharacterCodeTableCommand>();
        services.AddSingleton<ICommand, SelectCharacterSizeCommand>();
        services.AddSingleton<ICommand, SelectDefaultLineSpacingCommand>();
        services.AddSingleton<ICommand, SelectDoubleStrikeModeCommand>();
        services.AddSingleton<ICommand, SelectEmphasizedModeCommand>();
        services.AddSingleton<ICommand, SelectInternationalCharacterSetCommand>();
        services.AddSingleton<ICommand, SelectJustificationCommand>();
        services.AddSingleton<ICommand, SelectKanjiPrintModeCommand>();
        services.AddSingleton<ICommand, SelectPageModeCommand>();
        services.AddSingleton<ICommand, SelectPaperEndPrintSensorsCommand>();
        services.AddSingleton<ICommand, SelectPeripheralDeviceCommand>();
        services.AddSingleton<ICommand, SelectPrintColorCommand>();
        services.AddSingleton<ICommand, SelectPrintModesCommand>();
        services.AddSingleton<ICommand, SelectReversePrintModeCommand>();
        services.AddSingleton<ICommand, SelectSmoothingModeCommand>();
        services.AddSingleton<ICommand, SelectStandardModeCommand>();
        services.AddSingleton<ICommand, SelectStopPrintingPaperSensors>();
        services.AddSingleton<ICommand, SelectUnderlineModeCommand>();
        services.AddSingleton<ICommand, SelectUpsideDownModeCommand>();
        services.AddSingleton<ICommand, SendRealTimeRequestCommand>();
        services.AddSingleton<ICommand, SetLeftMarginCommand>();
        services.AddSingleton<ICommand, SetLineSpacingCommand>();
        services.AddSingleton<ICommand, SetOfflineResponseCommand>();
        services.AddSingleton<ICommand, SetPrintAreaCommand>();
        services.AddSingleton<ICommand, SetProcessIdResponseCommand>();
        services.AddSingleton<ICommand, SetHorizontalTabPositionsCommand>();
        services.AddSingleton<ICommand, SetQRCodeErrorCorrectionCommand>();
        services.AddSingleton<ICommand, SetQRCodeModelCommand>();
        services.AddSingleton<ICommand, SetQRCodeSizeCommand>();
        services.AddSingleton<ICommand, StoreQRCodeDataCommand>();
        // This must stay the only command with an empty code. CommandProcessor files it under key
        // 0 and fetches it with Single, which throws on a duplicate, such as one from registering
        // the services twice.
        services.AddSingleton<ICommand, TextCommand>();
        services.AddSingleton<ICommand, TransmitBasicASBStatusCommand>();
        services.AddSingleton<ICommand, TransmitPrinterIdCommand>();
        services.AddSingleton<ICommand, TransmitRealTimeStatusCommand>();
        services.AddSingleton<ICommand, TransmitStatusCommand>();

        // Registration is process-wide rather than tied to this service collection. It makes code
        // page encodings, such as 437, available through Encoding.GetEncoding, which .NET Core
        // does not include by default.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        return services;
    }
}
