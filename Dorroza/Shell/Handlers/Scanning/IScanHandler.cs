namespace Dorroza.Shell.Handlers.Scanning;

/// <summary>
/// Processes scanned codes.
/// </summary>
internal interface IScanHandler
{
    Func<Guid, Task>? OrderScanned { get; set; }
    Func<ScanResult, ScanContext, Task>? Processed { get; set; }
    Func<Task>? Processing { get; set; }
    Task<bool> ProcessAsync(string input);
    bool IsDuplicate(string input);
}
