/*
 * Opens a new tab after checking that the current employee may open tabs, optionally asking for a
 * name first. When the button's parameters ask for a name, an empty or whitespace entry cancels;
 * otherwise the tab is created with an empty name. Creation and its result are left to the
 * ordering helper.
 */
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.ButtonFunctions.Handlers.Helpers;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class NewTabHandler : ButtonFunctionHandler<NewTabParameters>
{
	private readonly IInputDialogService _inputDialogService;
	private readonly IOrderingHelper _orderingHelper;
	private readonly IAccessHelper _accessHelper;

	#region Constructors

	public NewTabHandler(IInputDialogService inputDialogService,
		IOrderingHelper orderingHelper,
		IAccessHelper accessHelper)
		: base("NewTab")
	{
		_inputDialogService = inputDialogService;
		_orderingHelper = orderingHelper;
		_accessHelper = accessHelper;
	}

	#endregion

	protected override async Task<bool> InvokeAsync(NewTabParameters functionParameters)
	{
		if (!_accessHelper.CurrentEmployeeHasAccess(AccessType.OpenTab))
			return false;

		var tabName = string.Empty;
		if (functionParameters.PromptForName)
		{
			tabName = await _inputDialogService.OpenKeyboardAsync(Resources.ButtonFunctions.PartyName, string.Empty, true, false, 100);
			if (string.IsNullOrWhiteSpace(tabName))
				return false;
		}
		// A fresh id is generated on each press, so every invocation requests a distinct tab.
		return await _orderingHelper.NewTabAsync(Guid.NewGuid(), tabName);
	}
}
