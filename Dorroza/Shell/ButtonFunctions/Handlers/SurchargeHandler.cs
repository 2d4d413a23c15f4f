/*
 * Adds a surcharge to an order. The surcharge comes from the button parameters or, if none is set,
 * from a prompt listing every configured surcharge by name; either way it is then looked up by id
 * in settings. The surcharge service decides whether the order qualifies for today's date and the
 * configured destinations, and how many copies to add and to which items. The amount is taken from
 * the surcharge or typed in, and all copies go to the ordering service in one AddSurchargesToOrder
 * command.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.Surcharge;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.Views.Components;
using Dorroza.Settings.Site;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;
using SurchargeMethod = Dorroza.Settings.SurchargeMethod;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class SurchargeHandler : ButtonFunctionHandler<SurchargeParameters>
    {
        private readonly IInputDialogService _inputDialogService;
        private readonly ISettingsService _settingsService;
        private readonly IMessageDialogService _messageDialogService;
        private readonly IOrderingService _orderingService;
        private readonly ISurchargeService _surchargeService;
        private readonly IValidationHelper _validationHelper;

        public SurchargeHandler(IOrderingService orderingService,
                                IMessageDialogService messageDialogService,
                                IInputDialogService inputDialogService,
                                ISettingsService settingsService,
                                ISurchargeService surchargeService,
                                IValidationHelper validationHelper) : base("Surcharge")
        {
            _inputDialogService = inputDialogService;
            _messageDialogService = messageDialogService;
            _orderingService = orderingService;
            _surchargeService = surchargeService;
            _settingsService = settingsService;
            _validationHelper = validationHelper;
        }

        protected override async Task<bool> InvokeAsync(SurchargeParameters functionParameters)
        {
            var order = _validationHelper.GetOrder(false, true);

            if (order == null)
            {
                return false;
            }

            var employee = _validationHelper.GetEmployee();

            if (employee == null)
            {
                return false;
            }

            var surchargeId = functionParameters.SurchargeId;

            // if no surcharge was specified in settings we need to prompt for it
            if (surchargeId is null)
            {
                var buttons = new List<ButtonChoice>();

                // Buttons are sorted by surcharge name, and each carries the surcharge object in
                // its Tag.
                foreach (var tempSurcharge in _settingsService.GetSurcharges().OrderBy(i => i.Name))
                {
                    buttons.Add(new ButtonChoice()
                    {
                        Label = tempSurcharge.Name,
                        Tag = tempSurcharge,
                    });
                }

                var button = await _inputDialogService.OpenButtonPromptAsync(Resources.ButtonFunctions.SelectASurcharge, buttons);

                // A null result from the prompt ends the function with false and no message.
                if (button == null)
                {
                    return false;
                }

                surchargeId = (button as Surcharge).Id;
            }

            // Both paths meet here, so a configured id that no longer exists in settings also gets
            // the not-found error.
            var surcharge = _settingsService.GetSurcharge(surchargeId.Value);

            if (surcharge == null)
            {
                await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.SurchargeNotFound);
                return false;
            }

            // The business date is the device's local calendar date, and the destinations are
            // copied to a list because the validity check takes a list.
            var businessDate = DateOnly.FromDateTime(DateTime.Today);
            var destinations = _settingsService.GetDestinations();
            var destinationList = destinations.ToList();

            // now we check if this surcharge can be applied to this order
            if (!_surchargeService.IsAutoAppliedSurchargeValidForOrder(surcharge, order, businessDate, destinationList))
            {
                await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.OrderNotQualifiedForSurcharge);
                return false;
            }

            // The configured amount is used unless the surcharge is set to prompt for one.
            var amount = surcharge.Amount;

            // finally we need to prompt for the amount if the surcharge still has it enabled.
            if (surcharge.Prompt)
            {
                string amountString;

                // Percentage surcharges are entered on an integer keypad and all other methods on
                // a currency keypad, each with different keypad arguments.
                if (surcharge.Method == SurchargeMethod.Percentage)
                {
                    amountString = await _inputDialogService.OpenNumericKeypadAsync(Resources.ButtonFunctions.EnterAmount, "", NumericKeypadType.Integer, 3, 0M, 100M);

                }
                else
                {
                    amountString = await _inputDialogService.OpenNumericKeypadAsync(Resources.ButtonFunctions.EnterAmount, "", NumericKeypadType.Currency, 7, 0M, -1M);
                }

                // If the text doesn't parse, including null or empty input, TryParse sets amount
                // to 0 and the surcharge is still added; for example "12.5" gives 12.5, while ""
                // gives 0 and replaces the configured amount.
                decimal.TryParse(amountString, out amount);
            }

            // if this is autoapply we need to see if it is applied per item or order
            var orderItemIds = new List<Guid>();
            // The service returns how many surcharges to add and may fill orderItemIds through the
            // ref argument. When the list is non-empty it must hold at least applyCount ids,
            // because the entry at index count is read for each copy.
            var applyCount = _surchargeService.GetOrderSurchargeCount(surcharge, order, ref orderItemIds);
            var count = 0;
            var surchargesToAdd = new List<OrderSurcharge>();

            // For example, a count of 3 with ids [a, b, c] yields three surcharges tied to a, b
            // and c, while a count of 1 with an empty list yields one order-level surcharge with a
            // null OrderItemId; a count of 0 sends an empty list.
            while (count < applyCount)
            {
                var orderSurcharge = new OrderSurcharge()
                {
                    Amount = amount,
                    EmployeeId = employee.Id,
                    Id = Guid.NewGuid(),
                    Name = surcharge.Name,
                    OrderItemId = orderItemIds.Any() ? orderItemIds[count] : null,
                    SurchargeId = surcharge.Id,
                };

                surchargesToAdd.Add(orderSurcharge);

                count++;
            }

            var addSurchargesToOrder = new AddSurchargesToOrder()
            {
                OrderId = order.Id,
                Surcharges = surchargesToAdd,
            };

            // Only OrderingException is caught and shown; other exceptions reach the caller.
            try
            {
                // prompt to add the surcharge and then let ordering know!
                await _orderingService.AddSurchargesToOrderAsync(addSurchargesToOrder);
            }

            catch (OrderingException exception)
            {
                await _messageDialogService.PromptErrorAsync(exception.Message);
                return false;
            }

            return true;
        }
    }
}
