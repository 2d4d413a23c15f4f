/*
 * Coordinates printing by tying together a queue processor, a document router, rerouting
 * components, status tracking and settings. The constructor builds one backgrounder from
 * InitializeBackgrounderAsync and ProcessAsync. ProcessAsync steps rerouting, routed documents,
 * the print queue and the status monitor in turn, and returns the shortest wait any of them asked
 * for. Adding a job or document, or a settings or rerouting change, wakes that backgrounder.
 * InitializeAsync attaches handlers and starts the backgrounder, and TerminateAsync detaches
 * handlers and stops it. Most queries and events pass straight through to the owned components.
 */
using Dorroza.Logging;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Persistence;
using Dorroza.Printing.Printer;
using Dorroza.Printing.Processing;
using Dorroza.Printing.Status;
using PrinterStatus = Dorroza.Printing.Status.PrinterStatus;
using Dorroza.Settings;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing;

internal class PrintingService : IPrintingServiceInternal
{
    public PrintingService(
        IPrintQueueProcessor queueProcessor,
        IDocumentRouter documentRouter,
        IPrintRepository repository,
        IPrinterStatusService statusService,
        IPrinterProvider printerProvider,
        IPrinterRouter printerRouter,
        IReroutingCoordinator reroutingCoordinator,
        IReroutingSynchronizer reroutingSynchronizer,
        IPrinterStatusMonitor statusMonitor,
        IPrintJobPrinter printJobPrinter,
        ISettingsService settingsService,
        IPrinterConfigurationService printerConfigurationService,
        IPrinterProfileManager printerProfileManager,
        IBackgrounderFactory backgrounderFactory,
        ILogger<PrintingService> logger)
    {
        // ProcessAsync becomes the repeated work callback and InitializeBackgrounderAsync the
        // setup callback; both read fields assigned below, and the backgrounder is only started
        // later, in InitializeAsync.
        _backgrounder = backgrounderFactory.Create(ProcessAsync, InitializeBackgrounderAsync,
            logger: logger);
        _documentRouter = documentRouter;
        _logger = logger;
        _printerProvider = printerProvider;
        _printerRouter = printerRouter;
        _printJobPrinter = printJobPrinter;
        _queueProcessor = queueProcessor;
        _repository = repository;
        _reroutingCoordinator = reroutingCoordinator;
        _reroutingSynchronizer = reroutingSynchronizer;
        _settingsService = settingsService;
        _printerConfigurationService = printerConfigurationService;
        _printerProfileManager = printerProfileManager;
        _statusMonitor = statusMonitor;
        _statusService = statusService;
    }

    // ============ EVENTS ============

    public event Action? Loaded;

    /// <summary>
    /// Subscriptions are forwarded to the printer router, so handlers attach to its event and are
    /// raised by it, not by this class.
    /// </summary>
    public event Action ReroutingChanged
    {
        add => _printerRouter.ReroutingChanged += value;
        remove => _printerRouter.ReroutingChanged -= value;
    }

    public event Action<int> PrinterProfileApplied
    {
        add => _printerProfileManager.ProfileApplied += value;
        remove => _printerProfileManager.ProfileApplied -= value;
    }

    public event Action<PrinterStatusChange> PrinterStatusChanged
    {
        add => _statusService.PrinterStatusChanged += value;
        remove => _statusService.PrinterStatusChanged -= value;
    }

    /// <summary>
    /// Forwards to the queue processor's job count event; the int argument is whatever count that
    /// processor passes.
    /// </summary>
    public event Action<int> PrintQueueCountChanged
    {
        add => _queueProcessor.PrintJobCountChanged += value;
        remove => _queueProcessor.PrintJobCountChanged -= value;
    }

    public Task ApplyPrinterProfilesAsync(CancellationToken cancellationToken = default)
        => _printerConfigurationService.ApplyProfilesAsync(cancellationToken);

    public Task<bool> AddRerouteAsync(int sourcePrinter, int targetPrinter) => _printerRouter.AddRerouteAsync(sourcePrinter, targetPrinter);

    public Task DeleteRerouteAsync(int sourcePrinter) => _printerRouter.DeleteRerouteAsync(sourcePrinter);

    public List<Rerouting> GetAllReroutes() => _printerRouter.GetAllReroutes(true);

    public int PrintQueueCount => _queueProcessor.PrintJobCount;

    public Dorroza.Settings.Site.Printer? GetPrinter(int station) => _printerProvider.GetPrinter(station);

    public Dorroza.Settings.Site.Printer? GetPrinter() => _printerProvider.GetPrinter();

    public PrinterStatus GetPrinterStatus(int printer) => _statusService.GetStatus(printer);

    // ============ PUBLIC METHODS ============

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        // The repository is initialized first, before any handler is attached or the router is
        // initialized.
        await _repository.InitializeAsync(cancellationToken);

