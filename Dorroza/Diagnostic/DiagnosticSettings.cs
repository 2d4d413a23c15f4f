/*
 * Holds whether DiagnosticService checks for a previous-session crash at startup.
 */
namespace Dorroza.Diagnostic;

internal class DiagnosticSettings
{
    public DiagnosticSettings(
        bool crashDetection)
    {
        CrashDetection = crashDetection;
    }

    internal bool CrashDetection { get; }
}
