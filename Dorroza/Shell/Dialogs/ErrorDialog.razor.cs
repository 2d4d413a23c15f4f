/*
 * Code-behind for an error dialog whose actions exit the application, open a device activation
 * dialog, open the admin tools or restart the application. Each action delegates to an injected
 * handler or service. The activation action keeps the open dialog's reference so repeated clicks
 * cannot stack dialogs.
 */
using Dorroza.Application;
using Dorroza.Application.Restart;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Constants;
using Dorroza.Shell.Handlers;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using JetBrains.Annotations;

namespace Dorroza.Shell.Dialogs;

public sealed partial class ErrorDialog
{
	[Inject] private IOpenAdminDialogHandler OpenAdminDialogHandler {get; set;} = null!;
	[Inject] private ILogger<ErrorDialog> Logger { get; set; } = null!;
	[Inject] private IDialogService DialogService { get; set; } = null!;
	[Inject] private IDeviceHostRuntimeProperties DeviceHostRuntimeProperties { get; set; } = null!;
	[Inject] private IApplicationRestarter ApplicationRestarter { get; set; } = null!;
	[Inject] private IExitApplicationHandler ExitApplicationHandler { get; set; } = null!;

	[Parameter] public string Content { get; [UsedImplicitly] set; } = string.Empty;

	[CascadingParameter] private IMudDialogInstance MudDialog { get; [UsedImplicitly] set; } = null!;

	[Parameter] public bool DisplayActivate { get; [UsedImplicitly] set; }

	[Parameter] public bool DisplayRestartButton { get; [UsedImplicitly] set; }

	private void Exit()
	{
		// The string identifies the error dialog as the source of the exit request.
		ExitApplicationHandler.Execute("error dialog");
	}

	/// <summary>
	/// Non-null only while an activation dialog opened from here is showing.
	/// </summary>
	private IDialogReference? _activationCodeDialog;

	private async Task ActivateDevice()
	{
		// A second click while the dialog is still open does nothing, so only one activation
		// dialog exists at a time.
		if (_activationCodeDialog != null)
		{
			return;
		}

		_activationCodeDialog = await DialogService.ShowAsync<ActivationCodeDialog>(Resources.DeviceActivation, DialogConstants.OptionsWithTitle);

		// Waits until the activation dialog closes, whatever its result.
		await _activationCodeDialog.Result;

		// Clearing the reference lets a later click open the dialog again.
		_activationCodeDialog = null;
	}

	private async Task OpenToolsAsync()
	{
		await OpenAdminDialogHandler.ExecuteAsync();
	}

	private async Task RestartAsync()
	{
		// Logged before the restart call.
		Logger.LogInformation("User initiated application restart via the error dialog.");

		await ApplicationRestarter.RestartAsync();
	}
}
