/*
 * Shows an advance order's fields as a two-column label/value table inside a fixed-height,
 * vertically scrolling row. The fixed fields come first, then the integration id when it has a
 * value, then one row per extended-data entry. Every row is built through AddDetailRow.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.PhoneNumber;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Linq;

namespace Dorroza.Shell.Dialogs.AdvanceOrderDetails;

public class AdvanceOrderDetailsContainer : ComponentBase
{
    [Parameter]
    public AdvanceOrder Order { get; set; } = null!;

    [Inject]
    private IPhoneNumberParser PhoneNumberParser { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "AlignItems", (AlignItems?)AlignItems.Start);
        builder.AddComponentParameter(3, "Justify", (Justify?)Justify.SpaceEvenly);
        builder.AddComponentParameter(4, "StretchItems", (StretchItems?)StretchItems.All);
        // The fixed 500px height with overflow-y scroll keeps a long extended-data list from
        // growing the dialog; rows past that height scroll instead.
        builder.AddComponentParameter(5, "Style", "width: 100%; height: 500px; overflow-y: scroll;");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudSimpleTable>(7);
            stack.AddComponentParameter(8, "Bordered", false);
            stack.AddComponentParameter(9, "Elevation", 0);
            stack.AddComponentParameter(10, "Class", "ma-8");
            stack.AddAttribute(11, "ChildContent", (RenderFragment)(table =>
            {
                table.OpenElement(12, "tbody");

                // Each call passes its own fixed start sequence, which the helper uses as a region
                // number, so each row is diffed apart from the others.
                AddDetailRow(table, 13, Resources.Table, Order.Table);
                AddDetailRow(table, 22, Resources.Notifications, Order.SendGuestNotifications ? Resources.Yes : Resources.No);
                AddDetailRow(table, 31, Resources.Phone, PhoneNumberParser.Format(Order.Phone));
                AddDetailRow(table, 40, Resources.Employee, Order.Employee);
                AddDetailRow(table, 49, Resources.Channel, Order.SourceChannelName);
                AddDetailRow(table, 58, Resources.Id, Order.Id.ToString());
                AddDetailRow(table, 67, Resources.SourceId, Order.SourceId);
                AddDetailRow(table, 76, Resources.SourceChannelId, Order.SourceChannelId);
                AddDetailRow(table, 85, Resources.SourceChannel, Order.SourceChannelName);
                AddDetailRow(table, 94, Resources.SourceDeviceId, Order.SourceDeviceId);

                // A null or empty integration id produces no row at all rather than an empty cell.
                if (!string.IsNullOrEmpty(Order.IntegrationOrderId))
                    AddDetailRow(table, 102, Resources.IntegrationOrderId, Order.IntegrationOrderId);

                // Null and empty collections both skip the loop; the null check keeps Any from
                // throwing.
                if (Order.ExtendedData != null && Order.ExtendedData.Any())
                {
                    foreach (var entry in Order.ExtendedData)
                        AddDetailRow(table, 110, entry.Key, entry.Value);
                }

                table.CloseElement();
            }));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Opening a region makes the inner sequence numbers 0 to 6 local to it, so this one helper can
    /// be called many times on the same builder without the rows' frames clashing. The label is
    /// bold in the left cell and the value is right-aligned in the right cell; a null value leaves
    /// that cell empty.
    /// </summary>
    private static void AddDetailRow(RenderTreeBuilder builder, int sequence, string? label, object? value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "tr");
        builder.OpenElement(1, "td");
        builder.OpenElement(2, "b");
        builder.AddContent(3, label);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(4, "td");
        builder.AddAttribute(5, "style", "text-align: right;");
        builder.AddContent(6, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
