/*
 * Moves the current party to a table the user picks from a prompt. Only tables whose live state is
 * not Occupied are offered, listed by name, and each button carries its settings table as the Tag.
 * The chosen result is cast back to a table, and a move request with that single table id is sent
 * under a wait scope. An OrderingException is shown as an error and reported as false; other
 * exceptions are not caught here.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Services;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using TableStatus = Dorroza.Ordering.State.TableStatus;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class MovePartyHandler : ButtonFunctionHandler
{
	private readonly IInputDialogService _inputDialogService;
	private readonly IMessageDialogService _messageDialogService;
	private readonly IOrderingService _orderingService;
	private readonly IOrderingState _orderingState;
	private readonly ISettingsService _settingsService;
	private readonly IWaitService _waitService;
	private readonly IValidationHelper _validationHelper;

	#region Constructors

	public MovePartyHandler(IOrderingService orderingService,
		IMessageDialogService messageDialogService,
		IInputDialogService inputDialogService,
		ISettingsService settingsService,
		IOrderingState orderingState,
		IWaitService waitService,
		IValidationHelper validationHelper)
		: base("MoveParty")
	{
		_inputDialogService = inputDialogService;
		_messageDialogService = messageDialogService;
		_orderingService = orderingService;
		_orderingState = orderingState;
		_settingsService = settingsService;
		_waitService = waitService;
		_validationHelper = validationHelper;
	}

	#endregion

	protected override async Task<bool> InvokeAsync()
	{
		IParty party = _validationHelper.GetParty(false);
		if (party == null)
			return false;

		var buttons = new List<Views.Components.ButtonChoice>();
		// Each settings table is looked up in the ordering state by id to read its status, so the
		// list reflects which tables are not marked Occupied when the prompt opens.
		foreach (var settingsTable in _settingsService.GetTables().Where(t => _orderingState.GetTable(t.Id).Status != TableStatus.Occupied).OrderBy(i => i.Name))
			buttons.Add(new Views.Components.ButtonChoice { Label = settingsTable.Name, Tag = settingsTable });

		var button = await _inputDialogService.OpenButtonPromptAsync(Resources.ButtonFunctions.SelectATable, buttons);
		if (button == null)
			return false;
		// The prompt's result is treated as the chosen button's Tag, and anything that is not a
		// table ends the move.
		var selectedTable = button as TemporarySettings.Table;
		if (selectedTable == null)
			return false;

		var moveParty = new MoveParty
		{
			PartyId = party.Id,
			TableIds = new List<Guid> { selectedTable.Id }
		};

		try
		{
			// The wait scope is disposed whether the move completes or throws, so the wait ends
			// before any error prompt appears.
			using (await _waitService.StartWaitAsync())
				await _orderingService.MovePartyAsync(moveParty);
		}
		catch (OrderingException ex)
		{
			await _messageDialogService.PromptErrorAsync(ex.Message);
			return false;
		}

		return true;
	}
}
