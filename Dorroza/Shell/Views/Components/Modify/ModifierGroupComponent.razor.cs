/*
 * Renders one modifier group as a grid of badged buttons with a header holding the group title, a
 * clear button and a min/max selection alert, and applies each button press to the underlying item
 * views. A press runs SelectModifierAsync, which prices the pick against the group's free
 * allowance, adds, bumps, lowers or clears the item's selected modifiers by the group's rules, and
 * may open a full-screen dialog for the item's own required modifier groups. Every change is
 * reported through ModifierGroupChanged with the same ModifierGroupView instance, which the
 * component mutates in place. In compact mode only the first MaxButtonCount buttons are drawn, and
 * an overflow button opens the whole group in a dialog whose result replaces the bound group.
 */
using Dorroza.Shell.Models.ModifyViews;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Services.Views;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Serilog;

namespace Dorroza.Shell.Views.Components.Modify;

public class ModifierGroupComponent : BaseComponent
{
    [Inject] public IModifierService          ModifierService  { get; set; } = null!;
    [Inject] public IModifyViewService        ModifyViewService  { get; set; } = null!;
    [Inject] public IDialogService            DialogService    { get; set; } = null!;

    [Parameter] public ModifierGroupView ModifierGroup { get; set; } = null!;
    /// <summary>
    /// When true the component is in compact mode: buttons are capped at MaxButtonCount with an
    /// overflow button, and the divider and fixed scroll height are left out.
    /// </summary>
    [Parameter] public bool HonorMaxButtonCount { get; set; } = false;
    /// <summary>
    /// Breadcrumb prefix for the nested dialog title; empty or null makes the item name the whole
    /// title.
    /// </summary>
    [Parameter] public string? Title { get; set; }
    
    [Parameter]
    public EventCallback<ModifierGroupView> ModifierGroupChanged { get; set; }
    
    /// <summary>
    /// Clears the modifiers on every item of the group, including ones hidden behind the overflow
    /// button, then notifies the parent.
    /// </summary>
    public async Task ClearAsync()
    {
        ModifierGroup.Items.ForEach(i => i.ClearModifiers());
        
        await ModifierGroupChanged.InvokeAsync(ModifierGroup);
    }

