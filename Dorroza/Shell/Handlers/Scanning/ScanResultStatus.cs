namespace Dorroza.Shell.Handlers.Scanning;

/// <summary>
/// How a scan ended.
/// </summary>
internal enum ScanResultStatus
{
    Success,
    Warning,
    Error
}
