/*
 * Shows the application's log files in a dialog. The log directory is listed newest-created first,
 * the newest file is loaded when parameters are set, and a chosen file is turned into display
 * lines with the newest entries on top. Each entry is a timestamped header line plus the lines
 * after it, which stay together and in order. Files over the size cap are not read.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Dorroza.Logging;
using System.Text.RegularExpressions;

namespace Dorroza.Shell.Dialogs;

public partial class ApplicationLogsDialog
{
	[Inject]
	private IJSRuntime JSRuntime { get; set; } = null!;

	[Inject]
	private IApplicationDirectories ApplicationDirectories { get; set; } = null!;

	[CascadingParameter]
	private IMudDialogInstance MudDialog { get; set; } = null!;

	private List<string> _data = [];
	private string _selectedFile = "";
	private IEnumerable<FileInfo> _files = new List<FileInfo>();
	private const int MaxFileSize = 100 * 1024 * 1024; // 100 MB
	private bool _fileTooBig;
	/// <summary>
	/// A header line begins with a date, a space, a time and fractional seconds; lines that do not
	/// match are continuation lines of the current entry.
	/// </summary>
	private static readonly Regex _timestampRegex = new(@"^\d{4}-\d{2}-\d{2}\s\d{2}:\d{2}:\d{2}\.\d+", RegexOptions.Compiled);

	protected override async Task OnParametersSetAsync()
	{
		var directory = ApplicationDirectories.GetLog();
		if (Directory.Exists(directory))
		{
			var directoryInfo = new DirectoryInfo(directory);
			_files = directoryInfo.GetFiles()
				.OrderByDescending(f => f.CreationTime)
				.ToList();
			// Preselects the newest file; a missing or empty directory leaves the list empty and
			// nothing loaded.
			if (_files.Any()) await FileChanged(_files.First().Name);
		}
	}

	private async Task FileChanged(string filename)
	{
		await LoadFileAsync(filename);
		_selectedFile = filename;
		StateHasChanged();
	}

	private async Task ScrollToTop()
	{
		await JSRuntime.InvokeVoidAsync("scrollTableToTop", "log-table");
	}

	private async Task ScrollToBottom()
	{
		await JSRuntime.InvokeVoidAsync("scrollTableToBottom", "log-table");
	}

	private async Task LoadFileAsync(string filename)
	{
		var fileLocation = Path.Combine(ApplicationDirectories.GetLog(), filename);
		var fileInfo = new FileInfo(fileLocation);
		// An oversized file sets the flag and clears the lines so nothing from the previously
		// shown file remains.
		if (fileInfo.Length > MaxFileSize)
		{
			_fileTooBig = true;
			_data = [];
			return;
		}

		var logEntries = new List<List<string>>();
		var currentEntry = new List<string>();
		// ReadWrite sharing lets the file be opened while the logger still has it open for
		// writing.
		using var fs = new FileStream(fileLocation, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		using var reader = new StreamReader(fs);

		while (!reader.EndOfStream)
		{
			var line = await reader.ReadLineAsync();
			if (line == null) break;

			// A header closes the entry built so far; lines before the first header form their own
			// entry.
			if (IsLogHeaderLine(line))
			{
				if (currentEntry.Count > 0) logEntries.Add(currentEntry);
				currentEntry = [];
			}

			currentEntry.Add(line);
		}

		if (currentEntry.Count > 0) logEntries.Add(currentEntry);

		// Reversing entries rather than lines puts the newest entries first while each keeps its
		// line order, e.g. entries A (2 lines) and B (1 line) become B, A1, A2.
		logEntries.Reverse();
		// Capacity guesses about 50 bytes per line, e.g. a 5,000-byte file reserves 100 slots; the
		// size cap keeps the length within int range.
		var lines = new List<string>((int)fileInfo.Length / 50);
		foreach (var entry in logEntries)
			lines.AddRange(entry);

		_data = lines;
		_fileTooBig = false;
	}

	private static bool IsLogHeaderLine(string line)
	{
		if (string.IsNullOrWhiteSpace(line)) return false;
		return _timestampRegex.IsMatch(line);
	}

	private void Cancel()
	{
		MudDialog.Cancel();
	}
}
