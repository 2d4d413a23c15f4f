/*
 * Toggles one ingredient of the working order item as a modifier, choosing the ingredient by its
 * rank among the item's ingredients. If the item already has modifiers for that ingredient's item,
 * all of them are deleted. Otherwise one new modifier is ordered under the item, placed in the
 * modifier group that the modifier service finds for it. The order, a working item that has not
 * been sent, and a valid ingredient rank must all be present, or the handler returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.TemporarySettings;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;
using OrderItemModifier = Dorroza.Ordering.Services.OrderItemModifier;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class DynamicModifierHandler : ButtonFunctionHandler<DynamicModifierParameters>
{
    private readonly IMessageDialogService _messageDialogService;
    private readonly IModifierService _modifierService;
    private readonly IOrderingService _orderingService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly ISettingsService _settingsService;
    private readonly IValidationHelper _validationHelper;
    
    public DynamicModifierHandler(ISettingsService settingsService, IOrderingService orderingService, IOrderingUIState orderingUIState,
        IMessageDialogService messageDialogService, IModifierService modifierService,
        IValidationHelper validationHelper) : base("DynamicModifer")
    {
        _messageDialogService = messageDialogService;
        _orderingUIState = orderingUIState;
        _settingsService = settingsService;
        _orderingService = orderingService;
        _modifierService = modifierService;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync(DynamicModifierParameters functionParameters)
    {
        var order = _validationHelper.GetOrder(false, true);
            
        if (order is null)
        {
            return false;
        }

        var orderItem = _validationHelper.GetWorkingItem();

        if (orderItem is null)
        {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.NoItemsSelected);
            return false;
        }

        if (orderItem.IsSent)
        {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.ItemHasAlreadyBeenSent);
            return false;
        }

        // The position check is 1-based against the ingredient count: with 3 ingredients,
        // positions 1 to 3 pass, while 0 or 4 return false with no dialog.
        var item = _settingsService.GetItem(orderItem.ItemId);
        var position = functionParameters.Position;
        if (item is null || position <= 0 || item.Ingredients.Count < position)
        {
            return false;
        }

        // Ingredients are sorted by their own Position values and the parameter picks by rank in
        // that order, so position 2 means the ingredient with the second smallest Position,
        // whatever that value is.
        var ingredients = item.Ingredients.OrderBy(i => i.Position).ToArray();
        var ingredient = ingredients[position - 1];
        var ingredientItemId = ingredient.ItemId;
            
        var existingModifier = orderItem.Modifiers
            .Where(i => i.ItemId == ingredientItemId)
            .ToList();

        // Matching is by the ingredient's item id, so every modifier line for that item is removed
        // together, not just one.
        if (existingModifier.Select(i => i.Id).Any())
        {
            var modifiersToDelete = new DeleteModifiersFromOrder
            {
                OrderId = order.Id,
                OrderItemId = orderItem.Id,
                ModifierIds = orderItem.Modifiers.Where(i => i.ItemId == ingredientItemId).Select(i => i.Id).ToList()
            };
            
            await _orderingService.DeleteModifiersFromOrderAsync(modifiersToDelete);
        }
        else
        { 
            // Adding needs the ingredient's item in settings and a containing modifier group.
            // Guid.Empty from the modifier service means no group was found, and nothing is
            // ordered.
            var modifier = _settingsService.GetItem(ingredient.ItemId);
            if (modifier is null)
            {
                return false;
            }

            var modifierGroupId = _modifierService.GetContainingModifierGroupForItem(modifier, item);
            if (modifierGroupId == Guid.Empty)
            {
                return false;
            }

            Guid modifierCodeId = Guid.Empty;
            // For an ingredient already included in the item, the new modifier carries the first
            // modifier code of type No. If no such code is configured, or the ingredient is not
            // included, the code stays Guid.Empty.
            if (ingredient.IsIncluded)
            {
                var modifierCode = _settingsService.GetModifierCodes().Where(i => i.Type == ModifierCodeType.No).FirstOrDefault();
                if (modifierCode is not null)
                {
                    modifierCodeId = modifierCode.Id;
                }
            }
            
            // The modifier is linked to the order line through ParentEntryId and gets a fresh id
            // and a quantity of one.
            var orderModifiers = new OrderModifiers
            {
                OrderId = order.Id,
                Details = new List<OrderItemModifier>
                {
                    new ()
                    {
                        // Price is set from the modifier item's own price.
                        Description = modifier.Name,
                        ItemId = modifier.Id,
                        Id = Guid.NewGuid(),
                        ModifierGroupId = modifierGroupId,
                        ParentEntryId = orderItem.Id,
                        Quantity = 1,
                        Price = modifier.Price,
                        ModifierCodeId = modifierCodeId
                    }
                }
            };
            await _orderingService.OrderModifiersAsync(orderModifiers);
        }
        
        return true;
    }
}
