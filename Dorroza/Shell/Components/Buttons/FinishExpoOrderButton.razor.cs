/*
 * Renders a button that finishes one expo order, in one of two styles depending on the order's
 * state. A canceled order gets a dark "Remove" button that is disabled once the order is finished.
 * A released order gets a success-colored button whose label comes from ButtonInfoProvider, whose
 * enabled state follows station settings, and whose outline marks unfinished make items. An order
 * that is neither canceled nor released gets no button. Both buttons use ConfirmFinish as the
 * confirmation, FinishExpoOrder as the click handler and ExpoOrder.IsFinished as the wait
 * condition. Change events on the order and its items trigger re-renders; they are subscribed in
 * OnInitialized and removed in Dispose.
 */
using System.Threading.Tasks;
using MudBlazor;
using Dorroza.Shell.Services;
using Dorroza.State.Services;
using Dorroza.Shell.Resolvers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Utilities;

namespace Dorroza.Shell.Components.Buttons;

public class FinishExpoOrderButton : BaseComponent
{
    #region Injects
    [Inject]
    private IFinishExpoOrderHandler FinishExpoOrderHandler
    {
        get; set;
    }

    [Inject]
    private IExpoOrderUtility ExpoOrderUtility
    {
        get; set;
    }

    [Inject]
    private IButtonInfoProvider ButtonInfoProvider
    {
        get; set;
    }
    #endregion

    #region Parameters
    [Parameter]
    public State.IExpoOrder ExpoOrder { get; set; }

    /// <summary>
    /// Raised only after FinishExpoOrderHandler.ExecuteAsync returns true.
    /// </summary>
    [Parameter]
    public EventCallback OnFinished { get; set; }

    [Parameter]
    public string Class
    {
        get;
        set;
    }
    #endregion

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Canceled is tested before Released, so an order that is both shows the Remove button.
        if (ExpoOrder.IsCanceled)
        {
            __builder.OpenComponent<global::Dorroza.Shell.Components.Buttons.StateActionButton>(0);
            __builder.AddComponentParameter(1, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, FinishExpoOrder)));
            __builder.AddComponentParameter(2, "Confirmation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Func<global::System.Threading.Tasks.Task<global::System.Boolean>>>(new global::System.Func<global::System.Threading.Tasks.Task<global::System.Boolean>>(ConfirmFinish)));
            __builder.AddComponentParameter(3, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Filled));
            __builder.AddComponentParameter(4, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Large));
            // The lambda reads IsFinished each time it is called, not the value at render time.
            __builder.AddComponentParameter(5, "WaitForCondition", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Func<global::System.Boolean>>(new global::System.Func<global::System.Boolean>(() => ExpoOrder.IsFinished)));
            __builder.AddComponentParameter(6, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(Class));
            __builder.AddComponentParameter(7, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Dark));
            __builder.AddComponentParameter(8, "StartIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(@"<path d=""M0 0h24v24H0z"" fill=""none""/><path d=""M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z""/>"));
            __builder.AddComponentParameter(9, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(ExpoOrder.IsFinished));
            __builder.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(11, Resources.Remove);
            }
            ));
            __builder.CloseComponent();
        }
        else if (ExpoOrder.IsReleased)
        {
            __builder.OpenComponent<global::Dorroza.Shell.Components.Buttons.StateActionButton>(12);
            __builder.AddComponentParameter(13, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, FinishExpoOrder)));
            __builder.AddComponentParameter(14, "Confirmation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Func<global::System.Threading.Tasks.Task<global::System.Boolean>>>(new global::System.Func<global::System.Threading.Tasks.Task<global::System.Boolean>>(ConfirmFinish)));
            // Variant and Disabled are recomputed on every render, so item or order changes that
            // trigger ReRender update them.
            __builder.AddComponentParameter(15, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(GetVariant()));
            __builder.AddComponentParameter(16, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(GetDisabled()));
            __builder.AddComponentParameter(17, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Large));
            __builder.AddComponentParameter(18, "WaitForCondition", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Func<global::System.Boolean>>(new global::System.Func<global::System.Boolean>(() => ExpoOrder.IsFinished)));
            __builder.AddComponentParameter(19, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(Class));
            __builder.AddComponentParameter(20, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Success));
            __builder.AddComponentParameter(21, "StartIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(@"<path d=""M0 0h24v24H0z"" fill=""none""/><path d=""M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z""/>"));
            __builder.AddAttribute(22, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // The label depends on the order's DestinationNumber, resolved through the
                // provider on each render.
                __builder2.AddContent(23, ButtonInfoProvider.ExpoDoneLabel(ExpoOrder.DestinationNumber));
            }
            ));
            __builder.CloseComponent();
        }
    }
    
    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Handlers attach only to the items present in ExpoOrder.Items at initialization.
        ExpoOrder.Changed += ExpoOrderChanged;

        foreach (var item in ExpoOrder.Items)
        {
            item.Changed += ItemChanged;
        }
    }

    #region IDisposable

    public override void Dispose()
    {
        // Walks ExpoOrder.Items again and removes the item handler before removing the order
        // handler and disposing the base.
        foreach (var item in ExpoOrder.Items)
        {
            item.Changed -= ItemChanged;
        }

        ExpoOrder.Changed -= ExpoOrderChanged;

        base.Dispose();
    }

    #endregion

    #region IExpoItem Event Handling

    /// <summary>
    /// Every item change, whatever its type, asks for a debounced re-render.
    /// </summary>
    private void ItemChanged(State.IExpoItem expoItem, State.ExpoItemChangeType change)
    {
        ReRenderDebounced();
    }

    #endregion
    #region IExpoOrder Event Handling

    private void ExpoOrderChanged(State.IExpoOrder expoOrder, State.ExpoOrderChangeType change)
    {
        // Order changes other than ItemStatus are ignored here.
        if (change == Dorroza.State.ExpoOrderChangeType.ItemStatus)
        {
            ReRender();
        }
    }

    #endregion

    /// <summary>
    /// Finished always disables the button. Otherwise it is disabled only when the station requires
    /// all items approved and the order has unapproved items. For example, an unfinished order with
    /// one unapproved item is disabled with RequiresAllItemsApproved on and enabled with it off.
    /// </summary>
    private bool GetDisabled()
    {
        if (ExpoOrder.IsFinished)
        {
            return true;
        }

        var disabled = false;

        if (CurrentStation.Settings.RequiresAllItemsApproved)
        {
            disabled = ExpoOrderUtility.HasUnapprovedItems(ExpoOrder);
        }

        return disabled;
    }

    /// <summary>
    /// Unfinished make items only switch the look to Outlined; they do not disable the button.
    /// </summary>
    private Variant GetVariant()
    {
        if (ExpoOrderUtility.HasUnfinishedMakeItems(ExpoOrder))
        {
            return Variant.Outlined;
        }

        return Variant.Filled;
    }

    /// <summary>
    /// Returns the handler's validation result for this order.
    /// </summary>
    private async Task<bool> ConfirmFinish()
    {
        return await FinishExpoOrderHandler.ValidateAsync(ExpoOrder);
    }

    private async Task FinishExpoOrder()
    {
        // The second argument is false; OnFinished is raised only when the call reports true.
        if (await FinishExpoOrderHandler.ExecuteAsync(ExpoOrder, false))
        {
            if (OnFinished.HasDelegate)
            {
                // Not awaited, so FinishExpoOrder completes without waiting for the parent's
                // handler.
                _ = OnFinished.InvokeAsync();
            }
        }
    }
}
