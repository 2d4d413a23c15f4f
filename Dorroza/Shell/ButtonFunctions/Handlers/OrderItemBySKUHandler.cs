/*
 * Adds an item to the current order by looking it up from a code typed on a numeric keypad. The
 * handler requires an order first, then an entry, and an empty entry cancels without a message.
 * The code must equal an item's Sku exactly, the first match in settings is used, and no match
 * shows an error. The item is ordered at its own price with the quantity and seat held in the UI
 * state, and the ordering helper's result is returned.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.Views.Components;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class OrderItemBySKUHandler : ButtonFunctionHandler
{
	private readonly IMessageDialogService _messageDialogService;
	private readonly IInputDialogService _inputDialogService;
	private readonly IOrderingHelper _orderingHelper;
	private readonly IOrderingUIState _orderingUIState;
	private readonly IUserOrderingState _userState;
	private readonly ISettingsService _settingsService;
	private readonly IValidationHelper _validationHelper;

	#region Constructors

	public OrderItemBySKUHandler(IOrderingUIState orderingUIState,
		IUserOrderingState userState,
		IInputDialogService inputDialogService,
		ISettingsService settingsService,
		IMessageDialogService messageDialogService,
		IOrderingHelper orderingHelper,
		IValidationHelper validationHelper)
		: base("OrderItemBySKU")
	{
		_inputDialogService = inputDialogService;
		_messageDialogService = messageDialogService;
		_orderingUIState = orderingUIState;
		_settingsService = settingsService;
		_userState = userState;
		_orderingHelper = orderingHelper;
		_validationHelper = validationHelper;
	}

	#endregion

	protected override async Task<bool> InvokeAsync()
	{
		IOrder order = _validationHelper.GetOrder(false, true);
		if (order == null)
			return false;

		var sku = await _inputDialogService.OpenNumericKeypadAsync(Resources.ButtonFunctions.EnterStartingBank, string.Empty, NumericKeypadType.Integer, 8);
		if (string.IsNullOrEmpty(sku))
			return false;

		// The match is an exact string comparison, so an entry with leading zeros finds an item
		// only if its Sku is stored the same way.
		var item = _settingsService.GetItems().FirstOrDefault(i => i.Sku == sku);
		if (item == null)
		{
			await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.ItemNotFound);
			return false;
		}

		return await _orderingHelper.OrderItemAsync(order.Id, item, item.Price, _orderingUIState.Quantity, _orderingUIState.Seat, item?.CourseId);
	}
}
