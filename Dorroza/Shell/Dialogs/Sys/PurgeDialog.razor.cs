/*
 * Lets the user pick database and log files to purge and returns the chosen paths when the dialog
 * is confirmed. Both lists arrive as parameters and are shown sorted, labelled only by file name.
 * Every checkbox writes into one shared selection set keyed by full path. A select-all checkbox
 * fills or empties that set, and its checked state is derived from the set's size rather than
 * stored. Cancel closes the dialog with no data; confirm closes it with a list copied from the
 * selection, and the confirm button stays disabled while nothing is selected.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Constants;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Dialogs.Sys;

/// <summary>
/// Uses ComponentBase directly, so every change meant to show on screen relies on event callbacks
/// created with this as receiver, which Blazor follows with a re-render.
/// </summary>
public class PurgeDialog : ComponentBase
{
    /// <summary>
    /// The list of available database files.
    /// </summary>
    [Parameter]
    public IReadOnlyList<string> DatabaseFiles { get; set; } = [];

    /// <summary>
    /// The list of available log files.
    /// </summary>
    [Parameter]
    public IReadOnlyList<string> LogFiles { get; set; } = [];

    /// <summary>
    /// The files the user has selected for purging.
    /// </summary>
    readonly HashSet<string> _selected = [];

    /// <summary>
    /// All available files combined.
    /// </summary>
    IEnumerable<string> AllFiles => DatabaseFiles.Concat(LogFiles);

    /// <summary>
    /// Whether all files are currently selected.
    /// </summary>
    bool _allSelected => AllFiles.Any() && _selected.Count == AllFiles.Count();

    /// <summary>
    /// The dialog instance, injected by MudBlazor.
    /// </summary>
    [CascadingParameter]
    IMudDialogInstance MudDialog { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudDialog>(0);
        __builder.AddComponentParameter(1, "Style", "width: 520px;");

        __builder.AddAttribute(2, "DialogContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<KonStack>(3);
            __builder2.AddComponentParameter(4, "Spacing", 3);
            __builder2.AddAttribute(5, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<MudText>(6);
                __builder3.AddComponentParameter(7, "Typo", Typo.body1);
                __builder3.AddAttribute(8, "ChildContent", (RenderFragment)((__builder4) => {
                    __builder4.AddContent(9, Resources.PurgeDescription);
                }));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(10, "\n\n            ");

                __builder3.OpenComponent<MudCheckBox<bool>>(11);
                // _allSelected compares the selection size with the combined file count and is
                // false when both lists are empty; if the same path appears twice across the
                // lists, the count exceeds what the set can hold, so this box stays unchecked even
                // after select all.
                __builder3.AddComponentParameter(12, "Value", _allSelected);
                __builder3.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<bool>(this, OnSelectAllChanged));
                __builder3.AddComponentParameter(14, "Label", Resources.SelectAll);
                __builder3.AddComponentParameter(15, "Color", Color.Primary);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(16, "\n\n            ");

                __builder3.OpenComponent<MudDivider>(17);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(18, "\n\n            ");

                __builder3.OpenComponent<MudText>(19);
                __builder3.AddComponentParameter(20, "Typo", Typo.subtitle2);
                __builder3.AddAttribute(21, "ChildContent", (RenderFragment)((__builder4) => {
                    __builder4.OpenElement(22, "b");
                    __builder4.AddContent(23, Resources.DatabaseFiles);
                    __builder4.CloseElement();
                }));
                __builder3.CloseComponent();

                if (!DatabaseFiles.Any())
                {
                    __builder3.OpenComponent<MudText>(24);
                    __builder3.AddComponentParameter(25, "Typo", Typo.body2);
                    __builder3.AddComponentParameter(26, "Color", Color.Secondary);
                    __builder3.AddAttribute(27, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.AddContent(28, Resources.NoDatabaseFilesFound);
                    }));
                    __builder3.CloseComponent();
                }
                else
                {
                    // Sorting uses the default string comparer on the full path, while labels show
                    // only Path.GetFileName, so two files with the same name in different folders
                    // look alike but keep separate entries in the selection.
                    foreach (var file in DatabaseFiles.OrderBy(f => f))
                    {
                        __builder3.OpenComponent<MudCheckBox<bool>>(29);
                        __builder3.AddComponentParameter(30, "Value", _selected.Contains(file));
                        // Each foreach iteration has its own file variable, so every closure
                        // toggles the file of its own checkbox; the checked state is re-read from
                        // _selected on each render.
                        __builder3.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool v) => OnFileToggled(file, v)));
                        __builder3.AddComponentParameter(32, "Label", Path.GetFileName(file));
                        __builder3.AddComponentParameter(33, "Color", Color.Primary);
                        __builder3.CloseComponent();
                    }
                }

                __builder3.OpenComponent<MudDivider>(34);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(35, "\n\n            ");

                __builder3.OpenComponent<MudText>(36);
                __builder3.AddComponentParameter(37, "Typo", Typo.subtitle2);
                __builder3.AddAttribute(38, "ChildContent", (RenderFragment)((__builder4) => {
                    __builder4.OpenElement(39, "b");
                    __builder4.AddContent(40, Resources.Logs);
                    __builder4.CloseElement();
                }));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(41, "\n\n            ");

                // The log list scrolls inside a box at most 300px high instead of growing the
                // dialog.
                __builder3.OpenElement(42, "div");
                __builder3.AddAttribute(43, "style", "max-height: 300px; overflow: auto;");
                if (!LogFiles.Any())
                {
                    __builder3.OpenComponent<MudText>(44);
                    __builder3.AddComponentParameter(45, "Typo", Typo.body2);
                    __builder3.AddComponentParameter(46, "Color", Color.Secondary);
                    __builder3.AddAttribute(47, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.AddContent(48, Resources.NoLogsFound);
                    }));
                    __builder3.CloseComponent();
                }
                else
                {
                    foreach (var file in LogFiles.OrderBy(f => f))
                    {
                        __builder3.OpenComponent<MudCheckBox<bool>>(49);
                        __builder3.AddComponentParameter(50, "Value", _selected.Contains(file));
                        __builder3.AddComponentParameter(51, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool v) => OnFileToggled(file, v)));
                        __builder3.AddComponentParameter(52, "Label", Path.GetFileName(file));
                        __builder3.AddComponentParameter(53, "Color", Color.Primary);
                        __builder3.CloseComponent();
                    }
                }
                __builder3.CloseElement();
            }));
            __builder2.CloseComponent();
        }));

        __builder.AddAttribute(54, "DialogActions", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<DialogActionButton>(55);
            __builder2.AddComponentParameter(56, "OnClick", EventCallback.Factory.Create(this, Cancel));
            __builder2.AddAttribute(57, "ChildContent", (RenderFragment)((__builder3) => {
                __builder3.AddContent(58, Resources.Cancel);
            }));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(59, "\n        ");

            __builder2.OpenComponent<DialogActionButton>(60);
            __builder2.AddComponentParameter(61, "Color", Color.Error);
            __builder2.AddComponentParameter(62, "OnClick", EventCallback.Factory.Create(this, Confirm));
            // Purging requires at least one selected file; the flag is recomputed on each render,
            // so it follows every toggle.
            __builder2.AddComponentParameter(63, "Disabled", !_selected.Any());
            __builder2.AddAttribute(64, "ChildContent", (RenderFragment)((__builder3) => {
                __builder3.AddContent(65, Resources.PurgeAndRestart);
            }));
            __builder2.CloseComponent();
        }));

        __builder.CloseComponent();
    }

    /// <summary>
    /// Always clears first, so unchecking select all empties the selection and checking it rebuilds
    /// it from AllFiles; the set drops duplicates, e.g. a path listed as both a database file and a
    /// log file is added once.
    /// </summary>
    void OnSelectAllChanged(bool selectAll)
    {
        _selected.Clear();

        if (selectAll)
        {
            foreach (var file in AllFiles)
            {
                _selected.Add(file);
            }
        }
    }

    /// <summary>
    /// Adding a path already present or removing an absent one leaves the set unchanged, so
    /// repeated events for the same checkbox have no further effect.
    /// </summary>
    void OnFileToggled(string file, bool selected)
    {
        if (selected)
        {
            _selected.Add(file);
        }
        else
        {
            _selected.Remove(file);
        }
    }

    /// <summary>
    /// Cancel closes without data, so a caller awaiting the result sees a cancelled dialog and no
    /// file list.
    /// </summary>
    void Cancel() => MudDialog.Cancel();

    /// <summary>
    /// Returns a new List&lt;string&gt; copied from the set, so later changes to _selected do not
    /// reach the caller; the list follows the set's enumeration order, not the sorted display
    /// order.
    /// </summary>
    void Confirm() => MudDialog.Close(DialogResult.Ok(_selected.ToList()));
}
