/*
 * Code-behind that only accepts a list of item modifiers as a component parameter.
 */
using Dorroza.State.AdvanceOrders.Site;
using Microsoft.AspNetCore.Components;
namespace Dorroza.Shell.Dialogs.AdvanceOrderDetails;

public partial class AdvanceOrderNestedModifiers : ComponentBase
{
    [Parameter] public List<AdvanceOrderItemModifier> Modifiers { get; set; }
}
