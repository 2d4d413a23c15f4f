/*
 * Splits the modifier list into at most four column cards and renders them side by side in a row,
 * with a spacer between neighbouring cards. LoadData runs on every parameter set and rebuilds
 * _data from Modifiers, and the render simply walks _data. Each chunk holds ceil(count/4)
 * modifiers in their original order, and only the last chunk may be shorter.
 */
using Dorroza.Components.Device;
using Dorroza.State;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Components.Modifiers;

/// <summary>
/// Modifiers Card container
/// </summary>
public class ModifiersContainer : ComponentBase
{
    /// <summary>
    /// The upper limit on columns. It also fixes the chunk size used in LoadData.
    /// </summary>
    private readonly int _maxCards = 4;
    /// <summary>
    /// The list is reused across parameter sets and cleared at the start of each LoadData.
    /// </summary>
    private List<List<IStationItemModifier>> _data = [];

    /// <summary>
    /// The fragment.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
{
 // When there are no chunks, no row is rendered at all.
 if (_data.Any())
{
__builder.OpenComponent<Dorroza.Components.Device.KonStack>(0);
__builder.AddComponentParameter(1, "Row", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
__builder.AddComponentParameter(2, "Class", (object)"flex-auto");
__builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
     foreach (var item in _data)
    {
__builder2.OpenComponent<ModifiersCard>(4);
__builder2.AddComponentParameter(5, "Modifiers", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Dorroza.State.IStationItemModifier>>(item));
__builder2.AddComponentParameter(6, "Cancelled", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Cancelled));
__builder2.CloseComponent();
        // IndexOf finds the chunk's position by reference, since each chunk is its own list. A
        // spacer follows every card except the last.
        if (_data.IndexOf(item) <  _data.Count - 1)
        {
            __builder2.AddMarkupContent(7, "<div class=\"mr-2\"></div>");
        }
    }
}
));
__builder.CloseComponent();
}
}

    /// <summary>
    /// All modifiers to display
    /// </summary>
    [Parameter]
    public IReadOnlyList<IStationItemModifier> Modifiers { get; set; }

    /// <summary>
    /// Whether the item is cancelled.
    /// </summary>
    [Parameter]
    public bool Cancelled { get; set; }

    /// <summary>
    /// Runs when the component receives parameters
    /// </summary>
    protected override void OnParametersSet() => LoadData();

    private void LoadData()
    {
        _data.Clear();

        // With a null or empty list, _data stays empty and nothing renders.
        if (Modifiers is null || !Modifiers.Any())
        {
            return;
        }

        // This is the chunk size. For example, 10 modifiers give ceil(10/4) = 3, so the chunks
        // hold 3, 3, 3 and 1.
        var count = (int)Math.Ceiling((double)Modifiers.Count / _maxCards);

        // The loop is bounded by _maxCards, so at most four chunks are produced no matter how many
        // modifiers there are.
        for (var i = 0; i < _maxCards && Modifiers.Any(); i++)
        {
            var modifiers = Modifiers.Skip(i * count).Take(count).ToList();

            // Empty trailing chunks are dropped. For example, 5 modifiers give a chunk size of 2,
            // so the chunks hold 2, 2 and 1, and the fourth slice (Skip(6)) is empty and not
            // added.
            if (modifiers.Any())
            {
                _data.Add(modifiers);
            }
        }
    }
}
