/*
 * Exposes a Height parameter and makes the order whose id is passed in the current order through
 * UserService, awaiting that call.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Views.Components.PartyNavigator;

public partial class PartyOrdersComponent
{
    [Parameter]
    public int Height { get; set; }

    public async Task SelectOrderAsync(Guid orderId)
    {
        await UserService.SetCurrentOrderAsync(orderId);
    }
}
