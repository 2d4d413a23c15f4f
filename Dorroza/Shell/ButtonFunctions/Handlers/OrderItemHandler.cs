/*
 * Orders the item set on a button onto the current order, offering to create an order first when
 * there is none. After that step, the order is read again through the validation helper, the item
 * is looked up by the button's item id, and its price is chosen by the button's price method. The
 * item, the price, and the UI state's current quantity and seat are passed to the ordering helper,
 * whose result is returned.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Services;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class OrderItemHandler : ButtonFunctionHandler<OrderItemParameters>
{
	private readonly IDeviceHost _deviceHost;
	private readonly IMessageDialogService _messageDialogService;
	private readonly IOrderingService _orderingService;
	private readonly IOrderingUIState _orderingUIState;
	private readonly ISettingsService _settingsService;
	private readonly IUserOrderingService _userService;
	private readonly IUserOrderingState _userState;
	private readonly IWaitService _waitService;
	private readonly IOrderingHelper _orderingHelper;
	private readonly IValidationHelper _validationHelper;

	#region Constructors

	public OrderItemHandler(IUserOrderingService userService,
		IOrderingService orderingService,
		IOrderingUIState orderingUIState,
		IUserOrderingState userState,
		ISettingsService settingsService,
		IDeviceHost deviceHost,
		IMessageDialogService messageDialogService,
		IWaitService waitService,
		IOrderingHelper orderingHelper,
		IValidationHelper validationHelper)
		: base("OrderItem")
	{
		_messageDialogService = messageDialogService;
		_orderingService = orderingService;
		_settingsService = settingsService;
		_orderingUIState = orderingUIState;
		_deviceHost = deviceHost;
		_userService = userService;
		_userState = userState;
		_waitService = waitService;
		_orderingHelper = orderingHelper;
		_validationHelper = validationHelper;
	}

	#endregion

	protected override async Task<bool> InvokeAsync(OrderItemParameters functionParameters)
	{
		IOrder order = _userState.CurrentOrder;
		if (order == null)
		{
			var createOrder = await _messageDialogService.PromptConfirmAsync(Resources.ButtonFunctions.NoCurrentOrderCreate);
			if (createOrder)
			{
				// A new-order handler is built here from this handler's own services, and its
				// result is not checked; the order lookup that follows decides whether ordering
				// goes on.
				var newOrderHandler = new NewOrderHandler(_userService, _orderingService, _settingsService, _deviceHost, _messageDialogService, _waitService, _validationHelper);
				await newOrderHandler.InvokeAsync(null);
			}
			else
				return false;
		}
		// This runs on both paths, so the order used below is whatever the validation helper
		// returns after any creation attempt.
		order = _validationHelper.GetOrder(false, true);
		if (order == null)
			return false;

		var item = _settingsService.GetItem(functionParameters.ItemId);
		if (item == null)
		{
			await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.ItemNotFound);
			return false;
		}

		var price = decimal.Zero;
		// The Modifier method takes the price from the button's parameters, which must then hold a
		// value or reading it throws. Default uses the item's configured price, and any other
		// method leaves the price at zero.
		switch (functionParameters.PriceMethod)
		{
			case Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters.ItemPriceMethod.Modifier:
				price = functionParameters.Price.Value;
				break;
			case Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters.ItemPriceMethod.Default:
				price = item.Price;
				break;
		}

		return await _orderingHelper.OrderItemAsync(order.Id, item, price, _orderingUIState.Quantity, _orderingUIState.Seat, item?.CourseId);
	}
}
