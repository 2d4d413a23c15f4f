/*
 * Code-behind for a component that shows one station item modifier, with parameters for cancelled
 * state, nesting level and whether highlighting is allowed.
 */
using Dorroza.Shell.Resolvers;

using Dorroza.State;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Components.Modifiers;

public partial class Modifier : ComponentBase
{
    [Inject]
    private IItemFormatResolver ItemFormatResolver { get; set; } = null!;

    [Parameter]
    public IStationItemModifier Value { get; set; } = null!;

    [Parameter]
    public bool Cancelled { get; set; } = false;

    [Parameter]
    public int Level { get; set; }

    [Parameter] public bool ApplyHighlight { get; set; } = true;

    private bool Highlight
    {
        get
        {
            // Recomputed on every read by asking the resolver about the current Value's order
            // item, so it follows parameter changes.
            return ItemFormatResolver.HighlightModifier(Value.OrderItem);
        }
    }
}
