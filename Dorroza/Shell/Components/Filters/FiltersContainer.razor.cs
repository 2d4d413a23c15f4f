/*
 * Code-behind for a generic filter bar. On initialization it creates a filters provider for the
 * current station's number. It re-renders, debounced, whenever either that provider or the shared
 * selected-filter service reports a change. Dispose removes both handlers so neither publisher
 * keeps calling a removed component. Destination clicks toggle the service's selection, and status
 * clicks overwrite it.
 */
using System.Collections.Immutable;
using System.Linq.Expressions;
using Dorroza.Components.Device;
using Dorroza.Settings.Site;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Services;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using MudBlazor;

#nullable disable

namespace Dorroza.Shell.Components.Filters;

public partial class FiltersContainer<T> : BaseComponent
{
    #region Inject

    [Inject]
    private IFiltersProviderFactory FiltersProviderFactory { get; set; } = default!;

    [Inject]
    private ISelectedFilterService SelectedFilterService { get; set; } = default!;

    #endregion

    #region Fields

    private IFiltersProvider? _filtersProvider;
    private FiltersCounts _filtersCounts;

    #endregion

    #region Methods

    protected override void OnInitialized()
    {
        base.OnInitialized();

        _filtersProvider = FiltersProviderFactory
            .Create<T>(CurrentStation.Settings.Number);

        _filtersProvider.Changed += ReRenderDebounced;
        SelectedFilterService.Changed += ReRenderDebounced;

    }
    public override void Dispose()
    {
        base.Dispose();
        _filtersProvider!.Changed -= ReRenderDebounced;
        SelectedFilterService.Changed -= ReRenderDebounced;
    }

    /// <summary>
    /// The bar shows when the station enables starts-with filters, shows status filters, or has at
    /// least one destination filter; a null destination list counts as none.
    /// </summary>
    private bool IsVisible()
    {
        if (CurrentStation.Settings.FilterStartsWithVisible)
            return true;

        if (CurrentStation.StatusFiltersVisible())
            return true;

        if (CurrentStation.Settings.DestinationFilters != null && CurrentStation.Settings.DestinationFilters.Any())
            return true;

        return false;
    }

    /// <summary>
    /// Toggle behaviour: if Destination is 3, clicking 3 clears it to null, while clicking 5
    /// selects 5.
    /// </summary>
    private void SetDestination(int? id) =>
        SelectedFilterService.Destination =
            SelectedFilterService.Destination == id
                ? null
                : id;

    private bool GetSelected(FiltersDestination filter) =>
        filter.Number == SelectedFilterService.Destination;

    private void SetStatus(StatusFilterType status) =>
        SelectedFilterService.Status = status;

    #endregion
}
