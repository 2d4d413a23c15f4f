/*
 * Starts a make item through the injected start handler and draws its button filled once the item
 * is released, outlined before that.
 */
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Resolvers;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Stations.Make.MakeItem;

public partial class StartMakeItemButton : ComponentBase
{
    [Parameter]
    public IMakeItem MakeItem { get; set; } = null!;

    [Inject]
    private IStartMakeItemHandler StartMakeItemHandler { get; set; } = null!;

    private async Task StartAsync()
    {
        StartMakeItemHandler.ExecuteAsync(MakeItem);
    }

    private Variant GetVariant()
    {
        // For example, an unreleased item gives Variant.Outlined, and IsReleased true gives
        // Variant.Filled.
        if (!MakeItem.IsReleased)
        {
            return Variant.Outlined;
        }

        return Variant.Filled;
    }
}
