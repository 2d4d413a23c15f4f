/*
 * Renders the action row for a finished make item inside a MudBlazor dialog. In Normal station
 * mode it shows a recall button, and when station printing is shown it adds a print button inside
 * a badge. Recall sends a RecallItem command through the state service for the current station and
 * then closes the cascaded dialog, while print hands the item to the printing service. At
 * initialization the component subscribes to status changes on each expo order of Order and
 * removes those handlers on dispose. Each status change re-renders the row, so the recall and
 * print enabled states are recomputed.
 */
using Dorroza.Components.Device;
using Dorroza.Settings.Site;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Services;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Stations.Make.Dialogs;

public class FinishedItemActions : BaseComponent
{
    private const string RecallIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12.5 8c-2.65 0-5.05.99-6.9 2.6L2 7v9h9l-3.62-3.62c1.39-1.16 3.16-1.88 5.12-1.88 3.54 0 6.55 2.31 7.6 5.5l2.37-.78C21.08 11.03 17.15 8 12.5 8z\"/>";
    private const string PrintIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 8h-1V3H6v5H5c-1.66 0-3 1.34-3 3v6h4v4h12v-4h4v-6c0-1.66-1.34-3-3-3zM8 5h8v3H8V5zm8 12v2H8v-4h8v2zm2-2v-2H6v2H4v-4c0-.55.45-1 1-1h14c.55 0 1 .45 1 1v4h-2z\"/><circle cx=\"18\" cy=\"11.5\" r=\"1\"/>";

    [Parameter]
    public IMakeItem? MakeItem { get; set; }

    [Parameter]
    public IOrder Order { get; set; } = default!;

    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Inject]
    private IStateService StateService { get; set; } = default!;

    [Inject]
    private IPrintingService PrintingService { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A canceled item gets no actions at all: returning before any frame is opened leaves the
        // component's output empty. MakeItem must be set, because it is dereferenced here.
        if (MakeItem!.IsCanceled)
        {
            return;
        }

        // Sequence numbers are fixed literals so the renderer's diff can match frames across
        // renders. When the recall block is skipped outside Normal mode, frames 4 to 13 are simply
        // absent and the print badge still opens at 14, matching the same frame as before.
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "Spacing", 1);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            if (CurrentDevice.Settings.MakeStationMode == MakeStationMode.Normal)
            {
                content.OpenComponent<StateActionButton>(4);
                content.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Recall));
                content.AddComponentParameter(6, "Variant", Variant.Filled);
                // The lambda reads the live item each time it is evaluated, so it returns true
                // only once the recall has taken effect and the item is no longer finished.
                content.AddComponentParameter(7, "WaitForCondition", new Func<bool>(() => !MakeItem!.IsFinished));
                content.AddComponentParameter(8, "Color", Color.Default);
                content.AddComponentParameter(9, "Size", Size.Large);
                // Disabled is computed from CanRecall at render time, so it only changes when
                // something triggers a new render, such as an expo order status change.
                content.AddComponentParameter(10, "Disabled", !CanRecall());
                content.AddAttribute(11, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenComponent<MudIcon>(12);
                    button.AddComponentParameter(13, "Icon", RecallIcon);
                    button.CloseComponent();
                }));
                content.CloseComponent();
            }

            if (PrintingService.StationPrintVisible)
            {
                content.OpenComponent<PrintBadge>(14);
                // IsPrintable feeds both the badge's Visible parameter and the button's Disabled
                // parameter below, so the two always agree for a given render.
                content.AddComponentParameter(15, "Visible", PrintingService.IsPrintable(MakeItem!));
                content.AddAttribute(16, "ChildContent", (RenderFragment)(badge =>
                {
                    badge.OpenComponent<DelayButton>(17);
                    badge.AddComponentParameter(18, "Class", "ml-2");
                    badge.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Print));
                    badge.AddComponentParameter(20, "Variant", Variant.Filled);
                    badge.AddComponentParameter(21, "Size", Size.Large);
                    badge.AddComponentParameter(22, "Disabled", !PrintingService.IsPrintable(MakeItem!));
                    badge.AddAttribute(23, "ChildContent", (RenderFragment)(button =>
                    {
                        button.OpenComponent<MudIcon>(24);
                        button.AddComponentParameter(25, "Icon", PrintIcon);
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

        // Order must be set before initialization; each expo order it holds at that moment gets
        // the handler.
        foreach (var expoOrder in Order.ExpoOrders)
        {
            expoOrder.Changed += OnExpoOrderChanged;
        }
    }

    public override void Dispose()
    {
        // Handlers are removed from the expo orders present at dispose time, so status events stop
        // re-rendering this component once it leaves the tree.
        foreach (var expoOrder in Order.ExpoOrders)
        {
            expoOrder.Changed -= OnExpoOrderChanged;
        }
        base.Dispose();
    }

    private void OnExpoOrderChanged(IExpoOrder expoOrder, ExpoOrderChangeType change)
    {
        // Only status changes re-render; every other change type leaves the row as it is.
        if (change == ExpoOrderChangeType.Status)
        {
            ReRender();
        }
    }

    /// <summary>
    /// Checks run in order and the first failing one wins: a finished order, StartOnly mode or a
    /// closed current station each return false. Recall is allowed only when all three pass.
    /// </summary>
    private bool CanRecall()
    {
        if (Order.IsFinished)
        {
            return false;
        }

        if (CurrentDevice.Settings.MakeStationMode == MakeStationMode.StartOnly)
        {
            return false;
        }

        if (!CurrentStation.IsOpen)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns a task, so an exception from the state service is observed by the caller, and the
    /// dialog stays open if the call throws.
    /// </summary>
    private async Task Recall()
    {
        // The command names the item and the current station's settings number, so the recall is
        // tied to the station this dialog runs on.
        RecallItem command = new()
        {
            Item = MakeItem!.Id,
            Station = CurrentStation.Settings.Number,
        };
        await StateService.RecallMakeItemAsync(command);
        // Close runs only after the state service call completes, and the cascaded dialog instance
        // must be present or this line throws.
        MudDialog!.Close();
    }

    private async Task Print()
    {
        // Awaiting the printing call lets the EventCallback observe its completion and any
        // exception it raises.
        await PrintingService.PrintAsync(MakeItem!);
    }
}
