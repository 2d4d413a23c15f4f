/*
 * Changes the destination of the current order when its button is pressed, returning true when the
 * order ends up with the chosen destination and false when it does not. The destination comes from
 * the button's parameters or, if none is set, from a prompt listing every configured destination
 * sorted by name. The id is then checked against settings and compared with the order's current
 * destination, and only a real change is sent to the ordering service; service failures are shown
 * in an error dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Settings.Site;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.Views.Components;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class DestinationHandler : ButtonFunctionHandler<DestinationParameters>
{
    private readonly IMessageDialogService _messageDialogService;
    private readonly IInputDialogService _inputDialogService;
    private readonly IOrderingService _orderingService;
    private readonly ISettingsService _settingsService;
    private readonly IValidationHelper _validationHelper;

    public DestinationHandler(IOrderingService orderingService, ISettingsService settingsService,
        IMessageDialogService messageDialogService, IInputDialogService inputDialogService,
        IValidationHelper validationHelper) : base("Destination")
    {
        _inputDialogService = inputDialogService;
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _settingsService = settingsService;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync(DestinationParameters functionParameters)
    {
        // A null order means the helper found no usable order; the handler stops with false and
        // shows no dialog of its own.
        var order = _validationHelper.GetOrder(false, true);

        if (order is null)
        {
            return false;
        }

        Guid? destinationId = functionParameters.DestinationId;
        if (destinationId is null)
        {
            var buttons = new List<ButtonChoice>();
            // Each button carries the Destination itself as its tag, so the prompt's result can be
            // cast back to read its Id.
            foreach (var tempDestination in _settingsService.GetDestinations().OrderBy(i => i.Name))
            {
                buttons.Add(new ButtonChoice
                {
                    Label = tempDestination.Name,
                    Tag = tempDestination
                });
            }

            var button = await _inputDialogService.OpenButtonPromptAsync(ButtonFunctions.SelectADestination, buttons);
            if (button is null)
            {
                return false;
            }

            destinationId = ((Destination)button).Id;
        }

        // Both configured and prompted ids are looked up again, so an id that names no current
        // destination ends with an error instead of an update.
        var destination = _settingsService.GetDestination((Guid)destinationId);
        if (destination is null)
        {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.DestinationNotFound);
            return false;
        }

        // Picking the destination the order already has counts as success and skips the service
        // call.
        if (destinationId == order.DestinationId)
        {
            return true;
        }

        var updateDestinationOnOrder = new UpdateDestinationOnOrder
        {
            OrderId = order.Id,
            DestinationId = (Guid)destinationId
        };

        try
        {
            await _orderingService.UpdateDestinationOnOrderAsync(updateDestinationOnOrder);
        }
        catch (OrderingException ex)
        {
            // Only OrderingException is turned into an error dialog and a false result.
            await _messageDialogService.PromptErrorAsync(ex.Message);
            return false;
        }

        return true;
    }
}
