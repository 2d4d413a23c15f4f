/*
 * Receives the order items from its parent as a parameter and has no logic of its own.
 */
using Dorroza.Shell.Extensions;
using Dorroza.State;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Dialogs.OrderDetails;
public partial class ItemsContainer : ComponentBase
{
    [Parameter]
    public IEnumerable<IOrderItem> Items { get; set; } = default!;
}
