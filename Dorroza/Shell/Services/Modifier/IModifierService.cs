using Dorroza.Ordering;
using Dorroza.Ordering.State;
using OrderItemModifier = Dorroza.Ordering.Services.OrderItemModifier;
using Dorroza.Shell.Models.ModifyViews;
using Dorroza.Shell.TemporarySettings;
using Item = Dorroza.Shell.TemporarySettings.Item;

namespace Dorroza.Shell.Services.Modifier;

/// <summary>
/// Opens the modifier dialogs and answers questions on items' modifiers. Declared from its callers: the members they call.
/// </summary>
public interface IModifierService
{
    Guid GetContainingModifierGroupForItem(Item modifier, Item parent, bool useRecursion = false);
    Guid GetContainingModifierGroupForItem(Item modifier, Item item, HashSet<ModifierGroup> groupsChecked, bool useRecursion = false);
    bool ItemHasRequiredModifiers(Guid itemId);
    Task<ModifierGroupView?> OpenModifierGroupDialogAsync(ModifierGroupView modifierGroup);
    Task<ModifierGroupItemView?> OpenModifierGroupsDialogAsync(ModifierGroupItemView item);
    Task<List<OrderItemModifier>?> OpenModifyDialogAsync(IOrderItem orderItem);
}
