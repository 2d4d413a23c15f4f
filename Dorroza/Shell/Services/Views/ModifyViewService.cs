/*
 * Converts between an order item's saved modifiers and an editable tree of modifier group views,
 * in both directions. MapToModifyView and GetModifierGroupViewsForItem build the tree from item
 * settings through MapToModifierGroupViewList, which recurses into nested groups and places any
 * existing order modifiers onto matching group items. MapToOrderItemModifierList walks an edited
 * tree back into a nested list of OrderItemModifier objects, giving each one a new id. Every
 * lookup goes through settingsService, and a missing item, group or group item setting raises an
 * exception, while a missing modifier code is skipped.
 */
using Dorroza.Ordering;
using Dorroza.Ordering.State;
using OrderItemModifier = Dorroza.Ordering.Services.OrderItemModifier;
using Item = Dorroza.Shell.TemporarySettings.Item;
using Dorroza.Shell.Models.ModifyViews;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Shell.Services.Views;

public class ModifyViewService : IModifyViewService
{
    private readonly ISettingsService settingsService;
    private readonly object stateLock = new object();

    public ModifyViewService(
        ISettingsService settingsService)
    {
        this.settingsService = settingsService;
    }

    public ModifyView MapToModifyView(IOrderItem orderItem)
    {
        // The item's settings must exist. Without them an exception is raised before the lock is
        // taken.
        Item itemSetting = settingsService.GetItem(orderItem.ItemId);

        if (itemSetting == null)
            throw new Exception();

        ModifyView modifyView = null;

        lock (stateLock)
        {
            modifyView = new ModifyView
            {
                ItemId = orderItem.ItemId,
                ItemName = orderItem.Description,
                ItemPrice = orderItem.Price,
                ModifierGroups = MapToModifierGroupViewList(
                    itemSetting.ModifierGroups,
                    orderItem.ItemId,
                    orderItem.Modifiers.ToList())
            };
        }

        return modifyView;
    }

    /// <summary>
    /// Groups are processed in ascending Position order. When modifiers is null, only the settings
    /// tree is built with nothing selected. Otherwise each modifier is attached to the group with
    /// its ModifierGroupId and to the group item with its ItemId. A modifier whose item is not in
    /// that group is dropped.
    /// </summary>
    private List<ModifierGroupView> MapToModifierGroupViewList(List<ItemModifierGroup> itemModifierGroups, Guid parentItemId, List<IOrderItemModifier> modifiers = null)
    {
        List<ModifierGroupView> modifierGroupViewList = new List<ModifierGroupView>();

        foreach (ItemModifierGroup itemModifierGroup in itemModifierGroups.OrderBy(i => i.Position))
        {
            // find modifier group by id from item modifier group
            ModifierGroup modifierGroupSetting = settingsService.GetModifierGroup(itemModifierGroup.ModifierGroupId);
            ModifierGroupView modifierGroupView = MapToModifierGroupView(modifierGroupSetting, parentItemId);

            if (modifierGroupView == null)
                throw new Exception();

            if (modifiers != null)
            {
                IEnumerable<IOrderItemModifier> modifiersForGroup = modifiers.Where(i => i.ModifierGroupId == modifierGroupView.Id);

                foreach (IOrderItemModifier modifier in modifiersForGroup)
                {
                    ModifierGroupItemView modifierGroupItemView = modifierGroupView.Items.Where(i => i.ItemId == modifier.ItemId).FirstOrDefault();

                    if (modifierGroupItemView != null)
                    {
                        // Selections for the same item are merged when both price and modifier
                        // code id match. For example, two order modifiers for one item at 0.50
                        // with no code and quantities 1 and 2 become one selection with quantity
                        // 3.
                        SelectedModifierView selectedModifierView = modifierGroupItemView.Modifiers.Where(i => i.Price == modifier.Price && i.ModifierCode?.Id == modifier.ModifierCodeId).FirstOrDefault();

                        if (selectedModifierView == null)
                        {
                            // A null code id, or one missing from settings, leaves the selection
                            // without a code.
                            Dorroza.Shell.TemporarySettings.ModifierCode modifierCodeSetting = modifier.ModifierCodeId == null ? null : settingsService.GetModifierCode(modifier.ModifierCodeId.Value);
                            ModifierCodeView modifierCodeView = modifierCodeSetting == null ? null : MapToModifierCodeView(modifierCodeSetting);

                            modifierGroupItemView.Modifiers.Add(new SelectedModifierView
                            {
                                Price = modifier.Price,
                                Quantity = modifier.Quantity,
                                ModifierCode = modifierCodeView
                            });

                            Item itemSetting = settingsService.GetItem(modifierGroupItemView.ItemId);

                            if (itemSetting == null)
                                throw new Exception();

                            // Child groups are rebuilt only when a new distinct selection is
                            // added, from that modifier's own child modifiers. After several
                            // distinct selections on one item, the list reflects the last one
                            // added. A merged duplicate leaves the children unchanged.
                            modifierGroupItemView.ModifierGroups = MapToModifierGroupViewList(itemSetting.ModifierGroups, modifier.ItemId, modifier.Modifiers.ToList());
                        }
                        else
                        {
                            selectedModifierView.Quantity += modifier.Quantity;
                        }
                    }
                }
            }

            modifierGroupViewList.Add(modifierGroupView);
        }

        return modifierGroupViewList;
    }