        // These handlers are attached before the backgrounder starts, so settings changes during
        // the rest of initialization still reach the print job printer.
        _settingsService.IPEndpointChanged += SettingsService_IPEndpointChanged;
        _settingsService.PrinterChanged += SettingsService_PrinterChanged;

        _statusService.Initialize();

        await _printerRouter.InitializeAsync(cancellationToken);
        _reroutingSynchronizer.Initialize();

        _printerRouter.ReroutingChanged += PrinterRouter_OnReroutingChanged;

        // Loaded handlers run synchronously here, so they finish before the backgrounder is
        // started on the next line.
        Loaded?.Invoke();

        _backgrounder.Start();
    }

    public async Task PrintAsync(PrintJob printJob)
    {
        // The job is added before Wake, so the pass that Wake triggers can find it in the queue.
        await _queueProcessor.AddAsync(printJob);

        _backgrounder.Wake();
    }

    public async Task RouteAsync(Document document, int printer)
    {
        await _documentRouter.AddAsync(document, printer);

        _backgrounder.Wake();
    }

    public async Task TerminateAsync()
    {
        // Settings handlers are removed before stopping, so later settings changes no longer reach
        // the print job printer or wake the backgrounder.
        _settingsService.IPEndpointChanged -= SettingsService_IPEndpointChanged;
        _settingsService.PrinterChanged -= SettingsService_PrinterChanged;

        _backgrounder.Stop();

        _queueProcessor.Terminate();

        await _repository.TerminateAsync();

        // The rerouting handler is detached last, after the repository has been terminated.
        _printerRouter.ReroutingChanged -= PrinterRouter_OnReroutingChanged;
    }

    // ============ PRIVATE TASK METHODS ============

    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        _logger.LogTrace("Processing Printing Service jobs");

        // Rerouting is processed first in each pass, and its result has no part in the returned
        // wait.
        await _reroutingCoordinator.ProcessAsync(cancellationToken);

        int? wait = null;

        // Each component returns a wait or null, and EvaluateWait keeps the smallest so far.
        // Example: router 500, queue null, monitor 200 gives 500, then 500, then 200.
        wait = EvaluateWait(wait, await _documentRouter.ProcessAsync(cancellationToken));
        wait = EvaluateWait(wait, await _queueProcessor.ProcessAsync(cancellationToken));
        wait = EvaluateWait(wait, await _statusMonitor.EvaluateAsync(cancellationToken));

        // When all three components return null, -1 is returned.
        return wait ?? -1;
    }

    private async Task InitializeBackgrounderAsync(CancellationToken cancellationToken)
    {
        // Setup runs in order: status monitor, then document router, then queue processor, each
        // awaited before the next.
        await _statusMonitor.InitializeAsync(cancellationToken);
        await _documentRouter.InitializeAsync(cancellationToken);
        await _queueProcessor.InitializeAsync(cancellationToken);
    }

    // ============ PRIVATE EVENT METHODS ============

    private static int? EvaluateWait(int? wait, int? possibleWait)
    {
        // A null candidate leaves the current wait unchanged; on a tie the current wait is kept,
        // since only a strictly smaller candidate replaces it.
        if (possibleWait == null)
        {
            return wait;
        }

        // Have possible wait

        if (wait == null)
        {
            return possibleWait;
        }

        // Have wait, evaluate smallest wait value

        if (possibleWait < wait)
        {
            return possibleWait;
        }

        return wait;
    }

    private void PrinterRouter_OnReroutingChanged()
    {
        _backgrounder.Wake();
    }

    private void SettingsService_IPEndpointChanged(int number)
    {
        // Wakes only when OnIPEndpointChanged returns true, unlike the printer-changed handler
        // below, which always wakes.
        if (_printJobPrinter.OnIPEndpointChanged(number))
        {
            _backgrounder.Wake();
        }
    }

    private void SettingsService_PrinterChanged(int number)
    {
        _printJobPrinter.OnPrinterChanged(number);

        _backgrounder.Wake();
    }

    // ============ PRIVATE FIELDS ============

    private readonly IBackgrounder _backgrounder;
    private readonly IDocumentRouter _documentRouter;
    private readonly ILogger<PrintingService> _logger;
    private readonly IPrintJobPrinter _printJobPrinter;
    private readonly IPrinterProvider _printerProvider;
    private readonly IPrinterRouter _printerRouter;
    private readonly IPrintQueueProcessor _queueProcessor;
    private readonly IPrintRepository _repository;
    private readonly IReroutingCoordinator _reroutingCoordinator;
    private readonly IReroutingSynchronizer _reroutingSynchronizer;
    private readonly ISettingsService _settingsService;
    private readonly IPrinterConfigurationService _printerConfigurationService;
    private readonly IPrinterProfileManager _printerProfileManager;
    private readonly IPrinterStatusMonitor _statusMonitor;
    private readonly IPrinterStatusService _statusService;
}
