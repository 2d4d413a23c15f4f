/*
 * Handles a discount button press when exactly one line is selected in the current order view. It
 * checks that an order is available and that the selected id is on it. It then takes the discount
 * id from the button's parameters or, if none is set, asks the user to pick one from the
 * configured discounts sorted by name. It returns false when the order or item is missing or the
 * prompt is dismissed, and true otherwise, including when zero or several items are selected.
 */
using System.Linq;
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.Views.Components;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class DiscountHandler : ButtonFunctionHandler<DiscountParameters>
{
    private readonly IMessageDialogService _messageDialogService;
    private readonly IInputDialogService _inputDialogService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly ISettingsService _settingsService;
    private readonly IValidationHelper _validationHelper;

    public DiscountHandler(IOrderingUIState orderingUIState, ISettingsService settingsService,
        IMessageDialogService messageDialogService, IInputDialogService inputDialogService,
        IValidationHelper validationHelper) : base("Discount")
    {
        _inputDialogService = inputDialogService;
        _messageDialogService = messageDialogService;
        _orderingUIState = orderingUIState;
        _settingsService = settingsService;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync(DiscountParameters functionParameters)
    {
        // Only the ids of the selected lines are kept, and their count decides whether the
        // item-level branch runs at all.
        var selectedItems = _orderingUIState.GetCurrentOrderView().SelectedItems.Select(i => i.Id).ToList();
        // Item level discounts
        if (selectedItems.Count == 1)
        {
            var order = _validationHelper.GetOrder(false, true);
            if (order is null)
            {
                return false;
            }
        
            // The selected id is resolved against the order itself, so a selection that no longer
            // matches an order line shows an error.
            var orderItem = order.GetItem(selectedItems[0]);
            if (orderItem is null)
            {
                await _messageDialogService.PromptErrorAsync(ButtonFunctions.ItemNotFoundOnOrder);
                return false;
            }

            var discountId = functionParameters.DiscountId;
            if (discountId is null)
            {
                var buttons = new System.Collections.Generic.List<ButtonChoice>();
                foreach (var tempCourse in _settingsService.GetDiscounts().OrderBy(i => i.Name))
                {
                    buttons.Add(new ButtonChoice
                    {
                        Label = tempCourse.Name,
                        Tag = tempCourse
                    });
                }

                // A null result means the prompt was dismissed, which ends the handler with false.
                var button = await _inputDialogService.OpenButtonPromptAsync(ButtonFunctions.SelectACourse, buttons);
                if (button is null)
                {
                    return false;
                }

                discountId = ((Discount)button).Id;
            }
        }

        return true;
    }
}
