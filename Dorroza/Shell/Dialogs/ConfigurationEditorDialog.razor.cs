/*
 * Edits the application's settings files from the root directory as raw text in a dialog. Their
 * contents are loaded into _data at initialization, indexed in step with _files. On submit, every
 * text must parse as JSON before any file is written, and success closes the dialog with true.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Text.Json;

namespace Dorroza.Shell.Dialogs;

public partial class ConfigurationEditorDialog
{
	[Inject]
	private IApplicationDirectories ApplicationDirectories { get; set; } = null!;

	[Inject]
	private IMessageDialogService MessageDialogService { get; set; } = null!;

	[CascadingParameter]
	private IMudDialogInstance MudDialog { get; set; } = null!;

	private List<string> _files = ["appsettings.json"];
	/// <summary>
	/// _data[i] holds the text of _files[i], so both lists need the same length.
	/// </summary>
	private List<string> _data = [""];
	private string _selectedFile = "appsettings.json";
	private int _selectedIndex = 0;

	private void Cancel()
	{
		MudDialog.Cancel();
	}

	protected override async Task OnInitializedAsync()
	{
		await LoadFileAsync();
		await InvokeAsync(StateHasChanged);
	}

	private void FileChanged(string filename)
	{
		_selectedFile = filename;
		_selectedIndex = _files.IndexOf(filename);
	}

	private async Task LoadFileAsync()
	{
		try
		{
			foreach (var settingsFile in _files)
			{
				// An IOException stops the loop and shows its message; files already read keep
				// their text.
				_data[_files.IndexOf(settingsFile)] = File.ReadAllText(Path.Combine(ApplicationDirectories.GetRoot(), settingsFile));
			}
		}
		catch (IOException ex)
		{
			await MessageDialogService.PromptErrorAsync(ex.Message);
		}
	}

	private async Task SubmitAsync()
	{
		foreach (var settingsFile in _files)
		{
			var data = _data[_files.IndexOf(settingsFile)];
			try
			{
				// Parsing only validates; the first invalid file is reported by name, and nothing
				// is written.
				JsonDocument.Parse(data).Dispose();
			}
			catch (JsonException ex)
			{
				await MessageDialogService.PromptErrorAsync(settingsFile + ": " + ex.Message);
				return;
			}
		}
		try
		{
			foreach (var settingsFile in _files)
			{
				File.WriteAllText(Path.Combine(ApplicationDirectories.GetRoot(), settingsFile), _data[_files.IndexOf(settingsFile)]);
			}
		}
		catch (IOException ex)
		{
			await MessageDialogService.PromptErrorAsync(ex.Message);
			return;
		}
		// Reached only after every file was written.
		MudDialog.Close(DialogResult.Ok(true));
	}
}
