/*
 * Entry point for each scanned string. It drops a repeat of the same input within one second and
 * resolves the input to a context. It raises OrderScanned for the resolved order, then dispatches
 * to the processor registered for the code's function. Every path past the duplicate check reports
 * its outcome through Processed. The result is true only for a Success status, and callbacks left
 * null are skipped.
 */
namespace Dorroza.Shell.Handlers.Scanning;

using Dorroza.Printing.Templates.Elements;

using Processing;

using System.Diagnostics.CodeAnalysis;

/// <inheritdoc/>
internal class ScanHandler
    (   IScanProcessorRegistry registry,
        IScanContextResolver contextResolver,
        ITimeProvider timeProvider,
        ILogger<ScanHandler> logger) : IScanHandler {
    private IScanProcessorRegistry
        _registry = registry;
    private IScanContextResolver _contextResolver = contextResolver;
    private ITimeProvider _timeProvider = timeProvider;
    private ILogger<ScanHandler> _logger = logger;

    /// <summary>
    /// Holds the last accepted input and when it arrived; these fields are shared by all calls and
    /// read and written without locking.
    /// </summary>
    private string? _lastScan;
    private DateTimeOffset _lastScanTime;

    private readonly TimeSpan _duplicateWindow =
        TimeSpan.FromMilliseconds(1000);

    public Func<Guid, Task>? OrderScanned { get; set; }

    public Func<ScanResult, ScanContext, Task>? Processed { get; set; }

    public Func<Task>? Processing { get; set; }

    public async Task<bool> ProcessAsync(string input) {
        _logger.LogDebug("Processing QR code data {Input}", input);

        if (IsDuplicate(input)) {
            _logger.LogDebug("Duplicate scan detected within {Window}ms, ignoring", _duplicateWindow.TotalMilliseconds);
            return false;
        }

        // Processing, OrderScanned and Processed are invoked without awaiting, so their tasks may
        // still be running when this method continues.
        Processing?.Invoke();

        ScanContext context = _contextResolver.Resolve(input);
        if (!context.Valid) {
            NotifyProcessed(new(ScanResultStatus.Error, context.Message), context);
            _logger.LogDebug("QR code validation failed | {Message}", context.Message);
            return false;
        }

        OrderScanned?.Invoke(context.Order!.Id);

        IScanProcessor? processor = _registry.GetProcessor(context.Data.Function);
        if (processor != null) {
            _logger.LogInformation("QR code function is {Function}", context.Data.Function);

            // Control returns here only for a valid context, which the processors rely on for the
            // fields they read without null checks.
            ScanResult processed = await processor.ProcessAsync(context);
            NotifyProcessed(processed, context);

            _logger.LogDebug("QR code procesing complete");
            return (processed.Status == ScanResultStatus.Success);
        }

        _logger.LogInformation("QR code function {Function} not supported", context.Data.Function);
        NotifyProcessed(new(ScanResultStatus.Error, Resources.InvalidCode), context);
        return false;
    }

    /// <summary>
    /// Public and records the input as a side effect, so calling it on its own changes what the
    /// next ProcessAsync treats as a duplicate.
    /// </summary>
    public bool IsDuplicate(string input) {
        var currentTime = _timeProvider.GetLocalNow();

        // The time is refreshed only on accepted scans: the same text at 0, 600 and 1200 ms is
        // ignored at 600 ms, but accepted at 1200 ms because 1200 ms have passed since the last
        // accepted scan.
        if (input == _lastScan && (currentTime - _lastScanTime) < _duplicateWindow) {
            return true;
        }

        _lastScan = input;
        _lastScanTime = currentTime;
        return false;
    }

    private void NotifyProcessed(ScanResult result, ScanContext context) {
        Processed?.Invoke(result, context);
    }
}
