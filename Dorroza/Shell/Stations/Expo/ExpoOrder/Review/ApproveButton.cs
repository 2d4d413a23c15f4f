/*
 * Toggles the review approval of one expo item and shows its current approval state. It renders
 * one of four variants: a compact icon button or a full labeled button, each in an approved or a
 * not-approved form. A click calls the state service to clear an approval or to grant one. Each
 * variant hands the button a WaitForCondition: the approval state the click is expected to
 * produce. The component subscribes to the item's Changed event and re-renders only on review
 * status changes. Approval is always read live from ExpoItem.OrderItem.OrderItemReview, so those
 * must be non-null.
 */
using Dorroza.Shell.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Services = Dorroza.State.Services;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder.Review;

public class ApproveButton : BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Render the compact version
        if (Compact)
        {
            // The approved and not-approved branches differ only in WaitForCondition and
            // ProcessingIcon; color and icon come from the helper methods.
            if (IsApproved())
            {
                __builder.OpenComponent<Shell.Components.Buttons.StateActionIconButton>(0);
                // When the item is already approved, a click resets it, so the expected outcome is
                // not approved, the inverse of IsApproved.
                __builder.AddComponentParameter(1, "WaitForCondition", (Func<bool>)(() => !IsApproved()));
                __builder.AddComponentParameter(2, "Icon", Icon());
                // This is the same icon Icon() returns for the not-approved state, which is the
                // state the click leads to.
                __builder.AddComponentParameter(3, "ProcessingIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m0-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2z\"/>");
                __builder.AddComponentParameter(4, "Color", IconButtonColor());
                __builder.AddComponentParameter(5, "Size", Size.Large);
                __builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
                __builder.AddComponentParameter(7, "Class", "pa-0");
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<Shell.Components.Buttons.StateActionIconButton>(8);
                // When the item is not approved, a click approves it, so the method group
                // IsApproved itself is the condition to wait for.
                __builder.AddComponentParameter(9, "WaitForCondition", (Func<bool>)IsApproved);
                __builder.AddComponentParameter(10, "Icon", Icon());
                // This is the same icon Icon() returns for the approved state.
                __builder.AddComponentParameter(11, "ProcessingIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.11 0 2-.9 2-2V5c0-1.1-.89-2-2-2zm-9 14l-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>");
                __builder.AddComponentParameter(12, "Color", IconButtonColor());
                __builder.AddComponentParameter(13, "Size", Size.Large);
                __builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
                __builder.AddComponentParameter(15, "Class", "pa-0");
                __builder.CloseComponent();
            }
        }
        // Render the full version
        else
        {
            if (IsApproved())
            {
                __builder.OpenComponent<Dorroza.Shell.Components.Buttons.StateActionButton>(16);
                // Same inverse condition as in the compact approved branch.
                __builder.AddComponentParameter(17, "WaitForCondition", (Func<bool>)(() => !IsApproved()));
                __builder.AddComponentParameter(18, "StartIcon", Icon());
                __builder.AddComponentParameter(19, "Variant", MudBlazor.Variant.Filled);
                __builder.AddComponentParameter(20, "Color", ButtonColor());
                __builder.AddComponentParameter(21, "Size", Size.Large);
                __builder.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
                __builder.AddComponentParameter(23, "Style", "width: 130px;");
                __builder.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    // Both full-variant branches show the same Approved label; only the color and
                    // the start icon signal whether the approval is in effect.
                    __builder2.AddContent(25, Resources.Approved);
                }));
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<Dorroza.Shell.Components.Buttons.StateActionButton>(26);
                __builder.AddComponentParameter(27, "WaitForCondition", (Func<bool>)IsApproved);
                __builder.AddComponentParameter(28, "StartIcon", Icon());
                __builder.AddComponentParameter(29, "Variant", MudBlazor.Variant.Filled);
                __builder.AddComponentParameter(30, "Color", ButtonColor());
                __builder.AddComponentParameter(31, "Size", Size.Large);
                __builder.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
                __builder.AddComponentParameter(33, "Style", "width: 130px;");
                __builder.AddAttribute(34, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddContent(35, Resources.Approved);
                }));
                __builder.CloseComponent();
            }
        }
    }

    #region Parameters

    [Parameter]
    public Dorroza.State.IExpoItem ExpoItem { get; set; } = null!;
    [Parameter]
    public bool Compact { get; set; } = false;
    #endregion

    #region Implementation

    /// <summary>
    /// Priority order: approved gives Dark; otherwise an expo-only item or one whose make status is
    /// Finished gives Success; anything else gives Default. For example, a not-approved item still
    /// being made with IsExpoOnly false renders Default.
    /// </summary>
    private Color IconButtonColor()
    {
        if (IsApproved())
            return Color.Dark;
        if (ExpoItem.IsExpoOnly || ExpoItem.MakeStatus == Dorroza.State.Status.Finished)
            return Color.Success;
        return Color.Default;
    }
    /// <summary>
    /// Applies exactly the same rules as IconButtonColor, for the full-size button.
    /// </summary>
    private Color ButtonColor()
    {
        if (IsApproved())
            return Color.Dark;
        if (ExpoItem.IsExpoOnly || ExpoItem.MakeStatus == Dorroza.State.Status.Finished)
            return Color.Success;
        return Color.Default;
    }
    /// <summary>
    /// Returns one SVG path for the not-approved state and another for the approved state; the
    /// ProcessingIcon values in the render tree reuse these two strings.
    /// </summary>
    private string Icon()
    {
        if (!IsApproved())
            return "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m0-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2z\"/>";
        return "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.11 0 2-.9 2-2V5c0-1.1-.89-2-2-2zm-9 14l-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";
    }
    #endregion

    #region Event Handlers

    protected override void OnInitialized()

    {
        base.OnInitialized();
        // Must be paired with the removal in Dispose, so the item does not keep calling a disposed
        // component.
        ExpoItem.Changed += ExpoItem_Changed;
    }
    public override void Dispose()
    {
        ExpoItem.Changed -= ExpoItem_Changed;
        base.Dispose();
    }
    /// <summary>
    /// Only ReviewStatusChanged triggers a re-render; other change types are ignored here, even
    /// though they could affect the color through MakeStatus.
    /// </summary>
    private void ExpoItem_Changed(Dorroza.State.IExpoItem expoItem, Dorroza.State.ExpoItemChangeType change)
    {
        if (change == Dorroza.State.ExpoItemChangeType.ReviewStatusChanged)
            ReRender();
    }
    #endregion


    #region Implementation

    /// <summary>
    /// Uses null-forgiving operators, so an item without an OrderItem or an OrderItemReview throws
    /// a NullReferenceException wherever approval is checked, including during rendering.
    /// </summary>
    private bool IsApproved() => ExpoItem.OrderItem!.OrderItemReview!.Status == Dorroza.State.OrderItemReviewStatus.Approved;

    #endregion

    #region Event Handlers

    /// <summary>
    /// Toggle logic: the current approval state decides whether the click clears the approval or
    /// grants it.
    /// </summary>
    private async Task OnClick()
    {
        if (IsApproved())
            await ResetAsync();
        else
            await ApproveAsync();
    }
    #endregion

    #region Injected

    [Inject]
    private Dorroza.State.Services.IStateService StateService { get; set; } = null!;

    #endregion

    #region Implementation

    /// <summary>
    /// Builds the request from the expo order id, the item id, the item's order and the current
    /// station number, then asks the service to clear the review.
    /// </summary>
    private async Task ResetAsync()
    {
        // Create this service request
        var serviceRequest = new Dorroza.State.Services.ExpoItem
        {
            ExpoOrder = ExpoItem.ExpoOrder.Id,
            Item = ExpoItem.Id,
            Order = ExpoItem.Order,
            Station = CurrentStation.Settings.Number
        };
        // The service result is not used; the button shows the new state only after the item
        // raises ReviewStatusChanged.
        await StateService.ClearExpoItemReviewAsync(serviceRequest);
    }
    /// <summary>
    /// Builds the same request shape as ResetAsync but calls the approve operation.
    /// </summary>
    private async Task ApproveAsync()
    {
        // Create this service request
        var serviceRequest = new Dorroza.State.Services.ExpoItem
        {
            ExpoOrder = ExpoItem.ExpoOrder.Id,
            Item = ExpoItem.Id,
            Order = ExpoItem.Order,
            Station = CurrentStation.Settings.Number
        };
        // As with the reset, the displayed state refreshes through the item's Changed event, not
        // through this call.
        await StateService.ApproveExpoItemReviewAsync(serviceRequest);
    }


    #endregion
}
