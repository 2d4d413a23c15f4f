/*
 * Queues a diagnostic upload while a wait indicator is shown, and reports the outcome in
 * snackbars. SubmitDiagnosticsAsync subscribes to the diagnostic service's completion event before
 * enqueueing, so the success message arrives later from that handler, which then unsubscribes
 * itself. A failure to enqueue is shown and logged at once.
 */
using Dorroza.Components.Device;
using Dorroza.Diagnostic;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Dorroza.Shell.Handlers;

internal class DiagnosticSubmissionHandler
    :   IDiagnosticSubmissionHandler
{
    #region Fields

    private readonly IDiagnosticService _diagnosticService;
    private readonly ISnackbar _snackbarService;
    private readonly IWaitService _waitService;
    private readonly ILogger<IDiagnosticSubmissionHandler> _logger;

    #endregion Fields

    #region Constructors

    public DiagnosticSubmissionHandler(
            IDiagnosticService diagnosticService,
            ISnackbar snackbarService,
            IWaitService waitService,
            ILogger<IDiagnosticSubmissionHandler> logger)
    {
        _diagnosticService = diagnosticService;
        _snackbarService = snackbarService;
        _waitService = waitService;
        _logger = logger;
    }

    #endregion Constructors

    #region Methods

    public async Task SubmitDiagnosticsAsync()
    {
        // The wait indicator is disposed when the method returns, so it covers the one-second
        // delay and the enqueue but not the upload, which ends later through the event.
        using var wait = await _waitService.StartWaitAsync(Resources.SubmittingDiagnostics);

        try
        {
            await Task.Delay(1000);
            _diagnosticService.DiagnosticUploadComplete += DiagnosticService_DiagnosticUploadComplete;
            _diagnosticService.EnqueueDiagnosticUpload(DateTimeOffset.UtcNow);
        }
        catch (InvalidOperationException e)
        {
            // An InvalidOperationException from enqueueing is shown as an already-submitted upload
            // and logged only as a warning. Any other exception gets the general failure message
            // and is logged and reported as an error.
            _snackbarService.Add(Resources.DiagnosticAlreadySubmitted, Severity.Error, config =>
            {
                config.RequireInteraction = false;
                config.ShowCloseIcon = true;
            });

            _logger.LogWarning(e, "Failed to upload diagnostics.");
        }

        catch (Exception e)
        {
            _snackbarService.Add(Resources.DiagnosticSubmissionFailed, Severity.Error, config =>
            {
                config.RequireInteraction = false;
                config.ShowCloseIcon = true;
            });

            _logger.LogAndReportError(e, "Failed to upload diagnostics.");
        }
    }

    private void DiagnosticService_DiagnosticUploadComplete()
    {
        _snackbarService.Add(Resources.LogsUploadedSuccessfully, Severity.Success, config =>
        {
            config.RequireInteraction = false;
            config.ShowCloseIcon = true;
        });

        // Removing the handler after its first call means each subscription produces a single
        // success message.
        _diagnosticService.DiagnosticUploadComplete -= DiagnosticService_DiagnosticUploadComplete;
    }

    #endregion Methods
}
