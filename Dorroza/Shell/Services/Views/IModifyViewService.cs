using Dorroza.Ordering;
using Dorroza.Ordering.State;
using OrderItemModifier = Dorroza.Ordering.Services.OrderItemModifier;
using Dorroza.Shell.Models.ModifyViews;

namespace Dorroza.Shell.Services.Views;

/// <summary>
/// Maps an order item's modifiers to their views. Declared from its callers: the members they call.
/// </summary>
public interface IModifyViewService
{
    List<ModifierGroupView> GetModifierGroupViewsForItem(Guid itemId);
    ModifyView MapToModifyView(IOrderItem orderItem);
    List<OrderItemModifier> MapToOrderItemModifierList(ModifyView modifyView, IOrderItem orderItem);
}
