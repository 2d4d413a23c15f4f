using Dorroza.Printing.Processing;

namespace Dorroza.Printing.Status;

/// <summary>
/// Instants of this class are not designed to be thread-safe. Calls to interface members of the
/// same instance must happen on a single thread.
/// </summary>
internal class PrinterStatusMonitor : IPrinterStatusMonitor
{
    /// <summary>
    /// Both intervals are 30 seconds, so a printer's wait depends only on how long ago it was last
    /// updated, not on its status.
    /// </summary>
    internal const int OfflineCheckIntervalMilliseconds = 30000;
    internal const int OnlineCheckIntervalMilliseconds = 30000;
    private readonly IPrintJobPrinter _jobPrinter;
    private readonly IPrinterStatusService _statusService;
    private readonly ITimeProvider _timeProvider;
    private readonly ILogger<PrinterStatusMonitor> _logger;

    public PrinterStatusMonitor(
        IPrinterStatusService statusService,
        IPrintJobPrinter jobPrinter,
        ITimeProvider timeProvider,
        ILogger<PrinterStatusMonitor> logger)
    {
        _jobPrinter = jobPrinter;
        _statusService = statusService;
        _timeProvider = timeProvider;
        _logger = logger;
    }

    /// <summary>
    /// Evaluates printer statuses.
    /// </summary>
    /// <returns>Amount of time to wait before evaluating again, or <see langword="null" /> to not automatically
    /// re-evaluate.</returns>
    public async Task<int?> EvaluateAsync(CancellationToken cancellationToken)
    {
        return await EvaluateCoreAsync(cancellationToken);
    }

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        await EvaluateCoreAsync(cancellationToken);
    }

    private async Task<int?> EvaluateCoreAsync(CancellationToken cancellationToken)
    {
        _logger.LogTrace("Evaluating printer statuses");
        var printers = _jobPrinter.GetPrinterNumbers();

        // With no local printers there is nothing to poll, so null stops automatic re-evaluation.
        if (printers.Length == 0)
        {
            return null;
        }

        // Starts at the longest interval and takes the minimum over all printers, so the caller
        // wakes for whichever printer is due first.
        var overallWait = OfflineCheckIntervalMilliseconds;

        foreach (var printer in printers)
        {
            PrinterStatusDetails? details = _statusService.GetDetails(printer);

            _logger.LogTrace("Found printer {Printer} with known status {Status}", printer, details?.Status);

            var printerWait = OfflineCheckIntervalMilliseconds;
            bool shouldCheck;

            // Whether to check
            if (details == null)
            {
                // If there is no recorded status, always check
                shouldCheck = true;
            }
            else
            {
                // Elapsed time since the last update, truncated to whole milliseconds. For
                // example, an update 12,500 ms ago leaves 30000 - 12500 = 17500 ms to wait.
                var lastUpdatedMs = (int)(_timeProvider.GetLocalNow() - details.LastUpdated).TotalMilliseconds;

                if (details.Status == PrinterStatus.Normal)
                {
                    // For printers with normal status, check for online printers relatively often, as
                    // they could go offline at any time.
                    var remainingWait = OnlineCheckIntervalMilliseconds - lastUpdatedMs;

                    // A zero or negative remainder means the interval has already passed, so the
                    // printer is checked now instead of waiting.
                    if (remainingWait <= 0)
                    {
                        shouldCheck = true;
                    }
                    else
                    {
                        printerWait = remainingWait;
                        shouldCheck = false;
                    }
                }
                else if (details.Status != PrinterStatus.Normal)
                {
                    // For printers not with normal status, check infrequently, as they are unlikely to come
                    // online any time soon.
                    var remainingWait = OfflineCheckIntervalMilliseconds - lastUpdatedMs;

                    if (remainingWait <= 0)
                    {
                        shouldCheck = true;
                    }
                    else
                    {
                        printerWait = remainingWait;
                        shouldCheck = false;
                    }
                }
                else
                {
                    shouldCheck = false;
                }
            }

            if (shouldCheck)
            {
                _logger.LogDebug("Evaluating status of printer {Printer}.", printer);

                var status = await _jobPrinter.GetPrinterStatusAsync(printer, cancellationToken);

                // If there was an error running status evaluation we do nothing. Don't want to
                // remove an existing status and return to unknown just because there was a problem
                // evaluating it.
                if (status.HasValue)
                {
                    _statusService.SetStatus(printer, status.Value);

                    // A printer that just left normal status is rechecked after the online
                    // interval rather than the offline one.
                    if (status.Value != PrinterStatus.Normal)
                    {
                        // When a printer goes from normal to some other status, we wait the normal online check
                        // interval to prevent listing changing too often. Therefore we have to return overall
                        // wait as the online wait, or listing will not be updated quickly after going offline.
                        printerWait = OnlineCheckIntervalMilliseconds;
                    }
                }
            }

            // Printers that were just checked keep the full interval as their wait.
            if (printerWait < overallWait)
            {
                overallWait = printerWait;
            }
        }

        return overallWait;
    }
}