    /// <summary>
    /// A null group returns null, which MapToModifierGroupViewList turns into an exception. Codes
    /// missing from settings are skipped, but a group item that cannot be mapped raises an
    /// exception.
    /// </summary>
    public ModifierGroupView MapToModifierGroupView(ModifierGroup modifierGroup, Guid parentItemId)
    {
        if (modifierGroup == null)
            return null;

        ModifierGroupView modifierGroupView = new ModifierGroupView
        {
            Id = modifierGroup.Id,
            Name = modifierGroup.Name,
            Prompt = modifierGroup.Prompt,
            Min = modifierGroup.Min,
            Max = modifierGroup.Max,
            Free = modifierGroup.Free,
            QuantityAllowed = modifierGroup.QuantityAllowed
        };

        // Map the selected modifier codes
        foreach (Guid modifierCodeId in modifierGroup.ModifierCodeIds)
        {
            Dorroza.Shell.TemporarySettings.ModifierCode modifierCodeSetting = settingsService.GetModifierCode(modifierCodeId);

            if (modifierCodeSetting != null)
            {
                ModifierCodeView modifierCodeView = MapToModifierCodeView(modifierCodeSetting);

                if (modifierCodeView != null)
                    modifierGroupView.ModifierCodes.Add(modifierCodeView);
            }
        }

        // Map the group items
        foreach (ModifierGroupItem groupItem in modifierGroup.Items)
        {
            ModifierGroupItemView modifierGroupItemView = MapToModifierGroupItemView(groupItem, parentItemId);

            if (modifierGroupItemView == null)
                throw new Exception();

            modifierGroupView.Items.Add(modifierGroupItemView);
        }

        return modifierGroupView;
    }

    public ModifierGroupItemView MapToModifierGroupItemView(ModifierGroupItem modifierGroupItem, Guid parentItemId)
    {
        if (modifierGroupItem == null)
            return null;

        // Both the modifier item and the parent item must exist in settings. The parent is needed
        // to decide whether this item is one of its ingredients.
        Item item = settingsService.GetItem(modifierGroupItem.ItemId);

        if (item == null)
            throw new Exception();

        Item parentItemSetting = settingsService.GetItem(parentItemId);

        if (parentItemSetting == null)
            throw new Exception();

        ModifierGroupItemView modifierGroupItemView = new ModifierGroupItemView
        {
            ItemId = item.Id,
            Name = item.Name,
            Price = item.Price,
            Weight = item.ModifierWeight,
            HasModifierGroups = item.ModifierGroups.Any(),
            Ingredient = parentItemSetting.Ingredients.Where(i => i.ItemId == item.Id).Any()
        };

        // The loop stops at the first group with Min above 0. For example, groups with Min 0 then
        // 1 set HasModifierGroupsRequired on the second. A group missing from settings raises an
        // exception only if the loop reaches it first.
        foreach (Dorroza.Shell.TemporarySettings.ItemModifierGroup itemModifierGroup in item.ModifierGroups)
        {
            Dorroza.Shell.TemporarySettings.ModifierGroup modifierGroup = settingsService.GetModifierGroup(itemModifierGroup.ModifierGroupId);

            if (modifierGroup == null)
                throw new Exception();

            if (modifierGroup.Min > 0)
            {
                modifierGroupItemView.HasModifierGroupsRequired = true;
                break;
            }
        }

        return modifierGroupItemView;
    }

