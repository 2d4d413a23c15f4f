/*
 * Keeps a saved, in-memory list of print jobs waiting for delivery, and sends each one either to
 * this device's local print queue or to the peer device that owns its printer. Both AddAsync
 * overloads resolve printer reroutes, save the job to the repository, and append it under the
 * lock; InitializeAsync reloads saved jobs. ProcessAsync routes a snapshot of the list outside the
 * lock and deletes delivered jobs from the repository. UpdateAfterProcess then trims the list,
 * keeping jobs that arrived meanwhile. The return value of ProcessAsync is null when the list is
 * empty, 0 for an immediate rerun, or milliseconds to wait before the next retry.
 */
using Dorroza.Application;
using Dorroza.Logging;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Peering;
using Dorroza.Printing.Persistence;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Processing;

/// <summary>
/// Adds incoming document printing requests to the print queue for the printer's device.
/// </summary>
/// <remarks>
/// Initializes a new instance of the <see cref="DocumentRouter"/> class.
/// </remarks>
/// <param name="repository">
/// Repository for managing print jobs.
/// </param>
/// <param name="settingsService">
/// The settings service.
/// </param>
/// <param name="printJobsServiceClient">
/// A device-to-device service client for sending print jobs between devices.
/// </param>
/// <param name="printQueue">
/// The print queue.
/// </param>
/// <param name="printerRouter">
/// The printer router.
/// </param>
/// <param name="hostDevice">
/// Host device settings.
/// </param>
/// <param name="timeProvider">
/// The system time provider.
/// </param>
/// <param name="logger">
/// The logger.
/// </param>
internal sealed class DocumentRouter (
    IPrintRepository repository,
    ISettingsService settingsService,
    IPrintJobsServiceClient printJobsServiceClient,
    IPrintQueueProcessor printQueue,
    IPrinterRouter printerRouter,
    IDeviceHostConfigProperties hostDevice,
    ITimeProvider timeProvider,
    ILogger<PrintingService> logger
    ) : IDocumentRouter
{
    /// <summary>
    /// Age limit for a job whose device is offline: while the job is younger than this, a
    /// NotAvailable failure leaves it queued for retry; once it is older, it goes to the local
    /// queue instead.
    /// </summary>
    internal const int OfflineRetryTimeoutSeconds = 60;
    /// <summary>
    /// Wait returned by ProcessAsync, and used to set _nextDue, after a pass that left failed jobs
    /// and found nothing new.
    /// </summary>
    internal const int RetryIntervalMilliseconds = 5000;

    /// <summary>
    /// Outcome of one routing attempt. Success and Reroute both remove the job from the list and
    /// the repository, and Reroute also makes the pass ask for an immediate rerun. Failure keeps
    /// the job for a later retry.
    /// </summary>
    private enum RouteResult
    {
        Success,
        Failure,
        Reroute
    }

    private readonly int _hostDevice = hostDevice.Number;
    private readonly Lock _lockObject = new();
    private readonly ILogger _logger = logger;
    private readonly List<PrintJob> _printJobs = [];
    private readonly IPrintJobsServiceClient _printJobsServiceClient = printJobsServiceClient;
    private readonly IPrintQueueProcessor _printQueue = printQueue;
    private readonly IPrintRepository _repository = repository;
    private readonly ISettingsService _settingsService = settingsService;
    private readonly IPrinterRouter _printerRouter = printerRouter;
    private readonly ITimeProvider _timeProvider = timeProvider;

    /// <summary>
    /// Earliest time the next pass may run after failures; null means no wait. Adding a job clears
    /// it, so new work is not held back by the retry interval.
    /// </summary>
    private DateTimeOffset? _nextDue = null;

    public int PrintJobCount =>
        _printJobs.Count;

    public async Task AddAsync (Document document, int printer)
    {
        _logger.LogTrace("Adding document to print routing queue for printer {Printer}.", printer);
        var job = new PrintJob
        {
            Document = document,
            Id = Guid.NewGuid(),
            Printer = _printerRouter.DetermineRoute(printer),
            Time = _timeProvider.GetLocalNow(),
        };
        // Saved before it joins the in-memory list, so the repository holds every queued job and
        // InitializeAsync can reload it.
        await _repository.AddRouteAsync(job);
        using (_lockObject.EnterScope())
        {
            _nextDue = null;
            _printJobs.Add(job);
        }
        _logger.LogTrace("Added document to print routing queue for printer {Printer}.", printer);
    }

    public async Task AddAsync (PrintJob printJob)
    {
        _logger.LogTrace("Adding print job {PrintJob} to routing queue.", printJob.Id);
        // The job's existing printer is passed through rerouting again and overwritten with the
        // final target.
        printJob.Printer = _printerRouter.DetermineRoute(printJob.Printer);
        await _repository.AddRouteAsync(printJob);
        using (_lockObject.EnterScope())
        {
            _nextDue = null;
            _printJobs.Add(printJob);
        }
        _logger.LogTrace("Added print job {PrintJob} to routing queue.", printJob.Id);
    }

    public async Task InitializeAsync (CancellationToken cancellationToken)
    {
        var fromRepository = await _repository.GetRoutingAsync(cancellationToken);
        using (_lockObject.EnterScope())
        {
            // Appends without clearing, so jobs already added before this call are kept alongside
            // the reloaded ones.
            _printJobs.AddRange(fromRepository);
        }
    }

    public async Task<int?> ProcessAsync (CancellationToken cancellationToken)
    {
        _logger.LogTrace("Processing document routing queue.");

        List<PrintJob> printJobs;
        using (var _ = _lockObject.EnterScope())
        {
            // Returns the remaining wait instead of routing. For example, with _nextDue set 5000
            // ms after the last pass and 1200 ms elapsed, it returns about 3800.
            if (_nextDue != null
                && _nextDue > _timeProvider.GetLocalNow())
            {
                _logger.LogTrace("Next print routing retry scheduled for the future at {Time}.", _nextDue);
                return (int)(_nextDue.Value - _timeProvider.GetLocalNow()).TotalMilliseconds;
            }
            _nextDue = null;

            if (_printJobs.Count == 0)
            {
                _logger.LogTrace("No print jobs in routing queue.");
                return null;
            }

            // Snapshot copy. Routing runs outside the lock, so AddAsync can append during the
            // awaits, and those jobs land after the snapshot's positions.
            printJobs = [.. _printJobs];
        }

        var failedJobs = new HashSet<PrintJob>();
        var reroutedJobs = new List<PrintJob>();

        _logger.LogTrace("Processing {Count} print jobs in routing queue.", printJobs.Count);
        foreach (var printJob in printJobs)
        {
            RouteResult result;
            try
            {
                // An exception is treated as a failure, so one bad job does not stop the rest of
                // the pass.
                result = await RouteAsync(printJob, cancellationToken);
            }
            catch (Exception ex)
            {
                _logger.LogAndReportError(ex, "Unexpected exception routing print job {PrintJob}.", printJob.Id);
                failedJobs.Add(printJob);
                continue;
            }

            if (result != RouteResult.Failure)
            {
                _logger.LogTrace("Successfully routed print job {PrintJob}.", printJob.Id);
                // A Reroute result also counts as delivered, so its saved route is deleted.
                await _repository.DeleteRouteAsync(printJob.Id);

                if (result == RouteResult.Reroute)
                {
                    reroutedJobs.Add(printJob);
                }
            }
            else
            {
                _logger.LogTrace("Failed to route print job {PrintJob}.", printJob.Id);
                failedJobs.Add(printJob);
            }
        }
        _logger.LogTrace("Finished processing document routing queue.");

        return UpdateAfterProcess(printJobs, failedJobs, reroutedJobs);
    }

    private async Task<RouteResult> RouteAsync (PrintJob printJob, CancellationToken cancellationToken)
    {
        // A missing printer gives Failure, so the job stays queued and is retried on each later
        // pass.
        var printer = _settingsService.GetPrinter(printJob.Printer, false);

        if (printer is null)
        {
            _logger.LogError("Printer {Printer} not found.", printJob.Printer);
            return RouteResult.Failure;
        }

        if (printer.Device == _hostDevice)
        {
            _logger.LogTrace("Routing print job for printer {Printer} to local print queue", printer.Name);
            await _printQueue.AddAsync(printJob);
            return RouteResult.Success;
        }

        _logger.LogTrace("Routing print job for printer {Printer} to remote print queue", printer.Name);
        return await RouteRemoteAsync(printJob, printer, cancellationToken);
    }

    private async Task<RouteResult> RouteRemoteAsync (PrintJob printJob, Dorroza.Settings.Site.Printer printer, CancellationToken cancellationToken)
    {
        var device = _settingsService.GetDevice(printer.Device, false);

        if (device is null)
        {
            _logger.LogError(
                "Device {Device} assigned to printer {Printer} not found.  Adding to local print queue.",
                printer.Device,
                printer.Name);
            await _printQueue.AddAsync(printJob);
            return RouteResult.Reroute;
        }

        try
        {
            await _printJobsServiceClient.AddPrintJobAsync(device.Number, printJob, cancellationToken);
            return RouteResult.Success;
        }
        catch (Dorroza.Communication.Peer.Peering.PeerCommunicationException ex) when (ex.Result == Dorroza.Communication.Peer.Peering.PeerResult.NotAvailable)
        {
            // Example: for a job timed 10:00:00, a NotAvailable error at 10:00:45 gives 45 < 60,
            // so the result is Failure and the job is retried. At 10:01:05 the catch ends without
            // returning, and control falls through to the local-queue fallback below.
            if ((_timeProvider.GetLocalNow() - printJob.Time).TotalSeconds < OfflineRetryTimeoutSeconds)
            {
                _logger.LogWarning(
                    "Print job {PrintJob} route will be retried later due to Device {Device} offline",
                    printJob.Id,
                    device.Number);
                return RouteResult.Failure;
            }
        }
        catch (Dorroza.Communication.Peer.Peering.PeerCommunicationException)
        {
            _logger.LogError("Failed to route print job {PrintJob} to device {Device}.", printJob.Id, device.Number);
            return RouteResult.Failure;
        }

        _logger.LogWarning(
            "Device {Device} is not available for print job {PrintJob}.  Adding to local print queue.",
            device.Number,
            printJob.Id);
        await _printQueue.AddAsync(printJob);
        return RouteResult.Reroute;
    }

    private int? UpdateAfterProcess (
        List<PrintJob> attemptedJobs,
        HashSet<PrintJob> failedJobs,
        List<PrintJob> reroutedJobs)
    {
        _logger.LogTrace("Updating print router status after processing.");

        using var _ = _lockObject.EnterScope();

        // AddAsync only appends, and nothing else removes during a pass. So the first
        // attemptedJobs.Count entries of the list are the snapshot, in order, and any extra
        // entries are new.
        var jobsWereAddedWhileProcessing = _printJobs.Count != attemptedJobs.Count;

        if (failedJobs.Count > 0)
        {
            _logger.LogTrace("Failed to route {Count} print jobs", failedJobs.Count);

            // When every attempted job failed, the list is left unchanged.
            if (failedJobs.Count != attemptedJobs.Count)
            {
                // Walks backward so RemoveAt does not shift indices still to be checked, and scans
                // only the snapshot range so new jobs at the end stay. Example: snapshot [A,B,C]
                // with C failed and D added meanwhile removes B and then A, leaving [C,D].
                for (var i = attemptedJobs.Count - 1; i >= 0; i--)
                {
                    if (!failedJobs.Contains(_printJobs[i]))
                    {
                        _printJobs.RemoveAt(i);
                    }
                }
            }
        }
        else if (attemptedJobs.Count == _printJobs.Count)
        {
            _logger.LogTrace("All print jobs routed successfully.");
            _printJobs.Clear();
        }
        else
        {
            _logger.LogTrace("All print jobs routed successfully. New job added.");
            // Drops the snapshot prefix and keeps the jobs appended during the pass.
            _printJobs.RemoveRange(0, attemptedJobs.Count);
        }

        // Asks for 0 even when failures remain. Because _nextDue stays null, the next call routes
        // straight away.
        if (jobsWereAddedWhileProcessing || reroutedJobs.Count > 0)
        {
            _logger.LogTrace("New jobs added or rerouted jobs found.");
            return 0; // immediate retry
        }

        if (_printJobs.Count == 0)
        {
            _logger.LogTrace("No print jobs left in routing queue.");
            return null;
        }

        // Reached only when failed jobs remain and nothing new or rerouted came from this pass.
        _nextDue = _timeProvider.GetLocalNow().AddMilliseconds(RetryIntervalMilliseconds);
        _logger.LogTrace("Next print routing retry scheduled for {Time}.", _nextDue);
        return RetryIntervalMilliseconds; // retry after interval
    }
}
