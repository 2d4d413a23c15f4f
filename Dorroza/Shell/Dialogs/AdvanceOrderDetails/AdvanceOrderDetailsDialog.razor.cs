/*
 * Builds the advance-order details dialog: a header with the order name and source channel, a
 * status chip, and three tabs for the order's items, its fields and its timing. Each tab delegates
 * to its own container component. The Items tab receives Order.Items, and the other two receive
 * the Order parameter itself. The action row puts AdvanceOrderActionsContainer on the left and a
 * Close button on the right. Close ends only this dialog through the cascaded instance, while the
 * release and cancel actions inside the actions container call CancelAll themselves.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Components.Chips;
using Dorroza.Shell.Handlers;
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Dialogs.AdvanceOrderDetails;

public class AdvanceOrderDetailsDialog : ComponentBase
{
    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

    /// <summary>
    /// Supplied when this component is shown through MudBlazor's dialog service; Close depends on
    /// it being set.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter]
    public AdvanceOrder Order { get; set; } = null!;

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    [Inject]
    private IOrderingService OrderingService { get; set; } = null!;

    /// <summary>
    /// Sequence numbers are fixed literals tied to each call site so the renderer can diff frames
    /// between renders; gaps between them have no effect.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Fully qualified because inside this class the bare name MudDialog resolves to the
        // cascaded property, not to the MudBlazor component type.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Style", "width: 900px;");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<KonStack>(3);
            content.AddComponentParameter(4, "Row", true);
            content.AddComponentParameter(5, "Style", "width: 100%;");
            content.AddComponentParameter(6, "Justify", (Justify?)Justify.SpaceBetween);
            content.AddComponentParameter(7, "AlignItems", (AlignItems?)AlignItems.Center);
            content.AddAttribute(8, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudText>(9);
                header.AddComponentParameter(10, "Typo", Typo.h6);
                header.AddAttribute(11, "ChildContent", (RenderFragment)(title =>
                {
                    // The title is the localized label, a literal space, then the order name in
                    // bold, all inside one MudText.
                    title.AddContent(12, Resources.AdvanceOrderDetails);
                    title.AddContent(13, " ");
                    title.OpenElement(14, "b");
                    title.AddContent(15, Order.Name);
                    title.CloseElement();
                }));
                header.CloseComponent();

                header.OpenComponent<MudText>(17);
                header.AddComponentParameter(18, "Typo", Typo.body1);
                header.AddAttribute(19, "ChildContent", (RenderFragment)(channel =>
                {
                    channel.OpenElement(20, "b");
                    // With SpaceBetween on this row, the channel name sits at the right end of the
                    // header, opposite the title.
                    channel.AddContent(21, Order.SourceChannelName);
                    channel.CloseElement();
                }));
                header.CloseComponent();
            }));
            content.CloseComponent();

            content.OpenComponent<KonStack>(23);
            content.AddComponentParameter(24, "Row", true);
            content.AddComponentParameter(25, "Style", "width: 100%;");
            content.AddComponentParameter(26, "AlignItems", (AlignItems?)AlignItems.Center);
            // FlexEnd pushes the status chip to the right edge, and mb-4 leaves space above the
            // tabs.
            content.AddComponentParameter(27, "Justify", (Justify?)Justify.FlexEnd);
            content.AddComponentParameter(28, "Class", "mb-4");
            content.AddAttribute(29, "ChildContent", (RenderFragment)(status =>
            {
                status.OpenComponent<AdvanceOrderStatusChip>(30);
                // The chip gets only the status value as of this render.
                status.AddComponentParameter(31, "Status", Order.Status);
                status.CloseComponent();
            }));
            content.CloseComponent();

            content.OpenComponent<MudTabs>(33);
            content.AddComponentParameter(34, "Elevation", 2);
            content.AddComponentParameter(35, "Rounded", true);
            content.AddComponentParameter(36, "Border", true);
            content.AddComponentParameter(37, "ApplyEffectsToContainer", true);
            content.AddComponentParameter(38, "SliderColor", Color.Dark);
            content.AddAttribute(39, "ChildContent", (RenderFragment)(tabs =>
            {
                tabs.OpenComponent<MudTabPanel>(40);
                tabs.AddComponentParameter(41, "Text", Resources.Items);
                // The badge shows the item count as text. Order.Items must be non-null here, or
                // building the tab throws.
                tabs.AddComponentParameter(42, "BadgeData", Order.Items.Count.ToString());
                tabs.AddComponentParameter(43, "BadgeColor", Color.Dark);
                tabs.AddAttribute(44, "ChildContent", (RenderFragment)(panel =>
                {
                    panel.OpenComponent<AdvanceOrderItemsContainer>(45);
                    panel.AddComponentParameter(46, "Items", Order.Items);
                    panel.CloseComponent();
                }));
                tabs.CloseComponent();

                tabs.OpenComponent<MudTabPanel>(48);
                tabs.AddComponentParameter(49, "Text", Resources.Details);
                tabs.AddAttribute(50, "ChildContent", (RenderFragment)(panel =>
                {
                    panel.OpenComponent<AdvanceOrderDetailsContainer>(51);
                    panel.AddComponentParameter(52, "Order", Order);
                    panel.CloseComponent();
                }));
                tabs.CloseComponent();

                tabs.OpenComponent<MudTabPanel>(54);
                tabs.AddComponentParameter(55, "Text", Resources.Timing);
                tabs.AddAttribute(56, "ChildContent", (RenderFragment)(panel =>
                {
                    panel.OpenComponent<AdvanceOrderTimingContainer>(57);
                    panel.AddComponentParameter(58, "Order", Order);
                    panel.CloseComponent();
                }));
                tabs.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(59, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<KonStack>(60);
            actions.AddComponentParameter(61, "Row", true);
            actions.AddComponentParameter(62, "Style", "width: 100%;");
            actions.AddComponentParameter(63, "Justify", (Justify?)Justify.SpaceBetween);
            actions.AddAttribute(64, "ChildContent", (RenderFragment)(row =>
            {
                // The div makes the actions container a single item in the SpaceBetween row. It
                // stays in place even when the container renders no buttons, so the Close button
                // still sits at the right end.
                row.OpenElement(65, "div");
                row.OpenComponent<AdvanceOrderActionsContainer>(66);
                row.AddComponentParameter(67, "Order", Order);
                row.CloseComponent();
                row.CloseElement();

                row.OpenComponent<DialogActionButton>(69);
                row.AddComponentParameter(70, "StartIcon", CloseIcon);
                row.AddComponentParameter(71, "Color", Color.Dark);
                row.AddComponentParameter(72, "OnClick", EventCallback.Factory.Create(this, Close));
                row.AddAttribute(73, "ChildContent", (RenderFragment)(label => label.AddContent(74, Resources.Close)));
                row.CloseComponent();
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Closes only this dialog instance and leaves the order unchanged.
    /// </summary>
    private void Close() => MudDialog.Close();
}
