/*
 * Search bar for a table: a text field, a destination dropdown and a chip with the filtered and
 * total item counts. Search and Destination are two-way parameters. Each change assigns the
 * parameter locally and then raises SearchChanged or DestinationChanged without awaiting it.
 * Search text changes arrive in three ways: typing, reported 500 ms after the last keystroke; the
 * clear button; and, off Android, a keyboard dialog opened by clicking the field. Typing and the
 * dialog raise a change only when the text differs from Search. Destinations are loaded once in
 * OnInitialized, sorted by name, with an all-destinations entry placed first.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Dialogs.Keyboard;
using Dorroza.Settings;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Destination=Dorroza.Settings.Site.Destination;

namespace Dorroza.Shell.Components;

public class TableSearch : ComponentBase
{
    /// <summary>
    /// Inner SVG path markup passed as the text field's adornment icon.
    /// </summary>
    private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

    [Inject]
    private IKeyboardService KeyboardService { get; set; } = default!;

    [Inject]
    private ISettingsService SettingsService { get; set; } = default!;

    [Parameter]
    public string Search { get; set; } = "";

    [Parameter]
    public EventCallback<string> SearchChanged { get; set; }

    /// <summary>
    /// Filled once in OnInitialized, so destination changes in settings after that are not shown.
    /// </summary>
    private List<DestinationViewModel> _destinations = new();

    /// <summary>
    /// The all-destinations entry keeps the default Number of 0, so a value of 0 selects it.
    /// </summary>
    [Parameter]
    public int Destination { get; set; }

    [Parameter]
    public EventCallback<int> DestinationChanged { get; set; }

    /// <summary>
    /// Display only. Both counts are formatted with "n0", so 1234 of 56789 shows as "1,234/56,789"
    /// under an en-US culture.
    /// </summary>
    [Parameter]
    public int ItemCount { get; set; }

    [Parameter]
    public int FilteredItemCount { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "Style", "width: 100%;");
        builder.AddComponentParameter(3, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(4, "Justify", (Justify?)Justify.SpaceBetween);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(stackBuilder =>
        {
            stackBuilder.OpenComponent<MudTextField<string>>(6);
            // Value is bound one way with no ValueChanged, so typed text reaches the parent only
            // through the debounce callback or the clear button.
            stackBuilder.AddComponentParameter(7, "Value", Search);
            stackBuilder.AddComponentParameter(8, "OnDebounceIntervalElapsed", EventCallback.Factory.Create<string>(this, HandleIntervalElapsed));
            stackBuilder.AddComponentParameter(9, "Placeholder", Resources.Search);
            stackBuilder.AddComponentParameter(10, "Adornment", Adornment.Start);
            // Clicking the field opens the on-screen keyboard dialog, except on Android.
            stackBuilder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSearchFocusAsync));
            stackBuilder.AddComponentParameter(12, "Clearable", true);
            // Immediate with a 500 ms DebounceInterval makes OnDebounceIntervalElapsed fire half a
            // second after the last keystroke instead of waiting for the field to lose focus.
            stackBuilder.AddComponentParameter(13, "Immediate", true);
            stackBuilder.AddComponentParameter(14, "DebounceInterval", 500d);
            stackBuilder.AddComponentParameter(15, "Variant", Variant.Outlined);
            stackBuilder.AddComponentParameter(16, "Margin", Margin.Dense);
            stackBuilder.AddComponentParameter(17, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearButtonClick));
            stackBuilder.AddComponentParameter(18, "AdornmentIcon", SearchIcon);
            stackBuilder.AddComponentParameter(19, "IconSize", Size.Medium);
            stackBuilder.AddComponentParameter(20, "Class", "mt-0");
            stackBuilder.AddComponentParameter(21, "Style", "width: 100%;");
            stackBuilder.CloseComponent();
            stackBuilder.AddMarkupContent(22, "\n    \n    ");
            stackBuilder.OpenComponent<KonStack>(23);
            stackBuilder.AddComponentParameter(24, "Row", true);
            stackBuilder.AddComponentParameter(25, "AlignItems", (AlignItems?)AlignItems.Center);
            stackBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(innerBuilder =>
            {
                innerBuilder.OpenComponent<MudSelect<int>>(27);
                innerBuilder.AddComponentParameter(28, "Value", Destination);
                innerBuilder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<int>(this, DestinationSelectChanged));
                innerBuilder.AddComponentParameter(30, "Class", "mx-4");
                innerBuilder.AddComponentParameter(31, "Style", "width: 200px;");
                innerBuilder.AddComponentParameter(32, "Variant", Variant.Outlined);
                innerBuilder.AddComponentParameter(33, "Margin", Margin.Dense);
                innerBuilder.AddComponentParameter(34, "AnchorOrigin", Origin.BottomLeft);
                innerBuilder.AddComponentParameter(35, "TransformOrigin", Origin.TopLeft);
                innerBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(selectBuilder =>
                {
                    // One item per destination, with Number as the selected value and Name as the
                    // label.
                    foreach (var destination in _destinations)
                    {
                        selectBuilder.OpenComponent<MudSelectItem<int>>(37);
                        selectBuilder.AddComponentParameter(38, "Value", destination.Number);
                        selectBuilder.AddComponentParameter(39, "ChildContent", (RenderFragment)(itemBuilder =>
                        {
                            itemBuilder.AddContent(40, destination.Name);
                        }));
                        selectBuilder.CloseComponent();
                    }
                }));
                innerBuilder.CloseComponent();
                innerBuilder.AddMarkupContent(41, "\n\n        ");
                innerBuilder.OpenComponent<MudChip<string>>(42);
                innerBuilder.AddComponentParameter(43, "Style", "min-width: 100px;");
                innerBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(chipBuilder =>
                {
                    chipBuilder.AddContent(45, FilteredItemCount.ToString("n0"));
                    chipBuilder.AddContent(46, "/");
                    chipBuilder.AddContent(47, ItemCount.ToString("n0"));
                }));
                innerBuilder.CloseComponent();
            }));
            stackBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // Sorting happens before the insert, so the all-destinations entry stays first whatever
        // its name sorts to.
        _destinations = SettingsService.GetDestinations()
            .OrderBy(i => i.Name)
            .Select(i => new DestinationViewModel
            {
                Number = i.Number,
                Name = i.Name
            }).ToList();

        _destinations.Insert(0, new DestinationViewModel
        {
            Name = Resources.AllDestinations
        });
    }

    private void DestinationSelectChanged(int value)
    {
        // Assigning the parameter keeps this component's selected value current even if the parent
        // does not bind DestinationChanged.
        Destination = value;

        DestinationChanged.InvokeAsync(Destination);
    }

    private void ClearButtonClick(MouseEventArgs e)
    {
        // Raises SearchChanged with "" even when Search is already empty.
        SearchTextChanged("");
    }

    private void HandleIntervalElapsed(string debouncedText)
    {
        // The comparison keeps a debounce that ends on unchanged text from raising SearchChanged
        // again.
        if (debouncedText != Search)
        {
            SearchTextChanged(debouncedText);
        }
    }

    private void SearchTextChanged(string value)
    {
        Search = value;
        SearchChanged.InvokeAsync(Search);
    }

    private async Task OnSearchFocusAsync(MouseEventArgs e)
    {
        // On Android the click opens nothing, and the field is edited directly.
        if (!OperatingSystem.IsAndroid())
        {
            var result = await KeyboardService.OpenKeyboardAsync(
                title: "",
                value: Search,
                buttonLabel: Resources.Search
            );

            // The dialog result is forwarded only when it differs from the current search text.
            if (result != Search)
            {
                SearchTextChanged(result);
            }
        }
    }

    /// <summary>
    /// The Number and Name of one destination as the dropdown needs them.
    /// </summary>
    private class DestinationViewModel
    {
        public int Number { get; set; }
        public string Name { get; set; } = "";
    }
}