    public ModifierCodeView MapToModifierCodeView(Dorroza.Shell.TemporarySettings.ModifierCode modifierCode)
    {
        if (modifierCode == null)
            return null;

        // The cast converts by numeric value, so ModifierCodeViewType must keep the same numbering
        // as the settings type.
        ModifierCodeView modifierCodeView = new ModifierCodeView
        {
            Id = modifierCode.Id,
            Code = modifierCode.Abbreviation,
            Type = (ModifierCodeViewType)modifierCode.Type
        };

        return modifierCodeView;
    }

    public List<OrderItemModifier> MapToOrderItemModifierList(ModifyView modifyView, IOrderItem orderItem)
    {
        // The order item's Id becomes the parent entry for the top-level modifiers, and its ItemId
        // is used for the ingredient lookup.
        return MapToOrderItemModifierList(modifyView.ModifierGroups, orderItem.Id, orderItem.ItemId);
    }

    /// <summary>
    /// Each SelectedModifierView becomes one OrderItemModifier, and its item's nested group views
    /// are converted recursively beneath it. Each level looks up its parent item's settings, so
    /// every item that has selections must exist in settings. The Ingredient flag is re-derived
    /// from the parent's ingredients and written back onto the view.
    /// </summary>
    public List<OrderItemModifier> MapToOrderItemModifierList(List<ModifierGroupView> modifierGroupViews, Guid parentEntryId, Guid parentItemId)
    {
        List<OrderItemModifier> orderItemModifierList = new List<OrderItemModifier>();

        Item itemSetting = settingsService.GetItem(parentItemId);

        if (itemSetting == null)
            throw new Exception();

        foreach (ModifierGroupView modifierGroupView in modifierGroupViews)
        {
            foreach (ModifierGroupItemView item in modifierGroupView.Items)
            {
                item.Ingredient = itemSetting.Ingredients.Where(i => i.ItemId == item.ItemId).Any();

                foreach (SelectedModifierView modifier in item.Modifiers)
                {
                    // The new id also serves as ParentEntryId for the child modifiers built in the
                    // recursive call, which links the levels together.
                    Guid tempId = Guid.NewGuid();

                    OrderItemModifier orderItemModifier = new OrderItemModifier()
                    {
                        Description = item.Name,
                        Id = tempId,
                        ItemId = item.ItemId,
                        ModifierCodeId = modifier.ModifierCode?.Id,
                        ModifierGroupId = modifierGroupView.Id,
                        ParentEntryId = parentEntryId,
                        Quantity = modifier.Quantity,
                        Price = modifier.Price
                    };

                    orderItemModifier.Modifiers = MapToOrderItemModifierList(item.ModifierGroups, tempId, item.ItemId);

                    orderItemModifierList.Add(orderItemModifier);
                }
            }
        }

        return orderItemModifierList;
    }

    public List<ModifierGroupView> GetModifierGroupViewsForItem(Guid itemId)
    {
        Item itemSetting = settingsService.GetItem(itemId);

        if (itemSetting == null)
            throw new Exception();

        // No modifiers are passed, so the tree has every group and item with no selections.
        return MapToModifierGroupViewList(itemSetting.ModifierGroups, itemId);
    }
}
