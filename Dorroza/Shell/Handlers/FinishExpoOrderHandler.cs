/*
 * Finishes an expo order through the state service, optionally after checking the station's rules
 * with the user. ExecuteAsync returns true at once for an order that is already finished.
 * Otherwise it runs ValidateAsync when asked to, then sends a request built from the expo order's
 * id, its order's id and its station. ValidateAsync may show error or confirmation dialogs, and
 * returns whether finishing may go ahead.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Services;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;

namespace Dorroza.Shell.Handlers;

internal class FinishExpoOrderHandler
    :   IFinishExpoOrderHandler
{
    #region Fields

    private readonly ICurrentStation _currentStation;
    private readonly IStateService _stateService;
    private readonly IExpoOrderUtility _expoOrderUtility;
    private readonly IMessageDialogService _messageDialogService;
    private readonly ILogger<FinishMakeItemHandler> _logger;

    #endregion Fields

    #region Constructors

    public FinishExpoOrderHandler(
            ICurrentStation currentStation,
            IStateService stateService,
            IExpoOrderUtility expoOrderUtility,
            IMessageDialogService messageDialogService,
            ILogger<FinishMakeItemHandler> logger)
    {
        _currentStation = currentStation;
        _stateService = stateService;
        _expoOrderUtility = expoOrderUtility;
        _messageDialogService = messageDialogService;
        _logger = logger;
    }

    #endregion Constructors

    #region Methods

    public async Task<bool> ExecuteAsync(IExpoOrder expoOrder, bool validate)
    {
        _logger.LogDebug("UI attempting to finish order '{orderNo}'", expoOrder.Name);

        if (expoOrder.IsFinished)
            return true;

        if (validate)
        {
            if (!await ValidateAsync(expoOrder))
            {
                _logger.LogWarning("UI failed to finish order '{orderNo}' because validation failed", expoOrder.Name);
                return false;
            }
        }

        var request = new Dorroza.State.Services.ExpoOrder { Id = expoOrder.Id, Order = expoOrder.Order.Id, Station = expoOrder.Station };

        // Only a StateException becomes a false result with a debug log; any other exception from
        // the state service reaches the caller.
        try
        {
            await _stateService.FinishExpoOrderAsync(request);
            return true;
        }
        catch (StateException e)
        {
            _logger.LogDebug("UI failed to finish order '{orderNo}' with error: {message}", expoOrder.Name, e.Message);
            return false;
        }
    }

    public async Task<bool> ValidateAsync(IExpoOrder expoOrder)
    {
        // A canceled order passes without any prompt, whatever state its items are in.
        if (expoOrder.IsCanceled)
            return true;

        if (_currentStation.Settings.RequiresAllItemsApproved && _expoOrderUtility.HasUnapprovedItems(expoOrder))
        {
            await _messageDialogService.PromptErrorAsync(Resources.AllItemsMustBeApproved);
            return false;
        }

        // Unstarted make items always ask for confirmation, even when the station auto-finishes
        // in-progress items, and the user's answer becomes the result.
        if (_expoOrderUtility.HasUnstartedMakeItems(expoOrder))
        {
            return await _messageDialogService.PromptConfirmAsync(
                Resources.ConfirmFinishOrderWithUnfinishedItems,
                Resources.FinishOrder,
                Resources.Cancel);
        }

        // The || chain short-circuits, so the confirmation appears only when auto-finish is off
        // and some make items are unfinished. For example, with auto-finish off and one item still
        // in progress, the user's answer decides.
        return
            _currentStation.Settings.AutoFinishInProgressMakeItems ||
            !_expoOrderUtility.HasUnfinishedMakeItems(expoOrder) ||
            await _messageDialogService.PromptConfirmAsync(
                Resources.ConfirmFinishOrderWithUnfinishedItems,
                Resources.FinishOrder,
                Resources.Cancel);
    }

    #endregion Methods
}
