namespace Dorroza.Shell.Handlers;

/// <summary>
/// Uploads the device's diagnostics.
/// </summary>
internal interface IDiagnosticSubmissionHandler
{
    Task SubmitDiagnosticsAsync();
}
