/*
 * Replaces the modifiers on the order's working item with the set chosen in a modify dialog. The
 * handler first requires an order and a working item, then opens the dialog, and a null result
 * cancels with no change. Existing modifiers are removed in one delete request built from their
 * ids. The new set is sent as a separate request only when it is non-empty, so an empty selection
 * clears the item.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Services.UI;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class ModifyHandler : ButtonFunctionHandler
{
	private readonly IMessageDialogService _messageDialogService;
	private readonly IModifierService _modifierService;
	private readonly IOrderingUIState _orderingUIState;
	private readonly IOrderingService _orderingService;
	private readonly IValidationHelper _validationHelper;

	#region Constructors

	public ModifyHandler(IOrderingService orderingService,
		IModifierService modifierService,
		IOrderingUIState orderingUIState,
		IMessageDialogService messageDialogService,
		IValidationHelper validationHelper)
		: base("Modify")
	{
		_messageDialogService = messageDialogService;
		_modifierService = modifierService;
		_orderingService = orderingService;
		_orderingUIState = orderingUIState;
		_validationHelper = validationHelper;
	}

	#endregion

	protected override async Task<bool> InvokeAsync()
	{
		var order = _validationHelper.GetOrder(false, true);
		if (order == null)
			return false;

		// A missing working item is reported to the user, while a missing order above just returns
		// false without a prompt here.
		var orderItem = _validationHelper.GetWorkingItem(TargetItemOptions.None);
		if (orderItem == null)
		{
			await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.ItemNotFoundOnOrder);
			return false;
		}

		var newModifiers = await _modifierService.OpenModifyDialogAsync(orderItem);
		if (newModifiers == null)
			return false;

		// The delete is skipped when the item has no modifiers, so no request carries an empty id
		// list.
		if (orderItem.Modifiers.Any())
		{
			var modifiersToDelete = new DeleteModifiersFromOrder
			{
				ModifierIds = orderItem.Modifiers.Select(i => i.Id).ToList(),
				OrderId = order.Id,
				OrderItemId = orderItem.Id
			};

			await _orderingService.DeleteModifiersFromOrderAsync(modifiersToDelete);
		}
		if (newModifiers.Any())
		{
			var orderModifiers = new OrderModifiers
			{
				OrderId = order.Id,
				Details = newModifiers
			};

			await _orderingService.OrderModifiersAsync(orderModifiers);
		}
		return true;
	}
}
