/*
 * Shows a station's configured key-ingredient counters as StationSummaryCard cells laid out in
 * balanced rows of at most six. InitializeViewModel builds the rows from the site settings for the
 * current station's summary. PopulateCounts then fills each entry's counts from a key-ingredients
 * provider created for the Station parameter. Provider change events refresh the counts through a
 * debouncer, while a station-summary settings change rebuilds the rows from scratch. When no rows
 * can be built, the component renders nothing and ignores count changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Dorroza.Components.Device;
using Dorroza.Settings.Site;
using Dorroza.Shell.Components;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Make.Monitors;
using Dorroza.Shell.Stations.Make.Providers;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.Threading;

namespace Dorroza.Shell.Stations.Make.StationSummary;

public class StationSummaryContainer : BaseComponent
{
    [Parameter]
    public int Station { get; set; }

    [Inject]
    IDebouncerFactory DebouncerFactory { get; set; }

    [Inject]
    IKeyIngredientsProviderFactory KeyIngredientsProviderFactory { get; set;}

    [Inject]
    ICurrentMakeStation CurrentMakeStation { get; set; }
    /// <summary>
    /// Caps the number of cells per row. InitializeViewModel spreads entries evenly across rows
    /// rather than filling each row up to this limit.
    /// </summary>
    const int MaxPerRow = 6;

    /// <summary>
    /// Null or empty means there is nothing to show, which IsVisible checks.
    /// </summary>
    private List<ViewModelRow> _viewModelRows;

    private IKeyIngredientsProvider _keyIngredientsProvider;
    private IDebouncer _debouncer;

    class ViewModelRow
    {
        public List<ViewModelEntry> Entries { get; set; } = [];
    }

    /// <summary>
    /// Clear resets both counts to zero when the provider has no data for this ingredient.
    /// </summary>
    class ViewModelEntry
    {
        public int KeyIngredient { get; set; }
        public int Position { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }
        public int BacklogCount { get; set; }

        public void Clear()
        {
            Count = 0;
            BacklogCount = 0;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (IsVisible())
        {
            __builder.OpenComponent<KonStack>(0);
            __builder.AddComponentParameter(1, "Style", "width: 100%;");
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                foreach (var row in _viewModelRows)
                {
                    content.OpenElement(3, "table");
                    content.AddAttribute(4, "style", "width: 100%;");
                    content.AddAttribute(5, "cellpadding", "0");
                    content.AddAttribute(6, "cellspacing", "0");
                    content.AddAttribute(7, "class", "my-2");
                    content.OpenElement(8, "tr");
                    foreach (var entry in row.Entries)
                    {
                        content.OpenElement(9, "td");
                        // Every cell except the last in a row gets a right border. Cell width is
                        // split by that row's own entry count.
                        content.AddAttribute(10, "style", GetCellStyle(row.Entries.Count, entry == row.Entries.Last()));
                        content.OpenComponent<StationSummaryCard>(11);
                        content.AddComponentParameter(12, nameof(StationSummaryCard.Name), entry.Name);
                        content.AddComponentParameter(13, nameof(StationSummaryCard.Count), entry.Count);
                        content.AddComponentParameter(14, nameof(StationSummaryCard.BacklogCount), entry.BacklogCount);
                        // Keying cards by ingredient keeps each card instance matched to its
                        // ingredient when rows are rebuilt or reordered.
                        content.SetKey(entry.KeyIngredient);
                        content.CloseComponent();
                        content.OpenComponent<MudDivider>(15);
                        content.AddComponentParameter(16, "Vertical", true);
                        content.CloseComponent();
                        content.CloseElement();
                    }
                    content.CloseElement();
                    content.CloseElement();

                    // A horizontal divider separates rows and is left out after the last row.
                    if (row != _viewModelRows.Last())
                    {
                        content.OpenElement(17, "div");
                        content.AddAttribute(18, "class", "mx-2");
                        content.OpenComponent<MudDivider>(19);
                        content.CloseComponent();
                        content.CloseElement();
                    }
                }
            }));
            __builder.CloseComponent();
        }
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Create components
        _keyIngredientsProvider = KeyIngredientsProviderFactory.Create(Station);
        // The provider and debouncer are created here from their factories and disposed in
        // Dispose.
        _debouncer = DebouncerFactory.Create();

        // Rows must exist before PopulateCounts runs, because it only fills entries that are
        // already built.
        InitializeViewModel();
        PopulateCounts();

        // Handlers are attached after the first population, so the first render already shows
        // counts.
        SettingsService.StationSummaryChanged += OnStationSummaryChanged;

        _keyIngredientsProvider.Changed += OnDataChanged;
    }

    public override void Dispose()
    {
        SettingsService.StationSummaryChanged -= OnStationSummaryChanged;

        _keyIngredientsProvider.Changed -= OnDataChanged;
        _keyIngredientsProvider.Dispose();

        _debouncer.Dispose();

        base.Dispose();
    }

    private void OnDataChanged()
    {
        // While hidden there are no entries to update, so change events are ignored. A later
        // settings change repopulates the counts.
        if (!IsVisible())
        {
            return;
        }

        // Bursts of change events collapse into a single count refresh and re-render after
        // DebounceDelay.
        _debouncer.Debounce(DebounceDelay, () =>
        {
            PopulateCounts();
            ReRender();
        });
    }

    private void OnStationSummaryChanged(int number)
    {
        // The number argument is not used. The rows are rebuilt from whatever summary the current
        // station is configured with.
        InitializeViewModel();
        PopulateCounts();
        ReRenderDebounced();
    }

    private void InitializeViewModel()
    {
        // Reset first, so every early return below leaves the component hidden.
        _viewModelRows = null;

        if (!CurrentStation.Settings.StationSummary.HasValue)
        {
            return;
        }

        Dorroza.Settings.Site.StationSummary stationSummary = SettingsService.GetStationSummary(CurrentStation.Settings.StationSummary.Value);

        if (stationSummary?.Counters == null || stationSummary.Counters.Count == 0)
        {
            // There are no counters
            return;
        }

        // Counters whose key ingredient is not found in settings are dropped, and the rest are
        // sorted by Position, then by Name for ties. The query is deferred, so Count and each
        // Skip/Take below re-run it and create fresh entries.
        var viewModelEntries = stationSummary.Counters
            .Select(counter => new
            {
                counter = counter,
                ingredient = SettingsService.GetKeyIngredient(counter.KeyIngredient)
            })
            .Where(x => x.ingredient != null)
            .Select(x => new ViewModelEntry
            {
                KeyIngredient = x.counter.KeyIngredient,
                Position = x.counter.Position,
                Name = x.ingredient.Name
            })
            .OrderBy(i => i.Position)
            .ThenBy(i => i.Name);

        if (viewModelEntries.Count() == 0)
        {
            return;
        }

        // The rest of the code calculates how to lay out across rows:
        int numberOfEntries = viewModelEntries.Count();
        // Uses as few rows as the cap allows and balances entries between them, with earlier rows
        // taking the remainder. For example, 7 entries give 2 rows of 4 and 3, and 13 entries give
        // 3 rows of 5, 4 and 4.
        int numberOfRows = (int)Math.Max(1, Math.Ceiling((double)numberOfEntries / MaxPerRow));
        int entriesPerRow = numberOfEntries / numberOfRows;
        int remainder = numberOfEntries % numberOfRows;
        var rows = new List<ViewModelRow>();
        int skip = 0;
        for (int r = 0; r < numberOfRows; r++)
        {
            int take = entriesPerRow + (r < remainder ? 1 : 0);
            var row = new ViewModelRow
            {
                Entries = viewModelEntries.Skip(skip).Take(take).ToList()

            };
            rows.Add(row);
            // Advancing skip by each row's take makes the rows cover the ordered entries exactly
            // once.
            skip += take;
        }

        _viewModelRows = rows;
    }

    private void PopulateCounts()
    {
        if (_viewModelRows == null || _viewModelRows.Count == 0)
        {
            return;
        }

        // Counts are read once per refresh and applied to every entry by its KeyIngredient.
        var keyIngredients = _keyIngredientsProvider.GetCounts();

        foreach (var row in _viewModelRows)
        {
            foreach (var entry in row.Entries)
            {
                var hasKeyIngredient = keyIngredients.TryGetValue(entry.KeyIngredient, out KeyIngredientsProvider.KeyIngredientCount seed);

                if (hasKeyIngredient)
                {
                    // FinishOnly mode shows released items as the main count and the backlog in
                    // the chip. Other modes show in-progress items as the main count and add
                    // released items to the chip. For example, released 2, backlog 5 and in
                    // progress 1 give 2 and 5 in FinishOnly, and 1 and 7 otherwise.
                    if (CurrentDevice.Settings.MakeStationMode == MakeStationMode.FinishOnly)
                    {
                        entry.Count = seed.ReleasedCount;
                        entry.BacklogCount = seed.BacklogCount;
                    }
                    else
                    {
                        entry.Count = seed.InProgressCount;
                        entry.BacklogCount = seed.BacklogCount + seed.ReleasedCount;
                    }
                }
                else
                {
                    entry.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Width is 100 divided by the column count, rounded down, so 4 columns give 25% and 6 columns
    /// give 16%.
    /// </summary>
    private string GetCellStyle(decimal columns, bool isLast)
    {
        var style = $"text-align: center; width: {Math.Floor(new decimal(100)/columns)}%;";
        if (!isLast)
        {
            return $"{style}border-right: solid 1px var(--mud-palette-divider);";
        }
        return style;
    }

    private bool IsVisible()
    {
        // True only when InitializeViewModel built at least one row.
        return _viewModelRows != null && _viewModelRows.Any();
    }
}
