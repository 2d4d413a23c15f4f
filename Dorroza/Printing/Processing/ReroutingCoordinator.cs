/*
 * Moves queued print jobs whose destination printer belongs to another device. Each queued job's
 * printer is passed through the printer router, and the resulting printer is looked up in
 * settings. Jobs whose destination Device is not this host are removed from the local queue and
 * handed back to the document router. Jobs routed to this host, or to a printer missing from
 * settings, stay queued.
 */
using Dorroza.Application;
using Dorroza.Communication;
using Dorroza.Printing.Persistence;
using Dorroza.Settings;

namespace Dorroza.Printing.Processing;

internal class ReroutingCoordinator(IDocumentRouter router, IPrintQueueProcessor printQueueProcessor, IPrinterRouter printerRouter, ISettingsService settingsService, ILogger<ReroutingCoordinator> logger, IDeviceHostConfigProperties hostDevice)
    : IReroutingCoordinator
{
    private readonly int _hostDevice = hostDevice.Number;
    private readonly ILogger _logger = logger;
    private readonly IPrintQueueProcessor _printQueueProcessor = printQueueProcessor;
    private readonly IPrinterRouter _printerRouter = printerRouter;
    private readonly IDocumentRouter _router = router;
    private readonly ISettingsService _settingsService = settingsService;

    public async Task ProcessAsync(CancellationToken cancellationToken)
    {
        _logger.LogTrace("Processing rerouting for print jobs");
        var jobsForRerouting = GetJobsForRerouting();
        if (jobsForRerouting.Count > 0)
        {
            _logger.LogInformation("Initiating rerouting for {JobCount} jobs", jobsForRerouting.Count);
        }

        foreach (var job in jobsForRerouting)
        {
            _logger.LogTrace("Removing job {JobId} from the queue for rerouting", job.Id);
            // Jobs are handled one at a time, and each job leaves the queue before it is added to
            // the router. An exception stops the remaining jobs.
            await _printQueueProcessor.RemoveAsync(job);

            _logger.LogTrace("Adding rerouted job {JobId} to document router", job.Id);
            await _router.AddAsync(job);
        }

        _logger.LogTrace("Completed processing rerouting for print jobs");
    }

    private List<PrintJob> GetJobsForRerouting()
    {
        var result = new List<PrintJob>();

        _logger.LogTrace("Checking queued jobs for rerouting");
        var queuedJobs = _printQueueProcessor.GetQueuedJobs();
        _logger.LogTrace("Found {JobCount} queued jobs for rerouting", queuedJobs.Count);

        foreach (var queuedJob in queuedJobs)
        {
            var destination = _printerRouter.DetermineRoute(queuedJob.Printer);
            var printer = _settingsService.GetPrinter(destination);
            _logger.LogTrace("Found printer {Printer} for rerouting job {JobId}", printer, queuedJob.Id);

            if (printer == null)
            {
                _logger.LogError("Printer with identifier {Printer} not found", queuedJob.Printer);
                continue;
            }

            // For example, if this host is device 1, a job for printer 4 that routes to printer 7
            // on device 2 is selected.
            if (printer.Device != _hostDevice)
            {
                result.Add(queuedJob);
            }
        }
        return result;
    }
}
