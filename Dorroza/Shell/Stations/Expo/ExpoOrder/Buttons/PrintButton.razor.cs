/*
 * Renders a print button for one expo order and wraps it in a badge that appears once the order
 * has been printed. The button exists only when the printing service's StationPrintVisible is true
 * and the button info provider allows printing for the order's destination number. A click hands
 * the order to PrintingService.PrintAsync. Once PrintCount is positive, the badge shows, the
 * button disables and its color returns to default. The component subscribes to the order's
 * Changed event in OnInitialized and unsubscribes in Dispose.
 */
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Services;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder.Buttons;

public class PrintButton : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // When hidden, nothing is rendered at all, badge included.
        if (IsVisible())
        {
            __builder.OpenComponent<MudBadge>(0);
            // With PrintCount 0 the badge is hidden, and from 1 upward it shows.
            __builder.AddComponentParameter(1, "Visible", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(this.ExpoOrder.PrintCount > 0));
            __builder.AddComponentParameter(2, "Origin", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Origin>(global::MudBlazor.Origin.TopLeft));
            __builder.AddComponentParameter(3, "Color", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Dark));
            __builder.AddComponentParameter(4, "Overlap", (object)true);
            __builder.AddComponentParameter(5, "Bordered", (object)true);
            __builder.AddComponentParameter(6, "Icon", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>"));
            __builder.AddComponentParameter(7, "BadgeClass", (object)"expo-order-print-badge");
            __builder.AddAttribute(8, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<StateActionButton>(9);
                __builder2.AddComponentParameter(10, "Class", (object)"py-3 px-6 mr-2");
                __builder2.AddComponentParameter(11, "StartIcon", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 8h-1V3H6v5H5c-1.66 0-3 1.34-3 3v6h4v4h12v-4h4v-6c0-1.66-1.34-3-3-3zM8 5h8v3H8V5zm8 12v2H8v-4h8v2zm2-2v-2H6v2H4v-4c0-.55.45-1 1-1h14c.55 0 1 .45 1 1v4h-2z\"/><circle cx=\"18\" cy=\"11.5\" r=\"1\"/>"));
                // OnClick wraps ClickAsync in an EventCallback created with this component as
                // receiver.
                __builder2.AddComponentParameter(12, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>((object)this, ClickAsync)));
                __builder2.AddComponentParameter(13, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(GetVariant()));
                // Passed as a lambda, so each evaluation reads the order's PrintCount at that
                // moment rather than a value fixed when this render ran.
                __builder2.AddComponentParameter(14, "WaitForCondition", (object)((global::System.Func<bool>)(() => this.ExpoOrder.PrintCount > 0)));
                __builder2.AddComponentParameter(15, "Disabled", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(GetDisabled()));
                __builder2.AddComponentParameter(16, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Large));
                __builder2.AddComponentParameter(17, "Color", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(GetColor()));
                __builder2.AddAttribute(18, "ChildContent", ((RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(19, Resources.Print);
                })));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
    [Parameter]
    public IExpoOrder ExpoOrder { get; set; } = null!;

    [Inject]
    private IPrintingService PrintingService { get; set; } = null!;

    [Inject]
    private IButtonInfoProvider ButtonInfoProvider { get; set; } = null!;

    [Inject]
    private IStateService StateService { get; set; } = null!;

    protected override void OnInitialized()
    {
        base.OnInitialized();
        this.ExpoOrder.Changed += OnOrderChanged;
    }

    public override void Dispose()
    {
        this.ExpoOrder.Changed -= OnOrderChanged;
        base.Dispose();
    }

    /// <summary>
    /// The station-level switch is checked first. When it is off, the provider is never consulted.
    /// </summary>
    private bool IsVisible()
    {
        if (!PrintingService.StationPrintVisible)
            return false;

        var order = this.ExpoOrder;

        bool visible = ButtonInfoProvider.ExpoPrintVisible(order.DestinationNumber);

        return visible;
    }

    /// <summary>
    /// Cancellation disables the button regardless of print count. Otherwise it disables after the
    /// first print. For example, an uncancelled order with PrintCount 0 stays enabled, and with
    /// PrintCount 1 it is disabled.
    /// </summary>
    private bool GetDisabled()
    {
        if (this.ExpoOrder.Order.IsCanceled)
            return true;

        return this.ExpoOrder.PrintCount > 0;
    }

    /// <summary>
    /// Always returns Filled.
    /// </summary>
    private Variant GetVariant()
    {
        return Variant.Filled;
    }

    /// <summary>
    /// Success results only for an order that is not canceled, has PrintCount 0 and is released.
    /// For example, a released order with PrintCount 0 is Success, the same order after one print
    /// is Default, and an unreleased one is Default.
    /// </summary>
    private Color GetColor()
    {
        if (this.ExpoOrder.Order.IsCanceled)
            return Color.Default;

        return this.ExpoOrder.PrintCount > 0 ? Color.Default : this.ExpoOrder.IsReleased ? Color.Success : Color.Default;
    }

    /// <summary>
    /// Changes no component state itself, so the badge, color and disabled state follow PrintCount
    /// on the next render.
    /// </summary>
    private async Task ClickAsync()
    {
        var order = this.ExpoOrder;
        await PrintingService.PrintAsync(order);
    }

    /// <summary>
    /// Printed, Released and ItemStatus each change the badge, color or disabled state, so each
    /// forces a re-render; other changes do not.
    /// </summary>
    private void OnOrderChanged(IExpoOrder expoOrder, ExpoOrderChangeType change)
    {
        if (change == ExpoOrderChangeType.Printed)
        {
            ReRender();
        }
        else if (change == ExpoOrderChangeType.Released)
        {
            ReRender();
        }
        else if (change == ExpoOrderChangeType.ItemStatus)
        {
            ReRender();
        }
    }
}
