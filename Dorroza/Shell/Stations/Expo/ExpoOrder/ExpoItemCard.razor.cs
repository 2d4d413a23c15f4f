/*
 * Renders one expo item as a card. The card has a timing bar or a spacer, then a row with the
 * quantity, an optional guest line and the name, then either a cancelled chip or review actions
 * wrapped in badges, and finally an optional modifier list. Background, elevation and text colour
 * come from small helpers that read the item's cancel flag, make status, expo-only flag and review
 * status, together with the order's release flag. Clicking the name row or the modifier list opens
 * the item details dialog. Modifiers are loaded once in OnInitialized, where the card also
 * subscribes to item and order change events; Dispose removes those subscriptions.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Chips;
using Dorroza.Shell.Components.Items;
using Dorroza.Shell.Resolvers;
using Dorroza.Shell.Stations.Expo.Models;
using Dorroza.Shell.Stations.Expo.ExpoItemDetails;
using Dorroza.Shell.Stations.Expo.ExpoOrder.Review;
using Dorroza.Shell.Constants;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Stations.Expo.Providers;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder;

public class ExpoItemCard : BaseComponent
{
    /// <summary>
    /// Raw SVG markup strings, passed verbatim as the Icon of the cancelled chip, the highlight
    /// badge and the rejection badge built below.
    /// </summary>
    private const string CancelledIcon = "<path d=\"M-618-1464H782v3600H-618zM0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.5 2 2 6.5 2 12s4.5 10 10 10 10-4.5 10-10S17.5 2 12 2zM4 12c0-4.4 3.6-8 8-8 1.8 0 3.5.6 4.9 1.7L5.7 16.9C4.6 15.5 4 13.8 4 12zm8 8c-1.8 0-3.5-.6-4.9-1.7L18.3 7.1C19.4 8.5 20 10.2 20 12c0 4.4-3.6 8-8 8z\"/>";
    private const string HighlightIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 17.27 18.18 21l-1.64-7.03L22 9.24l-7.19-.61L12 2 9.19 8.63 2 9.24l5.46 4.73L5.82 21z\"/>";
    private const string RejectedIcon = "<path d=\"M24 24H0V0h24v24z\" fill=\"none\"/><path d=\"M10.89 18.28l.57-2.89c.12-.59-.04-1.2-.42-1.66-.38-.46-.94-.73-1.54-.73H4v-1.08L6.57 6h8.09c.18 0 .34.16.34.34v7.84l-4.11 4.1M10 22l6.41-6.41c.38-.38.59-.89.59-1.42V6.34C17 5.05 15.95 4 14.66 4h-8.1c-.71 0-1.36.37-1.72.97l-2.67 6.150c-.11.25-.17.52-.17.8V13c0 1.1.9 2 2 2h5.5l-.92 4.65c-.05.22-.02.46.08.66.23.45.52.86.88 1.22L10 22zm10-7h2V4h-2c-.55 0-1 .45-1 1v9c0 .55.45 1 1 1z\"/>";

    [Parameter]
    public IExpoItem ExpoItem { get; set; } = null!;

    [Parameter]
    public IExpoOrder ExpoOrder { get; set; } = null!;

    /// <summary>
    /// This is evaluated again on every read, so each render asks the resolver afresh. The list it
    /// returns through out is discarded, and only the true/false result is used, as the outer
    /// badge's Visible flag.
    /// </summary>
    private bool _highlight
    {
        get
        {
            return ItemFormatResolver.HighlightItem(ExpoItem.OrderItem, out List<string> _);
        }
    }

    [Inject]
    private IExpoItemModifierProvider ExpoItemModifierProvider { get; set; } = null!;

    [Inject]
    private IOrderFormatter OrderFormatter { get; set; } = null!;

    [Inject]
    private IStateService StateService { get; set; } = null!;

    [Inject]
    private IItemFormatResolver ItemFormatResolver { get; set; } = null!;

    [Inject]
    private IMessageDialogService MessageDialogService { get; set; } = null!;

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    /// <summary>
    /// Starts as an empty array so Any() has something to test before OnInitialized runs. It is
    /// assigned only once, in OnInitialized, so later modifier changes on the same item do not
    /// appear until the component is created again.
    /// </summary>
    private IEnumerable<ExpoItemModifier> _modifiers = Array.Empty<ExpoItemModifier>();

    /// <summary>
    /// The tree is built by hand. Sequence numbers are fixed literals because Blazor's diff matches
    /// frames by sequence, so each call must keep its own number across renders, and every Open
    /// must be closed in nesting order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Style", GetStyle());
        builder.AddComponentParameter(2, "Class", "pa-0 justify-start");
        builder.AddComponentParameter(3, "Elevation", GetElevation());
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(paperContent =>
        {
            paperContent.OpenComponent<KonStack>(5);
            paperContent.AddComponentParameter(6, "Style", "width: 100%;");
            paperContent.AddComponentParameter(7, "Justify", (Justify?)Justify.SpaceBetween);
            paperContent.AddAttribute(8, "ChildContent", (RenderFragment)(stackContent =>
            {
                // When timing is hidden, a 4px empty div takes the bar's place so the row below
                // sits at the same offset either way.
                if (CurrentDevice.System.ItemTimingVisible)
                {
                    stackContent.OpenComponent<ItemProgressBar>(9);
                    stackContent.AddComponentParameter(10, "IsCancelled", ExpoItem.IsCanceled);
                    stackContent.AddComponentParameter(11, "IsApproved", IsApproved());
                    // For expo-only items this status comes from the release flag rather than
                    // MakeStatus; see GetStatus.
                    stackContent.AddComponentParameter(12, "Status", GetStatus());
                    stackContent.AddComponentParameter(13, "Height", 4);
                    stackContent.AddComponentParameter(14, "Duration", ExpoItem.TotalDuration);
                    stackContent.AddComponentParameter(15, "StartedTime", ExpoItem.StartedTime);
                    stackContent.CloseComponent();
                }
                else
                {
                    stackContent.AddMarkupContent(16, "<div style=\"height: 4px;\"></div>");
                }

                stackContent.OpenComponent<KonStack>(17);
                stackContent.AddComponentParameter(18, "Row", true);
                stackContent.AddComponentParameter(19, "Class", "ma-1 mr-2");
                stackContent.AddComponentParameter(20, "Style", "height: 44px;");
                stackContent.AddComponentParameter(21, "Justify", (Justify?)Justify.SpaceBetween);
                stackContent.AddComponentParameter(22, "AlignItems", (AlignItems?)AlignItems.Center);
                stackContent.AddComponentParameter(23, "StretchItems", (StretchItems?)StretchItems.Start);
                stackContent.AddAttribute(24, "ChildContent", (RenderFragment)(rowContent =>
                {
                    rowContent.OpenComponent<KonButton>(25);
                    rowContent.AddComponentParameter(26, "Variant", Variant.Text);
                    // The same OpenItemAsync handler is also wired to the modifier button further
                    // down, so either part of the card opens the details dialog.
                    rowContent.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenItemAsync));
                    rowContent.AddComponentParameter(28, "Ripple", false);
                    rowContent.AddComponentParameter(29, "Class", "pa-0 ma-0 mr-6");
                    // GetButtonStyle returns an empty string unless the item is ready, so in that
                    // case only the height is applied.
                    rowContent.AddComponentParameter(30, "Style", GetButtonStyle() + " height: 40px;");
                    rowContent.AddAttribute(31, "ChildContent", (RenderFragment)(buttonContent =>
                    {
                        buttonContent.OpenComponent<KonStack>(32);
                        buttonContent.AddComponentParameter(33, "Row", true);
                        buttonContent.AddComponentParameter(34, "Justify", (Justify?)Justify.SpaceBetween);
                        buttonContent.AddComponentParameter(35, "AlignItems", (AlignItems?)AlignItems.Center);
                        buttonContent.AddComponentParameter(36, "StretchItems", (StretchItems?)StretchItems.Start);
                        buttonContent.AddComponentParameter(37, "Class", "mr-2 truncate");
                        buttonContent.AddComponentParameter(38, "Style", "width: 100%;");
                        buttonContent.AddAttribute(39, "ChildContent", (RenderFragment)(labelContent =>
                        {
                            labelContent.OpenComponent<QuantityChip>(40);
                            labelContent.AddComponentParameter(41, "Quantity", ExpoItem.Quantity);
                            labelContent.AddComponentParameter(42, "Typo", Typo.body2);
                            labelContent.AddComponentParameter(43, "Color", GetQuantityColor());
                            labelContent.AddComponentParameter(44, "Size", Size.Medium);
                            labelContent.AddComponentParameter(45, "Class", "pa-2 ma-0 ml-1");
                            labelContent.CloseComponent();

                            labelContent.OpenComponent<KonStack>(47);
                            labelContent.AddComponentParameter(48, "Justify", (Justify?)Justify.FlexStart);
                            labelContent.AddComponentParameter(49, "AlignItems", (AlignItems?)AlignItems.Start);
                            labelContent.AddComponentParameter(50, "Class", "flex-1 d-flex ml-2");
                            labelContent.AddAttribute(51, "ChildContent", (RenderFragment)(textContent =>
                            {
                                // The guest line is added only when the formatter returns
                                // non-empty text. The formatter is called a second time inside the
                                // fragment to get the text it shows.
                                if (!string.IsNullOrEmpty(OrderFormatter.GetItemGuest(ExpoItem.OrderItem)))
                                {
                                    textContent.OpenComponent<MudText>(52);
                                    textContent.AddComponentParameter(53, "Typo", Typo.button);
                                    textContent.AddComponentParameter(54, "Style", "margin-bottom: -3px;");
                                    textContent.AddAttribute(55, "ChildContent", (RenderFragment)(guestContent =>
                                    {
                                        guestContent.AddContent(56, OrderFormatter.GetItemGuest(ExpoItem.OrderItem));
                                    }));
                                    textContent.CloseComponent();
                                }

                                textContent.OpenComponent<MudText>(57);
                                textContent.AddComponentParameter(58, "Typo", Typo.body2);
                                textContent.AddAttribute(59, "ChildContent", (RenderFragment)(nameContent =>
                                {
                                    nameContent.OpenElement(60, "b");
                                    nameContent.AddContent(61, ExpoItem.Name);
                                    nameContent.CloseElement();
                                }));
                                textContent.CloseComponent();
                            }));
                            labelContent.CloseComponent();
                        }));
                        buttonContent.CloseComponent();
                    }));
                    rowContent.CloseComponent();

                    // A cancelled item shows a chip in place of the ReviewActions component, so
                    // neither badge nor any review actions are rendered for it.
                    if (ExpoItem.IsCanceled)
                    {
                        rowContent.OpenComponent<KonChip<string>>(62);
                        rowContent.AddComponentParameter(63, "Class", "ml-2");
                        rowContent.AddComponentParameter(64, "Size", (Size?)Size.Small);
                        rowContent.AddComponentParameter(65, "Color", (Color?)Color.Dark);
                        rowContent.AddComponentParameter(66, "Icon", CancelledIcon);
                        rowContent.AddAttribute(67, "ChildContent", (RenderFragment)(chipContent =>
                        {
                            chipContent.AddContent(68, Resources.Cancelled);
                        }));
                        rowContent.CloseComponent();
                    }
                    else
                    {
                        // Two badges are nested around ReviewActions. The outer one, at top right,
                        // shows when _highlight is true. The inner one, at bottom right, shows
                        // only when the review status is Rejected. Both always stay in the tree
                        // and only toggle Visible.
                        rowContent.OpenComponent<MudBadge>(69);
                        rowContent.AddComponentParameter(70, "Icon", HighlightIcon);
                        rowContent.AddComponentParameter(71, "Bordered", true);
                        rowContent.AddComponentParameter(72, "Origin", Origin.TopRight);
                        rowContent.AddComponentParameter(73, "Visible", _highlight);
                        rowContent.AddComponentParameter(74, "Class", "highlight-item-badge");
                        rowContent.AddComponentParameter(75, "BadgeClass", "item-highlight-color");
                        rowContent.AddAttribute(76, "ChildContent", (RenderFragment)(badgeContent =>
                        {
                            badgeContent.OpenComponent<MudBadge>(77);
                            badgeContent.AddComponentParameter(78, "Icon", RejectedIcon);
                            badgeContent.AddComponentParameter(79, "Color", Color.Error);
                            badgeContent.AddComponentParameter(80, "Bordered", true);
                            badgeContent.AddComponentParameter(81, "Overlap", true);
                            badgeContent.AddComponentParameter(82, "Origin", Origin.BottomRight);
                            badgeContent.AddComponentParameter(83, "Visible", ExpoItem.OrderItem.OrderItemReview.Status == OrderItemReviewStatus.Rejected);
                            badgeContent.AddAttribute(84, "ChildContent", (RenderFragment)(reviewContent =>
                            {
                                reviewContent.OpenElement(85, "div");
                                reviewContent.AddAttribute(86, "style", "height: 40px;");
                                reviewContent.OpenComponent<ReviewActions>(87);
                                reviewContent.AddComponentParameter(88, "ExpoItem", ExpoItem);
                                reviewContent.AddComponentParameter(89, "ExpoOrder", ExpoOrder);
                                reviewContent.AddComponentParameter(90, "Compact", true);
                                reviewContent.CloseComponent();
                                reviewContent.CloseElement();
                            }));
                            badgeContent.CloseComponent();
                        }));
                        rowContent.CloseComponent();
                    }
                }));
                stackContent.CloseComponent();

                // The modifier list is rendered only when the provider returned at least one
                // modifier. Its negative top margin pulls it up under the name row.
                if (_modifiers.Any())
                {
                    stackContent.OpenComponent<KonButton>(91);
                    stackContent.AddComponentParameter(92, "Variant", Variant.Text);
                    stackContent.AddComponentParameter(93, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenItemAsync));
                    stackContent.AddComponentParameter(94, "Ripple", false);
                    stackContent.AddComponentParameter(95, "Class", "pa-0 pl-6");
                    stackContent.AddComponentParameter(96, "Style", GetButtonStyle() + " margin-top: -10px; margin-right: 60px; justify-content: left !important;");
                    stackContent.AddAttribute(97, "ChildContent", (RenderFragment)(modifierContent =>
                    {
                        modifierContent.OpenComponent<ExpoItemModifiers>(98);
                        modifierContent.AddComponentParameter(99, "Modifiers", _modifiers);
                        modifierContent.CloseComponent();
                    }));
                    stackContent.CloseComponent();
                }
            }));
            paperContent.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // ExpoItem and ExpoOrder must already be set here because they are dereferenced
        // immediately. Any subscription added here has to be removed again in Dispose.
        ExpoItem.Changed += OnItemChanged;
        ExpoOrder.Changed += OnOrderChanged;

        _modifiers = ExpoItemModifierProvider.GetExpoItemModifiers(ExpoItem.OrderItem);
    }

    /// <summary>
    /// Both handlers are removed before base cleanup so that the item and order events no longer
    /// hold delegates to this card after it is disposed.
    /// </summary>
    public override void Dispose()
    {
        ExpoItem.Changed -= OnItemChanged;
        ExpoOrder.Changed -= OnOrderChanged;

        base.Dispose();
    }

    private bool IsTimerVisible()
    {
        if (!CurrentDevice.System.ItemTimingVisible) return false;
        if (ExpoItem.IsExpoOnly) return false;
        if (ExpoItem.OrderItem.OrderItemReview.Status == OrderItemReviewStatus.Approved) return false;
        if (ExpoItem.MakeStatus == Status.Finished) return false;
        if (ExpoItem.TotalDuration == 0) return false;

        return ExpoItem.StartedTime.HasValue;
    }

    /// <summary>
    /// The checks run in priority order: cancelled, then approved, then ready, otherwise default.
    /// For example, an item that is both cancelled and approved takes the first branch, while a
    /// released, unreviewed, finished item gets the light green style with a success border.
    /// </summary>
    private string GetStyle()
    {
        string style = "position: relative; width: 100%; overflow: hidden; ";
        if (ExpoItem.IsCanceled) style += "background-color: var(--mud-palette-action-disabled-background);";
        else if (IsApproved()) style += "background-color: var(--mud-palette-action-disabled-background);";
        else if (IsReady()) style += "background-color: #effede; color: #20300f; border: 1px solid var(--mud-palette-success);";
        else style += "background-color: var(--mud-palette-background); border: 1px solid var(--mud-palette-divider);";

        return style;
    }

    private string GetButtonStyle()
    {
        string style = "";
        if (IsReady()) style += "color: #20300f;";
        return style;
    }

    /// <summary>
    /// All four conditions must hold. For example, an expo-only item on a released order is ready
    /// whatever its MakeStatus is. An item whose review status is anything other than None is never
    /// ready.
    /// </summary>
    private bool IsReady()
    {
        return ExpoOrder.IsReleased
            && ExpoItem.OrderItem.OrderItemReview.Status == OrderItemReviewStatus.None
            && !ExpoItem.IsCanceled
            && (ExpoItem.IsExpoOnly || ExpoItem.MakeStatus == Status.Finished);
    }

    private bool IsApproved()
    {
        return ExpoItem.OrderItem.OrderItemReview.Status == OrderItemReviewStatus.Approved;
    }

    /// <summary>
    /// The dialog receives the same item and order instances, no title, and the blurred options.
    /// The returned dialog reference is discarded, so the card neither waits for the dialog to
    /// close nor reads a result.
    /// </summary>
    private async Task OpenItemAsync()
    {
        DialogParameters<ExpoItemDetailsDialog> dialogParameters = new()
        {
            { x => x.ExpoItem, ExpoItem },
            { x => x.ExpoOrder, ExpoOrder }
        };

        await DialogService.ShowAsync<ExpoItemDetailsDialog>(title: null, parameters: dialogParameters, options: DialogConstants.OptionsBlurred);
    }

    /// <summary>
    /// Expo-only items map their IsReleased flag to a status: released gives Finished, otherwise
    /// InProgress. All other items pass MakeStatus through unchanged.
    /// </summary>
    private Status GetStatus()
    {
        if (ExpoItem.IsExpoOnly)
        {
            return ExpoItem.IsReleased
                ? Status.Finished
                : Status.InProgress;
        }

        return ExpoItem.MakeStatus;
    }

    /// <summary>
    /// Item changes request a debounced re-render unless the order is already finished; in that
    /// case the card keeps its last rendering.
    /// </summary>
    private void OnItemChanged(IExpoItem expoItem, ExpoItemChangeType change)
    {
        if (!ExpoOrder.IsFinished) // Dont not re-render finished items as they should not change anymore
        {
            ReRenderDebounced();
        }
    }

    /// <summary>
    /// Order events matter here only for expo-only items and only for ItemStatus changes, and that
    /// case re-renders immediately rather than debounced. For example, an ItemStatus change is
    /// ignored on a normal item, and any other change type is ignored on an expo-only item.
    /// </summary>
    private void OnOrderChanged(IExpoOrder expoOrder, ExpoOrderChangeType change)
    {
        if (change == ExpoOrderChangeType.ItemStatus && ExpoItem.IsExpoOnly) ReRender();
    }

    /// <summary>
    /// Elevation 2 is given only to items that are finished or expo-only and are neither cancelled
    /// nor approved. For example, an item with MakeStatus InProgress that is not expo-only and not
    /// approved gets 0.
    /// </summary>
    private int GetElevation()
    {
        if (ExpoItem.IsCanceled) return 0;
        if (ExpoItem.OrderItem.OrderItemReview.Status == OrderItemReviewStatus.Approved) return 0;
        if (ExpoItem.MakeStatus != Status.Finished && !ExpoItem.IsExpoOnly) return 0;
        return 2;
    }

    /// <summary>
    /// Approved items fall back to the default quantity colour. Every other review status,
    /// including a rejected or cancelled item, uses Tertiary.
    /// </summary>
    private Color GetQuantityColor()
    {
        if (ExpoItem.OrderItem.OrderItemReview.Status == OrderItemReviewStatus.Approved) return Color.Default;

        return Color.Tertiary;
    }
}
