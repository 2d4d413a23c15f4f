/*
 * Code-behind that only accepts an advance order as a component parameter.
 */
using Dorroza.Ordering.AdvanceOrders;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Dialogs.AdvanceOrderDetails;

public partial class AdvanceOrderTimingContainer : ComponentBase
{
    [Parameter] public AdvanceOrder Order { get; set; }
}
