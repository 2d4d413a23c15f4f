/*
 * Keeps a startup timestamp in the system repository to tell whether the previous run ended
 * through RecordShutdownAsync. CheckStartupAsync initializes the repository, reads the old
 * timestamp and writes the current time, and RecordShutdownAsync deletes it. CollectAsync passes a
 * directory to the collector and logs any failure instead of throwing.
 */
using Dorroza.Logging;
using Dorroza.Persistence.System;
using Microsoft.Extensions.Logging;

namespace Dorroza.Diagnostic;

internal class CrashReportCoordinator : ICrashReportCoordinator
{
    private readonly ICrashReportCollector _collector;
    private readonly ILogger _logger;
    private readonly ISystemRepository _repository;
    private bool _started;

    public CrashReportCoordinator(ICrashReportCollector collector,
        ISystemRepository repository,
        ILogger<CrashReportCoordinator> logger)
    {
        _collector = collector;
        _logger = logger;

        _repository = repository;
    }

    public async Task<bool> CheckStartupAsync(CancellationToken cancellationToken)
    {
        await _repository.InitializeAsync(cancellationToken);
        var previousStartup = await _repository.GetStartupTimeAsync(cancellationToken);

        await _repository.SetStartupTimeAsync(DateTimeOffset.UtcNow);

        _started = true;

        // True when a timestamp was left over, meaning an earlier CheckStartupAsync was never
        // followed by RecordShutdownAsync.
        return previousStartup.HasValue;
    }

    public async Task CollectAsync(string directory, CancellationToken cancellationToken)
    {
        try
        {
            await _collector.CollectAsync(directory, cancellationToken);
        }
        catch (Exception ex)
        {
            _logger.LogAndReportError(ex, "An error occurred while collecting the crash report.");
        }
    }

    public async Task RecordShutdownAsync()
    {
        // Without a startup check in this instance the stored timestamp is kept, so the next
        // CheckStartupAsync still sees it.
        if (!_started)
            return;

        await _repository.DeleteStartupTimeAsync();
        _started = false;
    }
}
