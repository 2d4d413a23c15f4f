/*
 * Renames the current party using an on-screen keyboard prefilled with its existing name.
 * Returning the same name counts as no change and sends nothing. Otherwise a rename request is
 * sent, and an OrderingException is shown to the user and reported as false.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Services;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class NamePartyHandler : ButtonFunctionHandler
{
	private readonly IInputDialogService _inputDialogService;
	private readonly IMessageDialogService _messageDialogService;
	private readonly IOrderingService _orderingService;
	private readonly IValidationHelper _validationHelper;

	#region Constructors

	public NamePartyHandler(IOrderingService orderingService,
		IMessageDialogService messageDialogService,
		IInputDialogService inputDialogService,
		IValidationHelper validationHelper)
		: base("NameParty")
	{
		_inputDialogService = inputDialogService;
		_messageDialogService = messageDialogService;
		_orderingService = orderingService;
		_validationHelper = validationHelper;
	}

	#endregion

	protected override async Task<bool> InvokeAsync()
	{
		var party = _validationHelper.GetParty(false);
		if (party == null)
			return false;

		var name = await _inputDialogService.OpenKeyboardAsync(Resources.ButtonFunctions.PartyName, party.Name, true, true, 100);
		// Only an exact match with the current name stops here. Any other result, including one
		// that differs only in case or spacing, is sent as the new name.
		if (name == party.Name)
			return false;

		var nameParty = new NameParty
		{
			Name = name,
			PartyId = party.Id
		};

		try
		{
			await _orderingService.NamePartyAsync(nameParty);
		}
		catch (OrderingException ex)
		{
			await _messageDialogService.PromptErrorAsync(ex.Message);
			return false;
		}
		
		return true;
	}
}