    /// <summary>
    /// Applies one button press to the item. The result depends on the Ingredient, QuantityAllowed
    /// and SelectionsAllowed flags and on whether the item is already selected. Afterwards it
    /// enforces single choice when Max is 1, opens the nested groups dialog when needed, and
    /// notifies the parent.
    /// </summary>
    public async Task SelectModifierAsync(ModifierGroupItemView item)
    {
        // A pick is free unless ShowPrice is set and it falls outside the free allowance. Example:
        // Free 3, WeightedCount 2, Weight 2 gives 4 > 3, so the item Price is charged. With Free
        // null every shown-price pick is charged.
        decimal price = 0.0m;
        if (item.ShowPrice) 
        {
            if (ModifierGroup.Free == null)
            {
                price = item.Price;
            }
            else if ((ModifierGroup.WeightedCount + item.Weight) > ModifierGroup.Free)
            {
                price = item.Price;
            }
        }
        
        // Ingredient presses toggle: a selected ingredient is cleared, an unselected one gets a
        // single modifier carrying the group's first No-type code, or null if the group has none.
        if (item.Ingredient)
        {
            if (item.Selected)
            {
                item.ClearModifiers();
            }
            else
            {
                item.Modifiers.Add(new SelectedModifierView { Quantity = 1, Price = price, ModifierCode = ModifierGroup.ModifierCodes.Where(i => i.Type == ModifierCodeViewType.No).FirstOrDefault() });
            }
        }
        else if (!ModifierGroup.QuantityAllowed)
        {
            if (item.Selected)
            {
                item.ClearModifiers();
            }
            else
            {
                item.Modifiers.Add(new SelectedModifierView { Quantity = 1, Price = price});
            }
        }
        else if ((ModifierGroup.QuantityAllowed))
        {
            // When more selections are allowed, a press on a selected item raises the quantity of
            // the entry with the same price. Free and charged picks therefore stay as separate
            // entries, e.g. one at price 0 and one at the item price.
            if (ModifierGroup.SelectionsAllowed)
            {
                if (item.Selected)
                {
                    if (item.Modifiers.Where(i => i.Price == price).Any())
                    {
                        item.Modifiers.Where(i => i.Price == price).FirstOrDefault()!.Quantity++;
                    }
                    else
                    {
                        item.Modifiers.Add(new SelectedModifierView { Quantity = 1, Price = price });
                    }
                }
                else
                {
                    item.Modifiers.Add(new SelectedModifierView { Quantity = 1, Price = price });
                }
            }
            else
            {
                // When no more selections are allowed, a press on a selected item removes from the
                // highest-priced entry first. Example: entries (1.50 × 2, 0 × 1) go to 1.50 × 1,
                // then the 1.50 entry is removed, then everything is cleared. An unselected item
                // is left unchanged here, and its button is disabled by the rule at the Disabled
                // attribute.
                if (item.Selected)
                {
                    if (item.Modifiers.OrderByDescending(i => i.Price).FirstOrDefault()!.Quantity  > 1)
                    {
                        item.Modifiers.OrderByDescending(i => i.Price).FirstOrDefault()!.Quantity--;
                    }
                    else if (item.Modifiers.Count() > 1)
                    {
                        item.Modifiers.Remove(item.Modifiers.OrderByDescending(i => i.Price).FirstOrDefault()!);
                    }
                    else
                    {
                        item.ClearModifiers();
                    }
                }
            }
        }

        //  
        //  Need to clear out any other selected items.
        //
        if (item.Selected && ModifierGroup.Max == 1) 
        {
            ModifierGroup.Items.Where(i => i.ItemId != item.ItemId).ToList().ForEach(i => i.ClearModifiers());
        }
        
        //  
        //  If the item has modifier groups required, we need to ask for them.
        //
        if (item.Selected)
        {
            if (item.HasModifierGroupsRequired)
            {
                // Nested groups are loaded only on the first need and kept on the item, so choices
                // made in the dialog survive reopening it.
                if (!item.ModifierGroups.Any())
                {
                    item.ModifierGroups = ModifyViewService.GetModifierGroupViewsForItem(item.ItemId);
                }
                
                var options = new DialogOptions { FullScreen = true, NoHeader = true}; 
                // Example: Title "Burger" and item "Cheese" give "Burger > Cheese".
                var parameters = new DialogParameters{ {"ModifierGroups", item.ModifierGroups}, {"Title", string.IsNullOrEmpty(Title) ? item.Name : $"{Title} > {item.Name}"} };
                // Waits for the dialog to close before notifying the parent, so the notification
                // includes the nested choices.
                await DialogService.Show<ModifierGroupsDialogComponent>("", parameters, options).Result;
            }
        }   
        
        await ModifierGroupChanged.InvokeAsync(ModifierGroup);
    }

    /// <summary>
    /// Opens the full group in a dialog. Only a non-cancelled result replaces the bound group and
    /// is passed up through ModifierGroupChanged, which is how the parent receives the new
    /// instance.
    /// </summary>
    public async Task ViewGroupAsync()
    {
        var options = new DialogOptions { FullScreen = true, NoHeader = true}; 
        var parameters = new DialogParameters{ {"ModifierGroup", ModifierGroup} }; 
        var result = await DialogService.Show<ModifierGroupDialogComponent>("", parameters, options).Result;
        if (!result.Canceled)
        {
            ModifierGroup = (ModifierGroupView)result.Data;
            await ModifierGroupChanged.InvokeAsync(ModifierGroup);
        }
    }

    /// <summary>
    /// Sequence numbers are fixed literals so that Blazor's diffing matches the same frames across
    /// renders. New frames need unused numbers, and the 59–98 range is taken here.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<div style=\"clear: both;\"></div>\n");
        builder.OpenComponent<MudStack>(1);
        builder.AddAttribute(2, "Row", true);
        builder.AddAttribute(3, "Justify", (Justify?)Justify.SpaceBetween);
        builder.AddAttribute(4, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddAttribute(5, "Class", "px-4");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildHeader);
        builder.CloseComponent();

        if (!HonorMaxButtonCount)
        {
            builder.OpenComponent<MudDivider>(59);
            builder.CloseComponent();
        }

