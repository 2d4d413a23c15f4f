namespace Dorroza.Shell.Handlers.Scanning;

/// <summary>
/// Finds what a scanned code refers to.
/// </summary>
internal interface IScanContextResolver
{
    ScanContext Resolve(string input);
}
