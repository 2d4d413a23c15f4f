/*
 * Shows at most one status chip for an order item, chosen in a fixed order. A cancelled chip wins
 * first. Next comes a rejection chip labelled with the rejection reason. Last comes an overdue
 * chip, shown only when the item has a start time, the predicted duration is positive and the
 * device's item timing is visible. If none of these applies, nothing renders. GetReason turns the
 * review's optional reason id into display text, using the settings lookup or the generic rejected
 * text.
 */
using Dorroza.Components.Device;
using Dorroza.Device.Services;
using Dorroza.Settings.Site;
using Dorroza.Shell.Extensions;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Items;

/// <summary>
/// An item chip
/// </summary>
public class ItemChips : BaseComponent
{
    /// <summary>
    /// The order.
    /// </summary>
    [Parameter]
    public IOrderItemReview Review { get; set; }

    /// <summary>
    /// Whether the item is cancelled.
    /// </summary>
    [Parameter]
    public bool Cancelled { get; set; }

    /// <summary>
    /// Predicted duration for when the item was first confirmed
    /// </summary>
    [Parameter]
    public int PredictedDuration { get; set; }

    /// <summary>
    /// The item's started time.
    /// </summary>
    [Parameter]
    public DateTimeOffset? StartedTime { get; set; }

    /// <summary>
    /// The fragment.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
{
 // Cancelled is tested before Review, so a cancelled item never shows a rejection or timing chip,
 // and Review is not read in that case.
 if (Cancelled)
{
__builder.OpenComponent<Dorroza.Components.Device.KonChip<string>>(0);
__builder.AddComponentParameter(1, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<MudBlazor.Size>>(MudBlazor.Size.Small));
__builder.AddComponentParameter(2, "Class", (object)"pa-4 rounded-pill");
__builder.AddComponentParameter(3, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<MudBlazor.Color>>(MudBlazor.Color.Dark));
__builder.AddComponentParameter(4, "Icon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)("<path d=\"M-618-1464H782v3600H-618zM0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.5 2 2 6.5 2 12s4.5 10 10 10 10-4.5 10-10S17.5 2 12 2zM4 12c0-4.4 3.6-8 8-8 1.8 0 3.5.6 4.9 1.7L5.7 16.9C4.6 15.5 4 13.8 4 12zm8 8c-1.8 0-3.5-.6-4.9-1.7L18.3 7.1C19.4 8.5 20 10.2 20 12c0 4.4-3.6 8-8 8z\"/>")));
__builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
               // The chip text is the localized cancelled label, not anything taken from the
               // review.
               __builder2.AddContent(6, Resources.Cancelled);
}
));
__builder.CloseComponent();
}
else if (Review.Status == OrderItemReviewStatus.Rejected)
{
// Reached only for items that are not cancelled, so Review must be non-null whenever Cancelled is
// false.
__builder.OpenComponent<Dorroza.Components.Device.KonChip<string>>(7);
__builder.AddComponentParameter(8, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<MudBlazor.Size>>(MudBlazor.Size.Small));
__builder.AddComponentParameter(9, "Class", (object)"pa-4 rounded-pill");
__builder.AddComponentParameter(10, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<MudBlazor.Color>>(MudBlazor.Color.Error));
__builder.AddComponentParameter(11, "Variant", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<MudBlazor.Variant>>(MudBlazor.Variant.Filled));
__builder.AddComponentParameter(12, "Icon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15 3H6c-.83 0-1.54.5-1.84 1.22l-3.02 7.05c-.09.23-.14.47-.14.73v2c0 1.1.9 2 2 2h6.31l-.95 4.57-.03.32c0 .41.17.79.44 1.06L9.83 23l6.59-6.59c.36-.36.58-.86.58-1.41V5c0-1.1-.9-2-2-2zm4 0v12h4V3h-4z\"/>")));
__builder.AddAttribute(13, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
               // The label is resolved on every render through GetReason, so it picks up the
               // reason's current name.
               __builder2.AddContent(14, GetReason(Review.Reason));
}
));
__builder.CloseComponent();
}
else if (StartedTime.HasValue && PredictedDuration > 0
         && CurrentDevice.System.ItemTimingVisible)
{
// This branch requires StartedTime.HasValue, so StartedTime.Value in the parameters below always
// has a value. A PredictedDuration of zero or less shows no chip at all.
__builder.OpenComponent<Dorroza.Shell.Components.Chips.ItemOverdueChip>(15);
__builder.AddComponentParameter(16, "PredictedDuration", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(PredictedDuration));
__builder.AddComponentParameter(17, "StartedTime", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTimeOffset>(StartedTime.Value));
__builder.CloseComponent();
}
}

    #region Support Methods

    /// <summary>
    /// A null id, or an id the settings service does not resolve to a Reason, gives the generic
    /// rejected text. With includeInactive set, a reason that has since been deactivated still
    /// shows its own name. For example, an id that resolves returns that reason's Name, while null
    /// returns Resources.Rejected.
    /// </summary>
    private string GetReason(int? id)
    {
        if (id is not null)
        {
            if (SettingsService.GetReason((int)id, includeInactive: true) is Reason reason)
            {
                return reason.Name;
            }
        }

        return Resources.Rejected;
    }
    #endregion
}
