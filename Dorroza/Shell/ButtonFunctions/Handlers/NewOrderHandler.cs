/*
 * Creates a new order for this device and makes it the user's current party. The device comes from
 * settings, and the queue, employee, area and destination come from the validation helper; the
 * handler stops with false if any of those four is missing. A create request with a fresh id is
 * sent under a wait scope. Only after it succeeds is that id set as the current party, and an
 * OrderingException is shown and reported as false.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Site;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.Settings;
using Destination = Dorroza.Settings.Site.Destination;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;
using NewOrder = Dorroza.Ordering.Services.NewOrder;
using Queue = Dorroza.Ordering.Settings.Site.Queue;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class NewOrderHandler : ButtonFunctionHandler
{
	private readonly IDeviceHost _deviceHost;
	private readonly IMessageDialogService _messageDialogService;
	/// <summary>
	/// Counts invocations of this handler instance and supplies the default order name; it is never
	/// reset.
	/// </summary>
	private int _orderCount;
	private readonly IOrderingService _orderingService;
	private readonly ISettingsService _settingsService;
	private readonly IUserOrderingService _userService;
	private readonly IWaitService _waitService;
	private readonly IValidationHelper _validationHelper;

	#region Constructors

	public NewOrderHandler(IUserOrderingService userService,
		IOrderingService orderingService,
		ISettingsService settingsService,
		IDeviceHost deviceHost,
		IMessageDialogService messageDialogService,
		IWaitService waitService,
		IValidationHelper validationHelper)
		: base("NewOrder")
	{
		_deviceHost = deviceHost;
		_messageDialogService = messageDialogService;
		_orderingService = orderingService;
		_settingsService = settingsService;
		_userService = userService;
		_waitService = waitService;
		_validationHelper = validationHelper;
	}

	#endregion

	protected override async Task<bool> InvokeAsync()
	{
		// The count goes up before any check, so a run that stops early still uses a number. For
		// example, a failed run at 3 makes the next order "Party 04".
		_orderCount++;

		var device = _settingsService.GetDevice((byte)_deviceHost.Number);

		Queue queue = _validationHelper.GetQueue();
		if (queue == null)
			return false;

		IEmployee employee = _validationHelper.GetEmployee();
		if (employee == null)
			return false;

		var area = _validationHelper.GetArea();
		if (area == null)
			return false;

		Destination destination = _validationHelper.GetDestination();
		if (destination == null)
			return false;

		var orderId = Guid.NewGuid();
		// The name pads the count to at least two digits: 7 gives "Party 07" and 123 gives "Party
		// 123". The same order id is later passed as the current party.
		var newOrder = new NewOrder
		{
			AreaId = area.Id,
			DestinationId = destination.Id,
			DeviceId = device.Id,
			EmployeeId = employee.Id,
			Name = $@"Party {_orderCount:00}",
			OrderId = orderId,
			Ordinal = 1,
			QueueId = queue.Id,
			Time = DateTimeOffset.Now
		};

		try
		{
			using (await _waitService.StartWaitAsync())
				await _orderingService.CreateOrderAsync(newOrder);
		}
		catch (OrderingException ex)
		{
			await _messageDialogService.PromptErrorAsync(ex.Message);
			return false;
		}
		await _userService.SetCurrentPartyAsync(orderId);

		return true;
	}
}
