using Dorroza.Printing.Persistence;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Processing;

/// <summary>
/// Keeps jobs in arrival order in memory and in the repository. ProcessAsync returns milliseconds
/// until it should run again, 0 for immediately, or null when the queue is empty.
/// </summary>
internal class PrintQueueProcessor(
    IPrintRepository repository,
    IPrintJobPrinter printer,
    ILogger<PrintQueueProcessor> logger) : IPrintQueueProcessor
{
    #region IPrintQueue members
    
    public event Action<int>? PrintJobCountChanged;
    public int PrintJobCount => _printJobs.Count;

    /// <summary>
    /// Persisted before it enters the list, so a repository failure throws and leaves the queue
    /// unchanged.
    /// </summary>
    public async Task AddAsync(PrintJob printJob)
    {
        // connect and save now to the repository, could fail
        _logger.LogTrace("Adding print job {PrintJobId} to the queue.", printJob.Id);
        await _repository.AddPrintAsync(printJob);

        // add it to the inactive queue and reset the raise event time
        lock (_lockObject)
        {
            // insert in order in 'attempt' list
            _printJobs.Add(printJob);
            _logger.LogTrace("Added print job {PrintJobId} to the queue.", printJob.Id);
            
            // reset next due times now there's another item
            _nextDue = null;        // to ensure the process loop gives up and allows another call on to avoid a timeslice
        }
        
        // raise event
        RaisePrintJobCountChanged();
    }

    /// <summary>
    /// Restores persisted jobs before printers are initialised.
    /// </summary>
    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        // get any existing persisted printing jobs and add to list
        var printingJobs = await _repository.GetPrintingAsync(cancellationToken);
        lock (_lockObject)
        {
            _printJobs.AddRange(printingJobs);
        }
        
        // initialize printer
        _printer.Initialize();
        
        // raise event
        if (printingJobs.Count > 0)
            RaisePrintJobCountChanged();
    }

    public async Task<int?> ProcessAsync(
        CancellationToken cancellationToken)
    {
        _logger.LogTrace("Processing print queue");
        _printer.ProcessPrinterChanges();

        var printJobs = new List<PrintJob>();
        List<PrintJob> expiredJobs;
        lock (_lockObject)
        {
            // if nothing to do, return (happens with all the repeated calls just because we have one in flight already)
            if (_nextDue is not null && _nextDue > DateTimeOffset.Now)
                return (int)(_nextDue.Value - DateTimeOffset.Now).TotalMilliseconds;
            _nextDue = null;

            // check for empty list (as unlikely as it would be...)
            if (_printJobs.Count == 0)
                return null;

            printJobs = GetNonExpiredJobs(out expiredJobs);
        }

        // process any expired print jobs
        foreach (var expired in expiredJobs)
        {
            await _repository.DeletePrintAsync(expired.Id);
            _logger.LogInformation("Print job {PrintJobId} expired and was removed.", expired.Id);
        }
        // Read outside the lock; jobs added meanwhile make this non-zero.
        if (_printJobs.Count == 0)
            return null;
        
        // process printing jobs
        var failedJobs = new HashSet<PrintJob>();
        var reroutedJobs = new List<PrintJob>();
        foreach (var printJob in printJobs)
        {
            // if printer has failed with another print job in this cycle
            // and is a remote printer (printer failures on host printers trigger remote status monitoring)
            // then don't bother attempting – to save resources don't start connecting again
            if (failedJobs.Any(i => i.Printer == printJob.Printer) && 
                    _printer.IsRemotePrinter(printJob.Printer))
            {
                _logger.LogWarning("Remote printer {Printer} failed for another job, skipping print job.", 
                    printJob.Printer);
                failedJobs.Add(printJob);
                continue;
            }
            
            // print document on host or remote printer
            var result = await _printer.PrintAsync(printJob, cancellationToken);
            if (result == PrintResult.Failure)
                failedJobs.Add(printJob);
            else
            {
                // remove from repository
                await _repository.DeletePrintAsync(printJob.Id);
                if (result == PrintResult.Reroute)
                    reroutedJobs.Add(printJob);
            }
        }
        
        _logger.LogTrace("Finished processing print queue");
        return UpdateAfterProcess(printJobs, failedJobs, reroutedJobs);
    }

    public List<PrintJob> GetQueuedJobs()
    {
        lock (_lockObject)
        {
            _logger.LogTrace("Getting {Count} queued print jobs", _printJobs.Count);
            return [.._printJobs];
        }
    }

    public async Task RemoveAsync(PrintJob job)
    {
        // remove from queue and repository
        _logger.LogTrace("Removing print job {PrintJobId} from the queue", job.Id);
        lock (_lockObject)
        {
            _printJobs.Remove(job);
        }
        await _repository.DeletePrintAsync(job.Id);
        _logger.LogTrace("Print job {PrintJobId} removed from the queue", job.Id);
        
        // raise event
        RaisePrintJobCountChanged();
    }

    public void Terminate()
    {
        _printer.Terminate();
    }

    #endregion
    
    #region private methods

    /// <summary>
    /// Must be called under the lock. Expired means older than 60 minutes, e.g. a job at 10:00
    /// expires after 11:00. Returns a copy of the remaining jobs.
    /// </summary>
    private List<PrintJob> GetNonExpiredJobs(out List<PrintJob> expiredJobs)
    {
        // get print jobs that aren't yet expired
        expiredJobs = [];
        foreach (var printJob in _printJobs.ToList())
        {
            if (printJob.Time.AddMinutes(PrintJobExpirationInMinutes) < DateTimeOffset.Now)
            {
                expiredJobs.Add(printJob);
                _printJobs.Remove(printJob);
            }
        }
        return [.._printJobs];
    }
    
    /// <summary>
    /// Update the queue after a process cycle
    /// </summary>
    /// <param name="attemptedJobs">List of all attempted print jobs</param>
    /// <param name="failedJobs">List of print jobs that encountered at least one failure</param>
    /// <param name="reroutedJobs">List of print jobs that were rerouted</param>
    private int? UpdateAfterProcess(
        List<PrintJob> attemptedJobs,
        HashSet<PrintJob> failedJobs,
        List<PrintJob> reroutedJobs)
    {
        var raisePrintJobCountChanged = false;
        int? nextDue = null;
        lock (_lockObject)
        {
            // update jobs:
            // - failures and new are on next pass
            // - update list count here (used to check before processing with lock)
            // - remove all attempted remaining jobs, leaving delayed/new in their existing order
            // - those that printed or expired have already been removed here
            var countBeforeProcess = _printJobs.Count;
            var attempted = attemptedJobs.ToHashSet();
            // True when jobs were added during the pass.
            var countDuringProcess = _printJobs.Any(j => !attempted.Contains(j));
            if (failedJobs.Count > 0)
            {
                // Attempted jobs that did not fail are removed by identity, since jobs may have
                // been added or removed during the pass. If every attempt failed, nothing is
                // removed.
                if (failedJobs.Count != attemptedJobs.Count)
                    _printJobs.RemoveAll(j => attempted.Contains(j) && !failedJobs.Contains(j));
            }
            else if (!countDuringProcess)
                _printJobs.Clear();
            else
                _printJobs.RemoveAll(attempted.Contains);
            raisePrintJobCountChanged = countBeforeProcess != _printJobs.Count; 
            
            // New or rerouted jobs ask for an immediate pass; otherwise remaining failures wait
            // RetryIntervalMilliseconds, stored in _nextDue so earlier calls return the remaining
            // wait.
            if (countDuringProcess || reroutedJobs.Count > 0)
                // there's more to do, return 0 to just process again immediately
                nextDue = 0;
            else if (_printJobs.Count == 0)
                // all done, return null means no more processing and controller sleeps until another job added
                nextDue = null;
            else
            {
                // failure in this pass so queue all jobs again so the next pass tries delayed/new jobs as well
                _nextDue = DateTimeOffset.Now.AddMilliseconds(RetryIntervalMilliseconds);
                nextDue = RetryIntervalMilliseconds;
            }
        }
        
        // raise event
        if (raisePrintJobCountChanged)
            RaisePrintJobCountChanged();
        
        // result
        return nextDue;
    }
    
    private void RaisePrintJobCountChanged()
    {
        var printJobCount = PrintJobCount;
        _logger.LogTrace("Print job count changed: {PrintJobCount}", printJobCount);
        PrintJobCountChanged?.Invoke(printJobCount);
    }
    
    #endregion

    #region fields

    internal const int RetryIntervalMilliseconds = 5000;
    private const int PrintJobExpirationInMinutes = 60;

    private readonly Lock _lockObject = new();
    private readonly ILogger _logger = logger;
    private DateTimeOffset? _nextDue;
    private readonly List<PrintJob> _printJobs = [];
    private readonly IPrintJobPrinter _printer = printer;
    private readonly IPrintRepository _repository = repository;
    
    #endregion
}
