/*
 * Shows the log files from the application's log directory: it lists them newest first, loads the
 * selected one into a virtualized table and offers buttons that scroll the table through
 * JavaScript. OnParametersSetAsync builds the file list and loads the first file through
 * FileChanged, the same path the dropdown uses. LoadFileAsync fills the shared _data and
 * _fileTooBig fields, which BuildRenderTree reads to choose between the table and an error alert.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System.Text.RegularExpressions;

namespace Dorroza.Shell.Dialogs.Sys;

public class LogsContainer : ComponentBase
{
    /// <summary>
    /// 100 * 1024 * 1024 = 104,857,600 bytes; LoadFileAsync rejects only files strictly longer than
    /// this, so a file of exactly that size still loads.
    /// </summary>
    private const int MaxFileSize = 100 * 1024 * 1024;
    private List<string> _data = [];
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;
    private string _selectedFile = "";
    private IEnumerable<FileInfo> _files = [];
    private bool _fileTooBig;
    /// <summary>
    /// Matches only at the start of a line: four digits, dash, two digits, dash, two digits,
    /// whitespace, then hours:minutes:seconds and a dot with at least one fractional digit.
    /// </summary>
    private static readonly Regex _timestampRegex = new(@"^\d{4}-\d{2}-\d{2}\s\d{2}:\d{2}:\d{2}\.\d+", RegexOptions.Compiled);

    [Inject] IApplicationDirectories ApplicationDirectories { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        builder.AddComponentParameter(2, "Outlined", true);
        builder.AddComponentParameter(3, "Class", "pa-4 mb-4");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<KonStack>(5);
            paper.AddComponentParameter(6, "Row", true);
            paper.AddComponentParameter(7, "Justify", (Justify?)Justify.SpaceBetween);
            paper.AddComponentParameter(8, "AlignItems", (AlignItems?)AlignItems.Center);
            paper.AddAttribute(9, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenElement(10, "h2");
                header.AddContent(11, Resources.Logs);
                header.CloseElement();
            }));
            paper.CloseComponent();

            paper.OpenComponent<MudSelect<string>>(13);
            paper.AddComponentParameter(14, "Value", _selectedFile);
            paper.AddComponentParameter(15, "Class", "my-2");
            // Choosing a file routes through FileChanged, which loads the file before moving the
            // selection.
            paper.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, FileChanged));
            paper.AddAttribute(17, "ChildContent", (RenderFragment)(select =>
            {
                foreach (var file in _files)
                {
                    select.OpenComponent<MudSelectItem<string>>(18);
                    select.AddComponentParameter(19, "Value", file.Name);
                    select.AddAttribute(20, "ChildContent", (RenderFragment)(item =>
                    {
                        item.AddContent(21, file.Name);
                    }));
                    select.CloseComponent();
                }
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();

        // The early return drops the table and scroll buttons, so only the header card and the
        // alert render for an oversized file.
        if (_fileTooBig)
        {
            builder.OpenComponent<MudAlert>(22);
            builder.AddComponentParameter(23, "Severity", Severity.Error);
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(alert =>
            {
                alert.AddContent(25, Resources.LogFileTooBig);
            }));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudTable<string>>(26);
        builder.AddComponentParameter(27, "Items", _data);
        builder.AddComponentParameter(28, "Height", "410px");
        builder.AddComponentParameter(29, "FixedHeader", true);
        builder.AddComponentParameter(30, "Virtualize", true);
        builder.AddComponentParameter(31, "Dense", true);
        builder.AddComponentParameter(32, "OverscanCount", 50);
        // This id must match the one passed to the JavaScript scroll functions in ScrollToTop and
        // ScrollToBottom.
        builder.AddAttribute(33, "id", "log-table");
        builder.AddComponentParameter(34, "RowTemplate", (RenderFragment<string>)(context => row =>
        {
            row.OpenComponent<MudTd>(35);
            row.AddComponentParameter(36, "Style", "padding: 8px 4px;");
            row.AddAttribute(37, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudText>(38);
                cell.AddComponentParameter(39, "Typo", Typo.subtitle2);
                cell.AddAttribute(40, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(41, context);
                }));
                cell.CloseComponent();
            }));
            row.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<KonStack>(42);
        builder.AddComponentParameter(43, "Row", true);
        builder.AddComponentParameter(44, "Style", "width: 100%;");
        builder.AddComponentParameter(45, "Justify", (Justify?)Justify.FlexEnd);
        builder.AddComponentParameter(46, "Class", "mt-2");
        builder.AddAttribute(47, "ChildContent", (RenderFragment)(outer =>
        {
            outer.OpenComponent<KonStack>(48);
            outer.AddComponentParameter(49, "Row", true);
            outer.AddComponentParameter(50, "Justify", (Justify?)Justify.FlexEnd);
            outer.AddComponentParameter(51, "Style", "gap: 8px;");
            outer.AddAttribute(52, "ChildContent", (RenderFragment)(buttons =>
            {
                buttons.OpenComponent<MudIconButton>(53);
                buttons.AddComponentParameter(54, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M8 11h3v10h2V11h3l-4-4-4 4zM4 3v2h16V3H4z\"/>");
                buttons.AddComponentParameter(55, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ScrollToTop));
                buttons.CloseComponent();

                buttons.OpenComponent<MudIconButton>(57);
                buttons.AddComponentParameter(58, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M16 13h-3V3h-2v10H8l4 4 4-4zM4 19v2h16v-2H4z\"/>");
                buttons.AddComponentParameter(59, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ScrollToBottom));
                buttons.CloseComponent();
            }));
            outer.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnParametersSetAsync()
    {
        // Runs on every parameter update, so the list is rebuilt and the selection jumps back to
        // the newest file each time; if the directory is missing, _files keeps its previous value.
        var directory = ApplicationDirectories.GetLog();
        if (Directory.Exists(directory))
        {
            var dirInfo = new DirectoryInfo(directory);
            // Sorted by creation time descending, so First() below is the most recently created
            // file.
            _files = [.. dirInfo
                .GetFiles()
                .OrderByDescending(f => f.CreationTime)];
            if (_files.Any())
                await FileChanged(_files.First().Name);
        }
    }

    private async Task FileChanged(string filename)
    {
        await LoadFileAsync(filename);
        // The selection is set only after loading finishes, so an exception while loading leaves
        // the dropdown on the previous file.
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
        var path = Path.Combine(ApplicationDirectories.GetLog(), filename);
        var fileInfo = new FileInfo(path);

        // An oversized file clears _data so the previous file's lines are not shown alongside the
        // alert.
        if (fileInfo.Length > MaxFileSize)
        {
            _fileTooBig = true;
            _data = [];
            return;
        }

        var logEntries = new List<List<string>>();
        var currentEntry = new List<string>();

        // FileShare.ReadWrite lets the file open while another writer still has it open for
        // writing.
        using var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using var reader = new StreamReader(fs);

        while (!reader.EndOfStream)
        {
            var line = await reader.ReadLineAsync();
            // Guards against a null read at end of stream even after the EndOfStream check.
            if (line == null) break;

            // A timestamped line starts a new entry; lines without a timestamp, such as stack
            // traces, join the entry above them, and lines before the first header form an entry
            // of their own.
            if (IsLogHeaderLine(line))
            {
                if (currentEntry.Count > 0)
                    logEntries.Add(currentEntry);
                currentEntry = [];
            }

            currentEntry.Add(line);
        }

        if (currentEntry.Count > 0)
            logEntries.Add(currentEntry);

        // Entries are reversed, not lines, so the newest entry comes first while each entry keeps
        // its internal order: lines H1, a, H2, b become entries [H1, a], [H2, b] and are flattened
        // as H2, b, H1, a.
        logEntries.Reverse();

        // Initial capacity assumes about 50 bytes per line, for example a 5,000-byte file reserves
        // 100 slots; an empty file gives 0, which is valid.
        var allLines = new List<string>((int)(fileInfo.Length / 50));
        foreach (var entry in logEntries)
        {
            allLines.AddRange(entry);
        }

        _data = allLines;
        // Cleared here so that a small file loaded after an oversized one shows the table again.
        _fileTooBig = false;
    }

    private static bool IsLogHeaderLine(string line)
    {
        // Blank or whitespace-only lines never start an entry and stay attached to the current
        // one.
        if (string.IsNullOrWhiteSpace(line))
            return false;

        return _timestampRegex.IsMatch(line);
    }
}
