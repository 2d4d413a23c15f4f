/*
 * Packs an expo order's items, in order, into columns that fit the vertical space left in the
 * layout container. Columns are rebuilt at initialization and on every parameter set, from
 * injected layout, station, device and per-item height data.
 */
using Dorroza.Shell.Components;
using Dorroza.State;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder;

public partial class ExpoItemsContainerList : BaseComponent
{
    [Parameter]
    public IExpoOrder ExpoOrder { get; set; } = null!;

    [Inject]
    private Calculators.IExpoOrderCalculator ExpoOrderCalculator { get; set; } = null!;

    [Inject]
    private Resolvers.IServiceItemResolver ServiceItemResolver { get; set; } = null!;

    [Inject]
    private Shell.Services.ILayoutService LayoutService { get; set; } = null!;

    /// <summary>
    /// Rebuilt wholly on each split, so a parameter change replaces old columns.
    /// </summary>
    private List<List<IExpoItem>>? _columns;

    protected override async Task OnInitializedAsync()
    {
        _columns = SplitIntoColumns(ExpoOrder.Items);
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        _columns = SplitIntoColumns(ExpoOrder.Items);
    }

    private List<List<IExpoItem>> SplitIntoColumns(IReadOnlyList<IExpoItem> items)
    {
        // Example: height 800 leaves 660, then 606 with action buttons and 548 with service items
        // or a fulfillment batch.
        var availableHeight = LayoutService.ContainerHeight - 68 - 72; // remove header + table header
        if (CurrentStation.Settings.ActionableButtonsVisible)
            availableHeight -= 54;
        if (ServiceItemResolver.GetServiceItems(ExpoOrder.Order).Any() || CurrentDevice.System.FulfillmentBatchVisible)
            availableHeight -= 58;

        var columns = new List<List<IExpoItem>>();
        var currentColumn = new List<IExpoItem>();
        var currentColumnHeight = availableHeight;

        for (var i = 0; i < items.Count; i++)
        {
            var orderItem = items[i];
            var itemHeight = ExpoOrderCalculator.CalculateItemHeight(orderItem.OrderItem);

            // Breaking only non-empty columns lets an oversized item take a column alone rather
            // than leaving an empty column.
            if (currentColumn.Count > 0 && currentColumnHeight < itemHeight)
            {
                columns.Add(currentColumn);
                currentColumn = [];
                currentColumnHeight = availableHeight;
            }

            currentColumn.Add(orderItem);
            currentColumnHeight -= itemHeight;
        }

        // Empty input yields an empty list of columns.
        if (currentColumn.Count > 0)
            columns.Add(currentColumn);

        return columns;
    }
}
