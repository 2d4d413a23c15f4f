/*
 * Records a no-sale and opens the cash drawer named in the button's parameters. The current
 * employee must hold the no-sale access right, and the drawer id must resolve in settings,
 * otherwise an error is shown and false is returned.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.ButtonFunctions.Handlers.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.CashDrawer;
using Dorroza.Shell.Services.Settings;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class NoSaleHandler : ButtonFunctionHandler<NoSaleParameters>
{
	private readonly IAccessHelper _accessHelper;
	private readonly ICashDrawerService _cashDrawerService;
	private ISettingsService _settingsService;
	private readonly IMessageDialogService _messageDialogService;
	private readonly IOrderingService _orderingService;

	#region Constructors

	public NoSaleHandler(IAccessHelper accessHelper,
		ICashDrawerService cashDrawerService,
		ISettingsService settingsService,
		IMessageDialogService messageDialogService,
		IOrderingService orderingService)
		: base("NoSale")
	{
		_accessHelper = accessHelper;
		_cashDrawerService = cashDrawerService;
		_settingsService = settingsService;
		_messageDialogService = messageDialogService;
		_orderingService = orderingService;
	}

	#endregion

	protected override async Task<bool> InvokeAsync(NoSaleParameters functionParameters)
	{
		if (!_accessHelper.CurrentEmployeeHasAccess(AccessType.NoSale))
			return false;

		// The drawer comes from the button's parameters, so each button is bound to one configured
		// drawer.
		var drawer = _settingsService.GetCashDrawer(functionParameters.CashDrawerId);
		if (drawer == null)
		{
			await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.InvalidCashDrawer);
			return false;
		}

		try
		{
			var noSale = new NoSale
			{
				CashDrawerId = drawer.Id
			};
			// The no-sale is recorded before the drawer opens, so if the ordering service throws
			// an OrderingException, the drawer stays closed and the error is shown instead. An
			// OrderingException from opening the drawer is caught the same way.
			await _orderingService.NoSaleAsync(noSale);
			_cashDrawerService.OpenDrawer(drawer.Id);
		}
		catch (OrderingException ex)
		{
			await _messageDialogService.PromptErrorAsync(ex.Message);
			return false;
		}

		return true;
	}
}
