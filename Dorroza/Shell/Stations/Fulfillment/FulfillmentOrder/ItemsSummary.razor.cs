/*
 * Builds the item-count label for a fulfillment order and opens its order details dialog.
 */
namespace Dorroza.Shell.Stations.Fulfillment.FulfillmentOrder;

using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Dorroza.Shell.Providers;
using State;
using MudBlazor;

public partial class ItemsSummary
{
    [Parameter]
    public IFulfillmentOrder FulfillmentOrder { get; set; } = default!;

    [Inject]
    private IOrderDetailsDialogProvider OrderDetailsDialogProvider { get; set; } = default!;

    [Inject]
    private IDialogService DialogService { get; set; } = default!;

    private string GetLabel()
    {
        // Sums quantities of items that are neither canceled nor ignored; for example, quantities
        // 2 and 3 plus a canceled 1 give 5.
        var count = FulfillmentOrder.Items
            .Where(i => i.OrderItem.CanceledTime.HasValue == false && i.OrderItem.Ignored == false)
            .Sum(i => i.OrderItem.Quantity);

        var label = "";
        if (FulfillmentOrder.IsMade)
        {
            label += " " + Resources.OrderIsPrepared + " : ";
        }

        // Only exactly 1 takes the singular resource, so 0 uses the plural; n0 formats the count
        // with culture group separators and no decimals.
        if (count == 1)
        {
            label += $"{count:n0} {Resources.Item}";
        }
        else
        {
            label += $"{count:n0} {Resources.Items}";
        }

        return label;
    }

    private async Task OpenOrderAsync()
    {
        await OrderDetailsDialogProvider.OpenAsync(FulfillmentOrder.Order.Id);
    }
}
