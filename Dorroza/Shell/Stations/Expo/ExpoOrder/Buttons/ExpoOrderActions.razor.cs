using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder.Buttons;

/// <summary>
/// Shows exactly one action for the order: finish once it is released, release before that. Only an
/// item status change triggers a re-render here.
/// </summary>
public class ExpoOrderActions : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (this.ExpoOrder.IsReleased)
        {
            __builder.OpenComponent<FinishExpoOrderButton>(0);
            __builder.AddComponentParameter(1, "ExpoOrder", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Dorroza.State.IExpoOrder>(this.ExpoOrder));
            __builder.AddComponentParameter(2, "Class", (object)"py-3 ml-4");
            __builder.CloseComponent();
        }
        else
        {
            __builder.OpenComponent<ReleaseExpoOrderButton>(3);
            __builder.AddComponentParameter(4, "ExpoOrder", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Dorroza.State.IExpoOrder>(this.ExpoOrder));
            __builder.AddComponentParameter(5, "Class", (object)"py-3 ml-4");
            __builder.CloseComponent();
        }
    }
    [Parameter]
    public IExpoOrder ExpoOrder { get; set; } = null!;

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Subscribed for the component's lifetime; Dispose removes the same handler so the order
        // does not keep this component alive.
        this.ExpoOrder.Changed += OnOrderChanged;
    }

    public override void Dispose()
    {
        this.ExpoOrder.Changed -= OnOrderChanged;
        base.Dispose();
    }

    private void OnOrderChanged(IExpoOrder expoOrder, ExpoOrderChangeType change)
    {
        // Other change types are ignored, so the release/finish swap shows after an item status
        // change or a render driven by the parent (the card renders again on Released).
        if (change == ExpoOrderChangeType.ItemStatus)
        {
            ReRender();
        }
    }
}
