/*
 * Drives the dialogs used to modify an order item and answers lookups about items and their
 * modifier groups. The dialog methods show a MudBlazor component, await its result and, on
 * confirmation, take the edited view from the result data. The modify dialog's view is then mapped
 * into order item modifiers by the modify view service. Lookups resolve group and item IDs through
 * the settings service, which can return null for an unknown ID, so the search skips null entries
 * from the list helpers.
 */
using Dorroza.Ordering;
using Dorroza.Ordering.State;
using OrderItemModifier = Dorroza.Ordering.Services.OrderItemModifier;
using Dorroza.Settings.Site;
using Dorroza.Shell.Models.ModifyViews;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.Views;
using Dorroza.Components.Device;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.Views.Components.Modify;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Item = Dorroza.Shell.TemporarySettings.Item;
using ModifierGroup = Dorroza.Shell.TemporarySettings.ModifierGroup;

namespace Dorroza.Shell.Services.Modifier
{
    public class ModifierService : IModifierService
    {
        private readonly IDialogService _dialogService;
        private readonly ISettingsService _settingsService;
        private readonly IModifyViewService _modifyViewService;
        private readonly IWaitService _waitService;
        public ModifierService(IDialogService dialogService, ISettingsService settingsService, IModifyViewService modifyViewService, IWaitService waitService)
        {
            _dialogService = dialogService;
            _settingsService = settingsService;
            _modifyViewService = modifyViewService;
            _waitService = waitService;
        }

        /// <summary>
        /// Returns null on cancel. Otherwise the ModifyView in the result data is turned into order
        /// item modifiers for the given item.
        /// </summary>
        public async Task<List<OrderItemModifier>?> OpenModifyDialogAsync(IOrderItem orderItem)
        {
            var options = new DialogOptions { FullScreen = true, NoHeader = true };
            var parameters = new DialogParameters();

            parameters["OrderItem"] = orderItem;
            var result = await _dialogService.Show<ModifyDialogComponent>("", parameters, options).Result;

            if (!result.Canceled)
            {
                var modifyView = (ModifyView)result.Data;

                //transform view to order item modifiers
                var orderModifiers = _modifyViewService.MapToOrderItemModifierList(modifyView, orderItem);

                return orderModifiers;

            }

            return null;
        }

        /// <summary>
        /// Groups are loaded only when the item has none yet, under the wait indicator, which ends
        /// when the using block disposes it. On cancel the loaded groups stay in place. The same
        /// item instance is always returned, never null.
        /// </summary>
        public async Task<ModifierGroupItemView?> OpenModifierGroupsDialogAsync(ModifierGroupItemView item)
        {
            var options = new DialogOptions { FullScreen = true, NoHeader = true };
            if (item.ModifierGroups.Count == 0)
            {
                using (await _waitService.StartWaitAsync())
                {
                    item.ModifierGroups = _modifyViewService.GetModifierGroupViewsForItem(item.ItemId);
                }
            }



            var parameters = new DialogParameters();

            parameters["ModifierGroups"] = item.ModifierGroups;
            parameters["Title"] = item.Name;
            var result = await _dialogService.Show<ModifierGroupsDialogComponent>("", parameters, options).Result;

            if (!result.Canceled)
            {
                item.ModifierGroups = (List<ModifierGroupView>)result.Data;
            }

            return item;
        }

        /// <summary>
        /// Returns the group passed in on cancel, or the group from the result data on confirm.
        /// </summary>
        public async Task<ModifierGroupView?> OpenModifierGroupDialogAsync(ModifierGroupView modifierGroup)
        {
            var option = new DialogOptions { MaxWidth = MaxWidth.Medium, Position = DialogPosition.Center, BackdropClick = false, NoHeader = true };
            var parameters = new DialogParameters();

            parameters["ModifierGroup"] = modifierGroup;

            var result = await _dialogService.Show<ModifierGroupDialogComponent>("", parameters, option).Result;

            if (!result.Canceled)
            {
                modifierGroup = (ModifierGroupView)result.Data;
            }

            return modifierGroup;
        }

        /// <summary>
        /// True as soon as any of the item's groups has Min above zero. Unknown items and unknown
        /// groups count as not required. Sorting by Position does not change the answer.
        /// </summary>
        public bool ItemHasRequiredModifiers(Guid itemId)
        {
            var item = _settingsService.GetItem(itemId);

            if (item == null)
                return false;

            foreach (var modifierGroupItem in item.ModifierGroups.OrderBy(i => i.Position))
            {
                var modifierGroup = _settingsService.GetModifierGroup(modifierGroupItem.ModifierGroupId);

                if (modifierGroup == null)
                    continue;

                if (modifierGroup.Min > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps Position order; an ID the settings service cannot resolve becomes a null entry
        /// rather than being dropped.
        /// </summary>
        public List<ModifierGroup> GetItemModifierGroups(Item item)
        {
            return item.ModifierGroups
                .OrderBy(i => i.Position)
                .Select(i => _settingsService.GetModifierGroup(i.ModifierGroupId))
                .ToList();


        }

        /// <summary>
        /// Keeps the group's own order; an item ID that cannot be resolved becomes a null entry.
        /// </summary>
        public List<Item> GetModifierGroupItems(ModifierGroup group)
        {
            return group.Items.Select(i => _settingsService.GetItem(i.ItemId)).ToList();
        }

        /// <summary>
        /// Starts the search with an empty visited set and returns Guid.Empty when the modifier is
        /// not found.
        /// </summary>
        public Guid GetContainingModifierGroupForItem(Item modifier, Item parent, bool useRecursion = false)
        {
            return GetContainingModifierGroupForItem(modifier, parent, new HashSet<ModifierGroup>(), useRecursion);

        }

        /// <summary>
        /// Depth-first search for the group that lists the modifier among its items, returning the
        /// first match in Position order. groupsChecked is shared with every recursive call, so a
        /// group seen once is skipped from then on, which stops loops between nested groups.
        /// Example: parent P has group G1 holding item A, and A has group G2 holding modifier M.
        /// Without recursion only G1 is read, M is not found, and Guid.Empty is returned. With
        /// recursion the search descends into A and returns G2's Id.
        /// </summary>
        public Guid GetContainingModifierGroupForItem(Item modifier, Item item, HashSet<ModifierGroup> groupsChecked, bool useRecursion = false)
        {

            if (item.ModifierGroups.Count > 0)
            {
                var modifierGroups = GetItemModifierGroups(item);

                foreach (var group in modifierGroups)
                {
                    if (group == null || groupsChecked.Contains(group))
                        continue;

                    groupsChecked.Add(group);
                    var groupItems = GetModifierGroupItems(group);

                    foreach (var groupItem in groupItems)
                    {
                        if (groupItem == null)
                            continue;

                        if (groupItem.Id == modifier.Id)
                            return group.Id;

                        if (!useRecursion)
                            continue;


                        var modifierGroupId = GetContainingModifierGroupForItem(modifier, groupItem, groupsChecked, true);

                        if (modifierGroupId != Guid.Empty)
                        {
                            return modifierGroupId;
                        }
                    }
                }
            }

            return Guid.Empty;
        }
    }
}
