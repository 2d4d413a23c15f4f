/*
 * Builds a display model of a menu from the settings and then overlays live state for the current
 * order. GetMenuView looks the menu up by id and copies its categories, items and options into
 * view objects. It then passes the view through HydrateMenu, which recomputes stock availability,
 * the ordered flags and visibility. HydrateMenu is public and can be called again on an existing
 * view to update it in place.
 */
using Dorroza.Ordering.State;
using Dorroza.Shell.Models.MenuViews;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Shell.Services.Views;

public class MenuViewService : IMenuViewService
{
    private readonly ISettingsService settingsService;
    private readonly IModifierService modifierService;
    private readonly IOrderingState orderingState;

    public MenuViewService(
        ISettingsService settingsService,
        IModifierService modifierService,
        IOrderingState orderingState)
    {
        this.settingsService = settingsService;
        this.modifierService = modifierService;
        this.orderingState = orderingState;
    }

    public MenuView GetMenuView(Guid menuId, IOrder order, string filter, string search)
    {
        // A menu id with no settings entry raises an exception before any mapping starts.
        Dorroza.Shell.TemporarySettings.Menu menu = settingsService.GetMenu(menuId);

        if (menu == null)
            throw new Exception();

        MenuView menuView = MapToMenuView(menu);
        menuView = HydrateMenu(menuView, order, filter, search);

        return menuView;
    }

    /// <summary>
    /// Copies the menu tree category by category and item by item, keeping the settings order. The
    /// required-modifier flag is computed only here, once per item and per option. Availability is
    /// also set here, but HydrateMenu reads it again from the ordering state.
    /// </summary>
    private MenuView MapToMenuView(Dorroza.Shell.TemporarySettings.Menu menu)
    {
        MenuView menuView = new MenuView
        {
            Id = menu.Id,
            Name = menu.Name
        };

        foreach (MenuCategory category in menu.Categories)
        {
            MenuCategoryView categoryView = new MenuCategoryView
            {
                Id = category.Id,
                Name = category.Name,
            };

            foreach (MenuItem item in category.Items)
            {
                MenuItemView itemView = new MenuItemView
                {
                    Id = item.Id,
                    Name = item.Name,
                    Price = item.Price,
                    ItemId = item.ItemId,
                    HasRequiredModifiers = modifierService.ItemHasRequiredModifiers(item.ItemId),
                    Availability = GetAvailabilityView(item.ItemId)
                };

                foreach (MenuItemOption option in item.Options)
                {
                    MenuItemOptionView optionView = new MenuItemOptionView
                    {
                        Name = option.Name,
                        Price = option.Price,
                        ItemId = option.ItemId,
                        HasRequiredModifiers = modifierService.ItemHasRequiredModifiers(option.ItemId),
                        Availability = GetAvailabilityView(option.ItemId)
                    };

                    itemView.Options.Add(optionView);
                }

                categoryView.Items.Add(itemView);
            }

            menuView.Categories.Add(categoryView);
        }

        return menuView;
    }

    private MenuItemAvailabilityView GetAvailabilityView(Guid itemId)
    {
        // An item the ordering state does not track gets a default availability view.
        IItem orderingItem = orderingState.GetItem(itemId);

        if (orderingItem != null)
        {
            // Limited is true only when QuantityAvailable has a value, and missing counts become
            // 0. For example, QuantityAvailable null with QuantityRemaining 3 gives Limited false,
            // Available 0 and Remaining 3.
            return new MenuItemAvailabilityView
            {
                Limited = orderingItem.QuantityAvailable != null,
                Available = orderingItem.QuantityAvailable.GetValueOrDefault(),
                Remaining = orderingItem.QuantityRemaining.GetValueOrDefault()
            };
        }

        return new MenuItemAvailabilityView();
    }

    /// <summary>
    /// Changes the given view in place and returns the same instance. Every item's flags are reset
    /// first, so results from an earlier call never carry over.
    /// </summary>
    public MenuView HydrateMenu(MenuView menuView, IOrder order, string filter, string search)
    {
        // A null order counts as an order with no items. The list is a snapshot taken once and
        // reused for every menu item.
        List<IOrderItem> items = order == null ? new List<IOrderItem>() : order.Items.ToList();

        foreach (MenuCategoryView category in menuView.Categories)
        {
            foreach (MenuItemView item in category.Items)
            {
                // Reset visibility from the last update
                item.Visible = true;

                // Set IsOrdered and options IsOrdered to false
                item.IsOrdered = false;
                item.Availability = GetAvailabilityView(item.ItemId);

                foreach (MenuItemOptionView optionView in item.Options)
                {
                    optionView.IsOrdered = false;
                    optionView.Availability = GetAvailabilityView(optionView.ItemId);
                }

                // Set IsOrdered to true if an order item exists with the same id
                foreach (IOrderItem orderItem in items)
                {
                    // Sent items don't count as ordered
                    if (orderItem.IsSent)
                        continue;

                    // Matching uses the catalogue ItemId, not the menu entry Id, so two menu
                    // entries for the same item are both marked.
                    if (item.ItemId == orderItem.ItemId)
                        item.IsOrdered = true;

                    foreach (MenuItemOptionView option in item.Options)
                    {
                        // An ordered option also marks its parent item as ordered. For example, if
                        // only a "Large" option's item is in the unsent order, both the option and
                        // its item show IsOrdered.
                        if (option.ItemId == orderItem.ItemId)
                        {
                            option.IsOrdered = true;
                            item.IsOrdered = true;
                        }
                    }
                }

                // Set Visible to false if filter is provided, but the name does not start with the filter
                if (!string.IsNullOrEmpty(filter))
                {
                    // When both filter and search are given, an item stays visible only if its
                    // name starts with the filter and also contains the search text. Both checks
                    // ignore case. Visibility is set only on items.
                    if (!item.Name.StartsWith(filter, StringComparison.OrdinalIgnoreCase))
                        item.Visible = false;
                }

                // Set Visible to false if search is provided, but the name does not contain the search
                if (!string.IsNullOrEmpty(search))
                {
                    if (!item.Name.Contains(search, StringComparison.OrdinalIgnoreCase))
                        item.Visible = false;
                }
            }
        }

        return menuView;
    }
}
