/*
 * Shows one expo order inside a dialog and closes it when that order is finished. The dialog body
 * is an ExpoOrderCard with order details turned off, items laid out in a grid and a 500 max
 * height. The actions area has a single close button. On initialization the component subscribes
 * to the order's Changed event, and it unsubscribes in Dispose. A status change to Finished closes
 * the dialog through the cascaded dialog instance. Every other change only asks for a debounced
 * re-render.
 */
using Dorroza.Shell.Components;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder;

public class ExpoOrderDialog: BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudDialog>(0);
        __builder.AddComponentParameter(1, "Style", "background-color: var(--mud-palette-background-gray); width: 900px;");
        // The card gets the same ExpoOrder instance this dialog listens to, so the card and the
        // dialog react to the same change events.
        __builder.AddAttribute(2, "DialogContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<ExpoOrderCard>(3);
            __builder2.AddComponentParameter(4, "ExpoOrder", (object?)ExpoOrder);
            __builder2.AddComponentParameter(5, "AllowOrderDetails", (object?)false);
            __builder2.AddComponentParameter(6, "ExpoItemsUseGrid", (object?)true);
            __builder2.AddComponentParameter(7, "ExpoItemsMaxHeight", (object?)500);
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(8, "DialogActions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<Shell.Components.Buttons.DialogActionButton>(9);
            __builder2.AddComponentParameter(10, "StartIcon", (object?)"<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
            __builder2.AddComponentParameter(11, "Color", (object?)Color.Dark);
            // The button is bound to Close, so pressing it cancels the dialog and returns no
            // result to the code that opened it.
            __builder2.AddComponentParameter(12, "OnClick", (object?)Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Close));
            __builder2.AddAttribute(13, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(14, Resources.Close);
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
    #region Parameters

    /// <summary>
    /// Supplied by MudBlazor when this component is shown through the dialog service; Close
    /// dereferences it without a null check.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;
    [Parameter]
    public Dorroza.State.IExpoOrder ExpoOrder { get; set; } = null!;

    #endregion
    #region Public - methods
    
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Every subscription added here must be removed in Dispose, or the order keeps a reference
        // to this dialog after it is gone.
        ExpoOrder.Changed += ExpoOrderChanged;
    }
    public override void Dispose()
    {
        ExpoOrder.Changed -= ExpoOrderChanged;
        base.Dispose();
    }

    #endregion
    #region Event Handlers

    /// <summary>
    /// Both conditions must hold to close: a Status change that leaves the order at Finished. Any
    /// other change type, or a status other than Finished, only re-renders.
    /// </summary>
    private void ExpoOrderChanged(Dorroza.State.IExpoOrder expoOrder, Dorroza.State.ExpoOrderChangeType changeType)
    {
        // Do we need to close the dialog?
        if (changeType == Dorroza.State.ExpoOrderChangeType.Status && ExpoOrder.Status == Dorroza.State.Status.Finished)
            InvokeAsync(Close);
        else
            ReRenderDebounced();
    }

    #endregion
    #region Implementation

    private void Close()
    {
        // Cancel, not Close, so the caller sees a canceled dialog result instead of a value.
        MudDialog.Cancel();
    }

    #endregion
}
