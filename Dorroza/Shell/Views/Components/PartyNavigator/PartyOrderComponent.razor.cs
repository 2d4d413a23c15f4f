/*
 * Exposes ItemGroupType and Height parameters and sets the current order to null through
 * UserService.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Views.Components.PartyNavigator;

public partial class PartyOrderComponent
{
    [Parameter]
    public PartyNavigatorItemGroupType ItemGroupType { get; set; }

    [Parameter]
    public int Height { get; set; }

    public async Task ReturnToOrdersAsync()
    {
        // While the component is processing, the call returns early and the current order stays
        // unchanged.
        if (State == Models.ComponentState.Processing) return;
        
        await UserService.SetCurrentOrderAsync(null);
    }
}
