/*
 * Shows forced-upgrade, download-progress and confirmation UI, driven by an upgrade service and an
 * upgrade runner. CheckUpgradeAsync runs at start and again on each UpgradeStarting or
 * UpgradeRequired event. It clears earlier UI, then opens either a blocking required dialog or a
 * keyed progress snackbar, depending on IsUpgradeRequired. When the runner asks for confirmation,
 * ConfirmUpgradeAsync drops both of those and opens a confirmation dialog. Event handlers go
 * through InvokeAsync so UI work runs on the renderer's context, and the dialog reference and
 * _waitingForConfirmation make later checks return early.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Dorroza.Shell.Constants;
using Dorroza.Upgrade;
using Dorroza.Shell.Dialogs;
using Dorroza.Shell.Components.Display;

namespace Dorroza.Shell.Monitors;

public partial class UpgradeMonitor : ComponentBase, IDisposable
{
    [Inject]
    private IUpgradeRunner UpgradeRunner { get; set; } = null!;
    [Inject]
    private IDialogService DialogService { get; set; } = null!;
    [Inject]
    private IUpgradeService UpgradeService { get; set; } = null!;
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    private IDialogReference? _upgradeConfirmationDialog;
    private IDialogReference? _upgradeRequiredDialog;
    /// <summary>
    /// Key shared by ShowSnackbar and both removal calls, so only this monitor's progress snackbar
    /// is removed.
    /// </summary>
    private readonly string _snackbarKey = "UpgradeMonitor";
    private bool _waitingForConfirmation = false;

    protected override async Task OnInitializedAsync()
    {
        // Current state is checked before subscribing, so an upgrade already under way when the
        // component starts is still shown.
        await CheckUpgradeAsync();

        UpgradeService.UpgradeStarting += CheckUpgrade;
        UpgradeService.UpgradeRequired += CheckUpgrade;

        if (UpgradeRunner is not null)
        {
            // The runner may already be waiting for confirmation before the handler is attached,
            // so that case is handled here at once.
            if (UpgradeRunner.UserConfirmationRequired)
            {
                await ConfirmUpgradeAsync();
            }

            UpgradeRunner.OnUserConfirmationRequired += UpgradeRunner_OnUserConfirmationRequired;
        }
    }

    public void Dispose()
    {
        UpgradeService.UpgradeStarting -= CheckUpgrade;
        UpgradeService.UpgradeRequired -= CheckUpgrade;

        if (UpgradeRunner is not null)
        {
            UpgradeRunner.OnUserConfirmationRequired -= UpgradeRunner_OnUserConfirmationRequired;
        }
    }

    private void CheckUpgrade()
    {
        InvokeAsync(async () =>
        {
            await CheckUpgradeAsync();
        });
    }

    private async Task CheckUpgradeAsync()
    {
        // Status events are ignored while a required dialog is open or a confirmation is pending.
        if (_upgradeRequiredDialog is not null || _waitingForConfirmation) return;

        Reset();

        if (UpgradeService.ActiveUpgrade is not null)
        {
            if (UpgradeService.IsUpgradeRequired)
            {
                await ShowRequiredDialogAsync();
            }
            else
            {
                ShowSnackbar();
            }
        }
    }

    private void Reset()
    {
        if (_upgradeConfirmationDialog is not null)
        {
            // Closing is queued on the renderer rather than awaited, so the snackbar removal below
            // can run before it.
            InvokeAsync(() =>
            {
                DialogService.Close(_upgradeConfirmationDialog);
                _upgradeConfirmationDialog = null;
            });
        }

        Snackbar.RemoveByKey(_snackbarKey);
    }

    private async Task ShowRequiredDialogAsync()
    {
        if (UpgradeService.ActiveUpgrade is null)
            return;

        // A fully downloaded upgrade gets no required dialog. The reference then stays null, so a
        // later check may try again.
        if (UpgradeService.ActiveUpgrade.DownloadPercent == 100)
            return;

        var parameters = new DialogParameters
        {
            { nameof(UpgradeRequiredDialog.Version), UpgradeService.ActiveUpgrade.Version.ToString() }
        };

        _upgradeRequiredDialog = await DialogService.ShowAsync<UpgradeRequiredDialog>(null, parameters, DialogConstants.OptionsBlurred);
    }

    private void ShowSnackbar()
    {
        Snackbar.Add<UpgradeDownloadProgress>(
            new Dictionary<string, object>(),
            Severity.Normal,
            config =>
            {
                config.RequireInteraction = true;
                // 600000 ms is ten minutes, and the snackbar also needs interaction to dismiss.
                config.VisibleStateDuration = 600000;
                config.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 9h-4V3H9v6H5l7 7 7-7zM5 18v2h14v-2H5z\"/>";
                config.ShowCloseIcon = true;
                config.DuplicatesBehavior = SnackbarDuplicatesBehavior.Allow;
            },
            key: _snackbarKey
        );
    }

    private void UpgradeRunner_OnUserConfirmationRequired()
    {
        InvokeAsync(async () =>
        {
            await ConfirmUpgradeAsync();
        });
    }

    private async Task ConfirmUpgradeAsync()
    {
        // Set first, so any CheckUpgradeAsync running meanwhile returns at its guard instead of
        // reopening the snackbar or the required dialog.
        _waitingForConfirmation = true;

        Snackbar.RemoveByKey(_snackbarKey);

        if (_upgradeRequiredDialog is not null)
        {
            await InvokeAsync(() =>
            {
                DialogService.Close(_upgradeRequiredDialog);
                _upgradeRequiredDialog = null;
            });
        }

        if (UpgradeService.ActiveUpgrade is not null)
        {
            var parameters = new DialogParameters
            {
                { nameof(UpgradeConfirmationDialog.Version), UpgradeService.ActiveUpgrade.Version.ToString() }
            };

            _upgradeConfirmationDialog = await DialogService.ShowAsync<UpgradeConfirmationDialog>(null, parameters, DialogConstants.OptionsBlurred);
        }
    }
}
