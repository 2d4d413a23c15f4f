/*
 * Renders the action row for a make item still in progress. A finish button appears only when the
 * item has been canceled, and a print button inside a badge appears when station printing is
 * shown. Finishing is delegated to the injected finish handler and printing to the printing
 * service. At initialization the component subscribes to the item's Changed event and to each expo
 * order of Order. Status changes from either source call ReRenderDebounced, and Dispose removes
 * the same handlers.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Services;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Stations.Make.Dialogs;

public class InProgressItemActions : BaseComponent
{
    private const string PrintIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 8h-1V3H6v5H5c-1.66 0-3 1.34-3 3v6h4v4h12v-4h4v-6c0-1.66-1.34-3-3-3zM8 5h8v3H8V5zm8 12v2H8v-4h8v2zm2-2v-2H6v2H4v-4c0-.55.45-1 1-1h14c.55 0 1 .45 1 1v4h-2z\"/><circle cx=\"18\" cy=\"11.5\" r=\"1\"/>";

    [Parameter]
    public IMakeItem? MakeItem { get; set; }

    [Parameter]
    public IOrder Order { get; set; } = default!;

    [Inject]
    private IFinishMakeItemHandler FinishMakeItemHandler { get; set; } = default!;

    [Inject]
    private IPrintingService PrintingService { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "Spacing", 1);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            // Only a canceled item gets the finish button, labeled with the Remove resource; for
            // an ordinary in-progress item the row holds at most the print button.
            if (MakeItem!.IsCanceled)
            {
                content.OpenComponent<StateActionButton>(4);
                content.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, FinishAsync));
                content.AddComponentParameter(6, "Variant", Variant.Filled);
                // The lambda reads the live item each time it is evaluated, so it returns true
                // once the finish has been applied.
                content.AddComponentParameter(7, "WaitForCondition", new Func<bool>(() => MakeItem!.IsFinished));
                content.AddComponentParameter(8, "Color", Color.Dark);
                content.AddComponentParameter(9, "Size", Size.Large);
                content.AddAttribute(10, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddContent(11, Resources.Remove);
                }));
                content.CloseComponent();
            }

            if (PrintingService.StationPrintVisible)
            {
                // Sequence numbers continue from 12 whether or not the finish block rendered,
                // keeping frame identities stable for the renderer's diff.
                content.OpenComponent<PrintBadge>(12);
                content.AddComponentParameter(13, "Visible", PrintingService.IsPrintable(MakeItem!));
                content.AddAttribute(14, "ChildContent", (RenderFragment)(badge =>
                {
                    badge.OpenComponent<DelayButton>(15);
                    badge.AddComponentParameter(16, "Class", "ml-2");
                    badge.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PrintAsync));
                    badge.AddComponentParameter(18, "Variant", Variant.Filled);
                    badge.AddComponentParameter(19, "Size", Size.Large);
                    // The same IsPrintable result drives the badge's Visible parameter and this
                    // Disabled parameter, so they always agree within one render.
                    badge.AddComponentParameter(20, "Disabled", !PrintingService.IsPrintable(MakeItem!));
                    badge.AddAttribute(21, "ChildContent", (RenderFragment)(button =>
                    {
                        button.OpenComponent<MudIcon>(22);
                        button.AddComponentParameter(23, "Icon", PrintIcon);
                        button.CloseComponent();
                    }));
                    badge.CloseComponent();
                }));
                content.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // MakeItem must be set before initialization, since its Changed event is subscribed here
        // without a null check.
        MakeItem!.Changed += OnMakeItemChanged;
        foreach (var expoOrder in Order.ExpoOrders)
        {
            expoOrder.Changed += OnExpoOrderChanged;
        }
    }

    public override void Dispose()
    {
        // The item handler and the expo order handlers are removed in the same order they were
        // added, so no event reaches a disposed component.
        MakeItem!.Changed -= OnMakeItemChanged;
        foreach (var expoOrder in Order.ExpoOrders)
        {
            expoOrder.Changed -= OnExpoOrderChanged;
        }
        base.Dispose();
    }

    private void OnMakeItemChanged(IMakeItem makeItem, MakeItemChangeType changeType)
    {
        // Status changes go through ReRenderDebounced rather than ReRender, so a burst of status
        // events from the item or its expo orders takes the debounced path.
        if (changeType is MakeItemChangeType.Status)
        {
            ReRenderDebounced();
        }
    }

    private void OnExpoOrderChanged(IExpoOrder expoOrder, ExpoOrderChangeType change)
    {
        if (change == ExpoOrderChangeType.Status)
        {
            ReRenderDebounced();
        }
    }

    private async Task FinishAsync()
    {
        // The handler receives the whole item, and any exception it throws propagates through the
        // returned task to the EventCallback.
        await FinishMakeItemHandler.ExecuteAsync(MakeItem!);
    }

    private async Task PrintAsync()
    {
        await PrintingService.PrintAsync(MakeItem!);
    }
}
