/*
 * Collects errors from ApplicationErrorService and IErrorMonitorService into a queue and shows
 * them one at a time in an ErrorDialog. Before showing an error it closes every other dialog
 * opened through the dialog service, which it tracks as they are added. Clearing the application
 * error closes the current dialog, drops that error from the queue and shows the next one.
 * OnErrorMonitorReadyAsync runs only after all subscriptions are in place.
 */
using Dorroza.Application.Status;
using Dorroza.Components.Device;
using Dorroza.Shell.Dialogs;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Constants = Dorroza.Shell.Constants;

namespace Dorroza.Shell.Monitors;

public class ErrorMonitor : ComponentBase, IDisposable
{
    [Inject] IErrorMonitorService ErrorMonitorService { get; set; }
    [Inject] IDialogService DialogService { get; set; }
    [Inject] IApplicationErrorService ApplicationErrorService { get; set; }

    [Parameter] public Func<Task> OnErrorMonitorReadyAsync { get; set; }

    /// <summary>
    /// A first-in first-out queue whose first entry is always the error currently on screen.
    /// </summary>
    readonly List<Error> _errors = [];
    /// <summary>
    /// Dialogs opened by other code; each one removes itself when its result completes.
    /// </summary>
    readonly List<IDialogReference> _externalDialogReferences = [];
    IDialogReference _dialogReference;

    protected override async Task OnInitializedAsync()
    {
        ApplicationErrorService.ErrorChanged += OnErrorChanged;
        DialogService.DialogInstanceAddedAsync += OnDialogInstanceAddedAsync;
        ErrorMonitorService.OnErrorAdded += OnErrorAdded;
        if (OnErrorMonitorReadyAsync is not null)
        {
            await OnErrorMonitorReadyAsync();
        }
    }

    public void Dispose()
    {
        ApplicationErrorService.ErrorChanged -= OnErrorChanged;
        DialogService.DialogInstanceAddedAsync -= OnDialogInstanceAddedAsync;
        ErrorMonitorService.OnErrorAdded -= OnErrorAdded;
    }

    Task OnDialogInstanceAddedAsync(IDialogReference dialogReference)
    {
        // Only dialogs other than the error dialog this monitor is tracking are recorded for later
        // closing.
        if (dialogReference != _dialogReference)
        {
            _externalDialogReferences.Add(dialogReference);
            dialogReference.Result.ContinueWith(_ => _externalDialogReferences.Remove(dialogReference));
        }

        return Task.CompletedTask;
    }

    void CloseAllExistingDialogs()
    {
        // Iterates over a copy because the result continuations can remove entries from the list
        // while the loop runs.
        foreach (IDialogReference dialogReference in _externalDialogReferences.ToList())
        {
            dialogReference.Close();
        }

        _externalDialogReferences.Clear();
    }

    void OnErrorChanged(string error, ErrorType? errorType)
    {
        // A null message or a null type means the error was cleared, which closes the dialog on
        // the renderer's context.
        if (error is null || errorType is null)
        {
            InvokeAsync(CloseDialog);
            return;
        }

        AddError(error, errorType.Value);
    }

    void OnErrorAdded(string error, ErrorType errorType) =>
        AddError(error, errorType);

    public void AddError(string message, ErrorType errorType)
    {
        _errors.Add(new Error(message, errorType));
        InvokeAsync(async () => await ShowDialog());
    }

    async Task ShowDialog()
    {
        // Only one error dialog is shown at a time; further errors wait in the queue until
        // CloseDialog moves on.
        if (_dialogReference is not null || _errors.Count is 0)
        {
            return;
        }

        CloseAllExistingDialogs();

        Error error = _errors.First();
        DialogParameters parameters = new()
        {
            { "Content", error.Message },
            { "DisplayActivate", error.ErrorType == ErrorType.Welcome },
            { "DisplayRestartButton", error.ErrorType != ErrorType.Welcome }
        };
        string title = Resources.Error;
        // A Welcome entry gets its own title and shows the activate option instead of the restart
        // button.
        if (error.ErrorType == ErrorType.Welcome)
        {
            title = Resources.WelcomeToDorroza;
        }
        _dialogReference =
            await DialogService.ShowAsync<ErrorDialog>(title, parameters, Constants.DialogConstants.OptionsWithTitleBlurred);
    }

    public void CloseDialog()
    {
        if (_dialogReference is null)
        {
            return;
        }

        _dialogReference.Close();
        _dialogReference = null;
        // Removes the error that was shown; for example, with queued errors A and B, closing A
        // removes A and then shows B.
        Error error = _errors.First();
        _errors.Remove(error);
        if (_errors.Count is not 0)
        {
            InvokeAsync(ShowDialog);
        }
    }

    class Error(string message, ErrorType? errorType)
    {
        public string Message { get; private set; } = message;
        public ErrorType? ErrorType { get; private set; } = errorType;
    }
}
