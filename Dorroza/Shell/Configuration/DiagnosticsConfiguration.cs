/*
 * Two diagnostics flags: BackgroundErrors is false by default and CrashDetection is true.
 */
namespace Dorroza.Shell.Configuration;

internal class DiagnosticsConfiguration
{
    public bool BackgroundErrors { get; set; } = false;

    public bool CrashDetection { get; set; } = true;
}
