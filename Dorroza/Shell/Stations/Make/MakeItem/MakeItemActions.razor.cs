/*
 * Backs the action area for one make item. On initialization it looks up the item's order from the
 * shared State by its Order key, and finishing is passed to the injected finish handler.
 */
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Stations.Make.Dialogs.MakeItemDetails;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Stations.Make.MakeItem;

public partial class MakeItemActions : BaseComponent
{
    [Parameter]
    public IMakeItem MakeItem { get; set; } = null!;

    [Inject]
    private IButtonInfoProvider ButtonInfoProvider { get; set; } = null!;

    [Inject]
    private IFinishMakeItemHandler FinishMakeItemHandler { get; set; } = null!;

    private IOrder _order = null!;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Resolved only once, so a later change to the MakeItem parameter does not refresh _order.
        _order = State.GetOrder(MakeItem.Order);
    }

    private async Task FinishAsync()
    {
        // Awaited, so this task completes only after the handler has finished.
        await FinishMakeItemHandler.ExecuteAsync(MakeItem);
    }
}
