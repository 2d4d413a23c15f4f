/*
 * Toggles the tax-exempt state of the order returned by the validation helper. When turning
 * exemption on, the user must enter a tax id in a keyboard prompt prefilled with the order's
 * current id, and a null or empty entry stops without a change. When turning exemption off, no
 * prompt is shown and the id sent is null. The update goes to the ordering service as one command,
 * and an OrderingException is shown and returns false.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class ToggleOrderTaxExemptHandler : ButtonFunctionHandler
    {
        private readonly IMessageDialogService _messageDialogService;
        private readonly IInputDialogService _inputDialogService;
        private readonly IOrderingService _orderingService;
        private readonly IValidationHelper _validationHelper;

        public ToggleOrderTaxExemptHandler(IOrderingService orderingService,
                                     IMessageDialogService messageDialogService,
                                     IInputDialogService inputDialogService,
                                     IValidationHelper validationHelper) : base("ToggleOrderTaxExempt")
        {
            _inputDialogService = inputDialogService;
            _messageDialogService = messageDialogService;
            _orderingService = orderingService;
            _validationHelper = validationHelper;
        }

        protected override async Task<bool> InvokeAsync()
        {
            var order = _validationHelper.GetOrder(false, true);

            if (order == null)
            {
                return false;
            }

            string? taxExemptId = null;

            if(!order.IsTaxExempt)
            {
                // if we are going to exempting the tax ask for a tax id
                // if they cancel the prompt we return and do not exempt tax
                taxExemptId = await _inputDialogService.OpenKeyboardAsync(Resources.ButtonFunctions.EnterTaxID, order.TaxExemptId, true, true, 100);

                if(String.IsNullOrEmpty(taxExemptId))
                {
                    return false;
                }
            }

            // The new state is the inverse of the current one: a non-exempt order with "A12"
            // entered sends TaxExempt true and TaxExemptId "A12", while an exempt order sends
            // false and null.
            var updateOrderTaxExempt = new UpdateOrderTaxExempt()
            {
                OrderId = order.Id,
                TaxExempt = !order.IsTaxExempt,
                TaxExemptId = taxExemptId,
            };

            try
            {
                await _orderingService.UpdateOrderTaxExemptAsync(updateOrderTaxExempt);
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