        builder.OpenElement(60, "div");
        // In full mode the scroll area gets a fixed height, e.g. a content height of 600 gives
        // 546px. Compact mode leaves it unset.
        builder.AddAttribute(61, "style", !HonorMaxButtonCount ? $"height: {UIState.SystemDialogContentHeight - 54}px;" : "");
        builder.AddAttribute(62, "class", "scroll-y");
        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "mx-1 mt-1 mb-2");

        // Compact mode shows only the first MaxButtonCount items. Full mode shows all of them.
        foreach (var item in ModifierGroup.Items.Take(HonorMaxButtonCount ? ModifierGroup.MaxButtonCount : ModifierGroup.Items.Count))
        {
            builder.OpenComponent<BaseBadgedButton>(65);
            builder.AddAttribute(66, "TopRightBadgeColor", Color.Success);
            builder.AddAttribute(67, "TopRightBadgeContent", item.TotalQuantity.ToString());
            builder.AddAttribute(68, "TopRightBadgeVisible", item.TotalQuantity > 1);
            builder.AddAttribute(69, "BottomRightBadgeIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 19H5V5h7V3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.1 0 2-.9 2-2v-7h-2v7zM14 3v2h3.59l-9.83 9.83 1.41 1.41L19 6.41V10h2V3h-7z\"/>");
            builder.AddAttribute(70, "BottomRightBadgeColor", item.Color);
            builder.AddAttribute(71, "BottomRightBadgeVisible", item.HasModifierGroupsRequired);
            builder.AddAttribute(72, "TopLeftBadgeIcon", item.Icon);
            builder.AddAttribute(73, "TopLeftBadgeColor", item.CheckIconColor);
            builder.AddAttribute(74, "BottomLeftBadgeIcon", "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M9.68,13.69L12,11.93l2.31,1.76l-0.88-2.85L15.75,9h-2.84L12,6.19L11.09,9H8.25l2.31,1.84L9.68,13.69z M20,10 c0-4.42-3.58-8-8-8s-8,3.58-8,8c0,2.03,0.76,3.87,2,5.28V23l6-2l6,2v-7.72C19.24,13.87,20,12.03,20,10z M12,4c3.31,0,6,2.69,6,6 s-2.69,6-6,6s-6-2.69-6-6S8.69,4,12,4z\"/>");
            // This badge appears only for items weighing more than 1, which count more than once
            // against the free allowance.
            builder.AddAttribute(75, "BottomLeftBadgeVisible", item.Weight > 1);
            builder.AddAttribute(76, "BottomLeftBadgeColor", item.IconColor);
            // Unselected non-ingredient items are disabled once the group allows no more
            // selections. Selected ones stay enabled so they can be lowered or cleared.
            builder.AddAttribute(77, "Disabled", !item.Selected && !item.Ingredient && !ModifierGroup.SelectionsAllowed);
            builder.AddAttribute(78, "MudColor", item.Color);
            // Captures the loop variable, which in a foreach is a fresh variable on each pass, so
            // each button acts on its own item.
            builder.AddAttribute(79, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => SelectModifierAsync(item)));
            builder.AddAttribute(80, "Height", (int?)ModifierGroup.ModifierButtonHeight);
            builder.AddAttribute(81, "Width", (int?)ModifierGroup.ModifierButtonWidth);
            builder.AddAttribute(82, "Style", "margin: 2px; margin-bottom: 6px;");
            builder.AddAttribute(83, "FontSize", (int?)ModifierGroup.ModifierButtonFontSize);
            builder.AddAttribute(84, "ChildContent", (RenderFragment)(content => content.AddContent(85, item.Name)));
            builder.CloseComponent();
        }

        // The overflow button appears only in compact mode when some items are hidden.
        if (ModifierGroup.Items.Count > ModifierGroup.MaxButtonCount && HonorMaxButtonCount)
        {
            // Its badge totals the quantities on the hidden items. Example: 10 items with
            // MaxButtonCount 6 sums the modifier quantities of the last 4.
            var hiddenQuantity = ModifierGroup.Items.TakeLast(ModifierGroup.Items.Count - ModifierGroup.MaxButtonCount).Sum(i => i.Modifiers.Sum(x => x.Quantity));

            builder.OpenComponent<BaseBadgedButton>(86);
            builder.AddAttribute(87, "TopRightBadgeColor", Color.Primary);
            builder.AddAttribute(88, "TopRightBadgeContent", hiddenQuantity.ToString());
            builder.AddAttribute(89, "TopRightBadgeVisible", hiddenQuantity > 0);
            builder.AddAttribute(90, "MudColor", Color.Dark);
            builder.AddAttribute(91, "Height", (int?)ModifierGroup.ModifierButtonHeight);
            builder.AddAttribute(92, "Width", (int?)40);
            builder.AddAttribute(93, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => ViewGroupAsync()));
            builder.AddAttribute(94, "Style", "margin: 1px; margin-bottom: 6px;");
            builder.AddAttribute(95, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudIcon>(96);
                content.AddAttribute(97, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 10c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm12 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm-6 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>");
                content.AddAttribute(98, "Class", "ma-0");
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Lays out title, spacer, clear button and selection alert in a row inside the header stack.
    /// </summary>
    private void BuildHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudElement>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildTitle);
        builder.CloseComponent();
        builder.AddMarkupContent(14, "   \n    ");
        builder.OpenComponent<MudSpacer>(15);
        builder.CloseComponent();
        builder.AddMarkupContent(16, "\n     ");
        builder.OpenComponent<MudElement>(17);
        builder.AddAttribute(18, "ChildContent", (RenderFragment)BuildClearButton);
        builder.CloseComponent();
        builder.AddMarkupContent(27, "\n    ");
        builder.OpenComponent<MudElement>(28);
        builder.AddAttribute(29, "Style", "padding-top: 4px;");
        builder.AddAttribute(30, "ChildContent", (RenderFragment)BuildSelectionAlert);
        builder.CloseComponent();
    }

    private void BuildTitle(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(9);
        builder.AddAttribute(10, "Style", "margin: 8px 0; font-weight: bold;");
        builder.AddAttribute(11, "Typo", Typo.body1);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(content =>
            content.AddContent(13, string.IsNullOrEmpty(ModifierGroup.Prompt) ? ModifierGroup.Name : ModifierGroup.Prompt)));
        builder.CloseComponent();
    }

    private void BuildClearButton(RenderTreeBuilder builder)
    {
        // The clear button is shown only while some item in the group holds a quantity above zero.
        if (ModifierGroup.Items.Sum(i => i.Modifiers.Sum(x => x.Quantity)) > 0)
        {
            builder.OpenComponent<MudIconButton>(19);
            builder.AddAttribute(20, "Class", "px-4");
            builder.AddAttribute(21, "DropShadow", false);
            builder.AddAttribute(22, "Ripple", false);
            builder.AddAttribute(23, "Variant", Variant.Outlined);
            builder.AddAttribute(24, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>");
            builder.AddAttribute(25, "Size", Size.Small);
            builder.AddAttribute(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => ClearAsync()));
            builder.CloseComponent();
        }
    }

    private void BuildSelectionAlert(RenderTreeBuilder builder)
    {
        // Min takes precedence over Max. The alert turns from Warning to Success once the minimum
        // is met, and from Info to Success for the maximum. A group with neither shows no alert.
        if (ModifierGroup.Min > 0)
        {
            if (ModifierGroup.MinimumSatisfied)
            {
                BuildAlert(builder, 31, Severity.Success, Dorroza.Shell.Resources.Modify.RequiredToSelect, ModifierGroup.Min);
            }
            else
            {
                BuildAlert(builder, 38, Severity.Warning, Dorroza.Shell.Resources.Modify.RequiredToSelect, ModifierGroup.Min);
            }
        }
        else if (ModifierGroup.Max > 0)
        {
            if (ModifierGroup.MaximumSatisfied)
            {
                BuildAlert(builder, 45, Severity.Success, Dorroza.Shell.Resources.Modify.SelectUpTo, ModifierGroup.Max);
            }
            else
            {
                BuildAlert(builder, 52, Severity.Info, Dorroza.Shell.Resources.Modify.SelectUpTo, ModifierGroup.Max);
            }
        }
    }

    /// <summary>
    /// Uses seven consecutive sequence numbers from the given start. The callers start 7 apart (31,
    /// 38, 45, 52), so their ranges never overlap and the last one ends at 58.
    /// </summary>
    private static void BuildAlert(RenderTreeBuilder builder, int sequence, Severity severity, string text, int? count)
    {
        builder.OpenComponent<MudAlert>(sequence);
        builder.AddAttribute(sequence + 1, "Dense", true);
        builder.AddAttribute(sequence + 2, "Severity", severity);
        builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(sequence + 4, text);
            content.AddContent(sequence + 5, " ");
            // A null count renders as nothing after the text.
            content.AddContent(sequence + 6, (object?)count);
        }));
        builder.CloseComponent();
    }
}
