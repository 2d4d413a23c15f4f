/*
 * Code-behind for a summary bar of prediction counts whose button widths scale with the counts,
 * plus an entry point to a full-screen timing details dialog. Data is calculated once on
 * initialization, then reloaded through the debouncer whenever the calculator reports a change or
 * the layout initializes. A layout initialization also refreshes the width cap from the window
 * width. Dispose removes both event subscriptions before disposing the debouncer.
 */
using Dorroza.Shell.Calculators;
using Dorroza.Shell.Dialogs.Sys;
using Dorroza.Shell.Services;
using Dorroza.Shell.Utilities;
using Dorroza.Threading;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

namespace Dorroza.Shell.Components.OverwatchSummary;

public partial class OverwatchSummaryContainer : BaseComponent
{
    [Inject] private IPredictionSummaryCalculator PredictionSummaryCalculator { get; set; } = null!;
    [Inject] private IDebouncerFactory DebouncerFactory { get; set; } = null!;
    [Inject] private ILayoutService LayoutService { get; set; } = null!;
    [Inject] private IPredictedFinishUtility PredictedFinishUtility { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;


    private const int ButtonWidthMin = 20;
    private const int UnstartableWidth = 50;
    private const int GrowthStep = 20;
    private const int GroupWidthMaxDefault = 500;

    private IDialogReference? _timingDetailsDialogReference;

    private int _groupWidthMax;

    private PredictionSummaryResult _data = default;

    private IDebouncer _debouncer = null!;
    
    
    protected override void OnInitialized()
    {
        base.OnInitialized();

        _debouncer = DebouncerFactory.Create();

        SetDimensions();

        LayoutService.LayoutInitialized += OnLayoutInitialized;

        PredictionSummaryCalculator.Changed += OnDataChanged;

        LoadData();
    }

    public override void Dispose()
    {
        LayoutService.LayoutInitialized -= OnLayoutInitialized;

        PredictionSummaryCalculator.Changed -= OnDataChanged;

        _debouncer.Dispose();

        base.Dispose();
    }

    private void SetDimensions()
    {
        // Caps the group at the window width minus 600, but never below 500: a 1400 window gives
        // 800, and a 1000 window gives 500.
        _groupWidthMax = Math.Max(LayoutService.WindowWidth - 600, GroupWidthMaxDefault);
    }

    private void OnLayoutInitialized()
    {
        SetDimensions();

        ReloadDataDebounced();
    }

    private void OnDataChanged()
    {
        ReloadDataDebounced();
    }

    /// <summary>
    /// Allows 20 per item, plus 20 for each non-empty early, late or critical category, then
    /// applies the cap; 10 items with early and late counts give 240.
    /// </summary>
    private int GetGroupWidth()
    {
        var total = _data.TotalCount * GrowthStep;

        if (_data.EarlyCount > 0)
        {
            total += GrowthStep;
        }
        
        if (_data.LateCount > 0)
        {
            total += GrowthStep;
        }
        
        if (_data.CriticalCount > 0)
        {
            total += GrowthStep;
        }

        return Math.Min(total, _groupWidthMax);
    }

    private int GetItemWidth(int count, int total)
    {
        var groupWidth = GetGroupWidth();

        // Each item gets the 20 minimum plus its proportional share of the group: a count of 3 out
        // of 10 in a 240 group gives 20 + 72 = 92.
        return ButtonWidthMin + (int) Math.Round(groupWidth * (count / (double) total));
    }

    private void LoadData()
    {
        _data = PredictionSummaryCalculator.Calculate();
    }

    private void ReloadDataDebounced()
    {
        // Hands the debouncer 3000 and a callback that reloads the data and then calls ReRender.
        // The redraw has to be requested because the trigger is a service event, not a UI
        // interaction that would rerender on its own.
        _debouncer.Debounce(3000, () =>
        {
            LoadData();

            ReRender();
        });
    }

    private async Task OpenAsync()
    {
        // Allows only one dialog at a time; the reference is cleared once its result completes, so
        // the dialog can be opened again.
        if (_timingDetailsDialogReference is not null)
            return;

        var options = new DialogParameters<TimingDetailsDialog>();

        _timingDetailsDialogReference = await DialogService.ShowAsync<TimingDetailsDialog>(string.Empty, options, new DialogOptions
        {
            CloseButton = false,
            FullScreen = true,
            NoHeader = true
        });

        await _timingDetailsDialogReference.Result!;

        _timingDetailsDialogReference = null;
    }
}
