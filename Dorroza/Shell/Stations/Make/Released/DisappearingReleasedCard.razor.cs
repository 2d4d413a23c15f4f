/*
 * Wraps a ReleasedCard in a div that is hidden once the item is started or finished. The div uses
 * visibility hidden, so the card keeps its space in the layout. On a status change that makes the
 * item hidden, the component re-renders immediately, not debounced, and then raises
 * OnDisappearing.
 */
using Dorroza.State;
using Dorroza.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Stations.Make.Released;

public class DisappearingReleasedCard : Dorroza.Shell.Components.BaseComponent
{
    [Parameter]
    public IMakeItem MakeItem { get; set; }

    [Parameter]
    public EventCallback OnDisappearing { get; set; }

    [Parameter]
    public string Width { get; set; } = "100%";

    /// <summary>
    /// Visibility hidden keeps the element's size, so neighbouring cards do not shift until the
    /// list itself refreshes.
    /// </summary>
    private string Style
    {
        get { return Hide ? "visibility: hidden !important;" : ""; }
    }

    private bool Hide
    {
        get { return MakeItem.IsStarted || MakeItem.IsFinished; }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", Style);
        builder.OpenComponent<ReleasedCard>(2);
        builder.AddComponentParameter(3, "MakeItem", MakeItem);
        builder.AddComponentParameter(4, "Width", Width);
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        MakeItem.Changed += this.OnMakeItemChanged;
    }

    /// <summary>
    /// Only status changes are considered. The callback is raised on every status change that
    /// arrives while Hide is true. For example, an item that becomes started and then finished
    /// raises it twice. InvokeAsync runs the callback through the component's dispatcher.
    /// </summary>
    private void OnMakeItemChanged(IMakeItem makeItem, MakeItemChangeType changeType)
    {
        if (changeType == MakeItemChangeType.Status || changeType == MakeItemChangeType.Status)
        {
            if (Hide)
            {
                ReRender();

                if (OnDisappearing.HasDelegate)
                {
                    InvokeAsync(OnDisappearing.InvokeAsync);
                }
            }
        }
    }

    public override void Dispose()
    {
        MakeItem.Changed -= this.OnMakeItemChanged;
        base.Dispose();
    }
}
