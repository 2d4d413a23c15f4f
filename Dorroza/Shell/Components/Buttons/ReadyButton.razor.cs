/*
 * Shows a "ready" StateActionButton for one order. Its visibility and label come from
 * ButtonInfoProvider, choosing the Expo methods when the current station type is Expo and the
 * fulfillment methods otherwise. Clicking sends StateService.ReadyOrderAsync a new Order that
 * carries only the Id. IsMade skips the confirmation prompt and switches the look from
 * Outlined/Default to Filled/Dark. Canceled and Ready notifications from OrderChangeNotifier
 * re-render the button when they concern this order.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Resolvers;
using Dorroza.State;
using Dorroza.State.Changes;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Threading.Tasks;
using Order = Dorroza.State.Services.Order;

namespace Dorroza.Shell.Components.Buttons;

public class ReadyButton : BaseComponent
{
    #region Injects
    [Inject]
    private IButtonInfoProvider ButtonInfoProvider
    {
        get; set;
    }

    [Inject]
    private IOrderChangeNotifier OrderChangeNotifier
    {
        get; set;
    }

    [Inject]
    private IMessageDialogService MessageDialogService
    {
        get; set;
    }

    [Inject]
    private IStateService StateService
    {
        get; set;
    }
    #endregion

    #region Parameters
    [Parameter]
    public IOrder Order { get; set; }

    [Parameter]
    public bool IsMade { get; set; }
    #endregion

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // When the provider says the button is not visible, nothing is rendered.
        if (IsVisible())
        {
            __builder.OpenComponent<global::Dorroza.Shell.Components.Buttons.StateActionButton>(0);
            __builder.AddComponentParameter(1, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>("py-3 px-6 mr-2"));
            __builder.AddComponentParameter(2, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ClickAsync)));
            __builder.AddComponentParameter(3, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(GetVariant()));
            // Reads Order.IsReady each time it is called, not the value at render time.
            __builder.AddComponentParameter(4, "WaitForCondition", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Func<global::System.Boolean>>(new global::System.Func<global::System.Boolean>(() => Order.IsReady)));
            __builder.AddComponentParameter(5, "Confirmation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Func<global::System.Threading.Tasks.Task<global::System.Boolean>>>(new global::System.Func<global::System.Threading.Tasks.Task<global::System.Boolean>>(Confirm)));
            __builder.AddComponentParameter(6, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(GetDisabled()));
            __builder.AddComponentParameter(7, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Large));
            __builder.AddComponentParameter(8, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(GetColor()));
            __builder.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(10, GetLabel());
            }
            ));
            __builder.CloseComponent();
        }
    }
    
    protected override void OnInitialized()
    {
        base.OnInitialized();

        // One handler serves both events; Dispose removes both.
        OrderChangeNotifier.Canceled += OnOrderChanged;
        OrderChangeNotifier.Ready += OnOrderChanged;
    }

    public override void Dispose()
    {
        OrderChangeNotifier.Canceled -= OnOrderChanged;
        OrderChangeNotifier.Ready -= OnOrderChanged;
        base.Dispose();
    }

    private bool IsVisible()
    {
        // Any station type other than Expo uses the fulfillment methods.
        if (CurrentStation.Settings.Type == StationType.Expo)
        {
            return ButtonInfoProvider.ExpoReadyVisible(Order.DestinationNumber);
        }
        else
        {
            return ButtonInfoProvider.FulfillmentReadyVisible(Order.DestinationNumber);
        }
    }

    private string GetLabel()
    {
        if (CurrentStation.Settings.Type == StationType.Expo)
        {
            return ButtonInfoProvider.ExpoReadyLabel(Order.DestinationNumber);
        }
        else
        {
            return ButtonInfoProvider.FulfillmentReadyLabel(Order.DestinationNumber);
        }
    }

    /// <summary>
    /// Checks run in order: canceled, then already ready, then not yet released. For example, a
    /// released order that is neither canceled nor ready is the only case that gives an enabled
    /// button.
    /// </summary>
    private bool GetDisabled()
    {
        if (Order.IsCanceled)
        {
            return true;
        }

        if (Order.IsReady)
        {
            return true;
        }

        return !Order.IsReleased;
    }

    /// <summary>
    /// Outlined only while the order is both unmade and not ready. Once IsReady is true, the button
    /// is Filled even when IsMade is false.
    /// </summary>
    private Variant GetVariant()
    {
        if (!IsMade && !Order.IsReady)
        {
            return Variant.Outlined;
        }

        return Variant.Filled;
    }

    private Color GetColor()
    {
        if (!IsMade && !Order.IsReady)
        {
            return Color.Default;
        }

        return Color.Dark;
    }

    /// <summary>
    /// Short-circuits: when IsMade is true it returns true without opening the dialog.
    /// </summary>
    private async Task<bool> Confirm()
    {
        return IsMade ||
            await MessageDialogService.PromptConfirmAsync(Resources.ConfirmReadyUnMadeOrder);
    }

    private async Task ClickAsync()
    {
        // Returns without calling StateService when the order is already ready.
        if (Order.IsReady)
        {
            return;
        }
        
        // Order here is the using alias for State.Services.Order, not the IOrder parameter, and
        // only its Id is set.
        var readyOrder = new Order
        {
            Id = Order.Id
        };

        await StateService.ReadyOrderAsync(readyOrder);
    }

    private void OnOrderChanged(OrderChange change)
    {
        // Notifications for other orders are ignored; only a matching Id re-renders.
        if (change.Order.Id == Order.Id)
        {
            ReRender();
        }
    }
}
