/*
 * Seats a new party at a table and makes it the user's current party. The table comes either from
 * the button's fixed table id or, when none is set, from a prompt that lists every configured
 * table by name. A table whose live status is anything other than Unoccupied is rejected with an
 * error naming it. The employee, area and destination then come from the validation helper, and an
 * open-table request with a new party id is sent under a wait scope. The party becomes current
 * only if that request succeeds; an OrderingException is shown and reported as false.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Services;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using Dorroza.Shell.ButtonFunctions.Handlers.Helpers;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using TableStatus = Dorroza.Ordering.State.TableStatus;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class OpenTableHandler : ButtonFunctionHandler<OpenTableParameters>
{
	private readonly IDeviceHost _deviceHost;
	private readonly IMessageDialogService _messageDialogService;
	private readonly IInputDialogService _inputDialogService;
	private readonly IOrderingService _orderingService;
	private readonly IOrderingState _orderingState;
	private readonly ISettingsService _settingsService;
	private readonly IUserOrderingService _userService;
	private readonly IWaitService _waitService;
	private readonly IValidationHelper _validationHelper;
	private readonly IAccessHelper _accessHelper;

	#region Constructors

	public OpenTableHandler(IUserOrderingService userService,
		IOrderingService orderingService,
		IOrderingState orderingState,
		ISettingsService settingsService,
		IDeviceHost deviceHost,
		IMessageDialogService messageDialogService,
		IInputDialogService inputDialogService,
		IWaitService waitService,
		IValidationHelper validationHelper,
		IAccessHelper accessHelper)
		: base("OpenTable")
	{
		_deviceHost = deviceHost;
		_inputDialogService = inputDialogService;
		_messageDialogService = messageDialogService;
		_orderingService = orderingService;
		_orderingState = orderingState;
		_settingsService = settingsService;
		_userService = userService;
		_waitService = waitService;
		_validationHelper = validationHelper;
		_accessHelper = accessHelper;
	}

	#endregion

	protected override async Task<bool> InvokeAsync(OpenTableParameters functionParameters)
	{
		// Access is checked before any prompt, so an employee without the open-table right never
		// sees the table list.
		if (!_accessHelper.CurrentEmployeeHasAccess(AccessType.OpenTable))
			return false;

		TemporarySettings.Table selectedTable;
		// A fixed id that matches no configured table leaves the selection null, which ends the
		// handler below without a message.
		if (functionParameters.TableId != null)
			selectedTable = _settingsService.GetTables().FirstOrDefault(i => i.Id == functionParameters.TableId.Value);
		else
		{
			var buttons = new List<Views.Components.ButtonChoice>();
			// Unlike the move-party list, this one includes occupied tables; the status check
			// after selection is what rejects them.
			foreach (var settingsTable in _settingsService.GetTables().OrderBy(i => i.Name))
				buttons.Add(new Views.Components.ButtonChoice { Label = settingsTable.Name, Tag = settingsTable });

			var button = await _inputDialogService.OpenButtonPromptAsync(Resources.ButtonFunctions.SelectATable, buttons);
			if (button == null)
				return false;
			selectedTable = button as TemporarySettings.Table;
		}
		if (selectedTable == null)
			return false;

		ITable stateTable = _orderingState.GetTable(selectedTable.Id);
		// Any status other than Unoccupied blocks seating, not only Occupied.
		if (stateTable.Status != TableStatus.Unoccupied)
		{
			string tableName = selectedTable == null ? string.Empty : selectedTable.Name;
			await _messageDialogService.PromptErrorAsync($"{tableName} {Resources.ButtonFunctions.IsAlreadySeated}");
			return false;
		}

		var device = _settingsService.GetDevice((byte)_deviceHost.Number);
		IEmployee employee = _validationHelper.GetEmployee();
		if (employee == null)
			return false;

		var area = _validationHelper.GetArea();
		if (area == null)
			return false;

		var destination = _validationHelper.GetDestination();
		if (destination == null)
			return false;

		// The party size defaults to the table's configured size converted to int, and the device
		// id is the host's number as is.
		var newTable = new OpenTable
		{
			AreaId = area.Id,
			DestinationId = destination.Id,
			DeviceId = _deviceHost.Number,
			EmployeeId = employee.Id,
			PartyId = Guid.NewGuid(),
			PartySize = (int)selectedTable.Size,
			TableId = selectedTable.Id,
			Time = DateTimeOffset.Now
		};

		try
		{
			using (await _waitService.StartWaitAsync())
				await _orderingService.OpenTableAsync(newTable);
		}
		catch (OrderingException ex)
		{
			await _messageDialogService.PromptErrorAsync(ex.Message);
			return false;
		}
		await _userService.SetCurrentPartyAsync(newTable.PartyId);
		return true;
	}
}
