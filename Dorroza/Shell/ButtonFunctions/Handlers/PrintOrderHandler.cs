/*
 * Prints the party and order returned by the validation helper. Either lookup coming back null
 * ends the function with false. Otherwise a PrintOrder command carrying the order id goes to the
 * ordering service first, and the printing service then prints the party and order. An
 * OrderingException from either call is shown to the user and returns false, and the printing
 * service is not reached if the ordering call throws.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Services.Printing;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class PrintOrderHandler : ButtonFunctionHandler
    {
        private readonly IMessageDialogService _messageDialogService;
        private readonly IOrderingService _orderingService;
        private readonly IPrintingService _printingService;
        private readonly IValidationHelper _validationHelper;

        public PrintOrderHandler(IOrderingService orderingService,
                                 IMessageDialogService messageDialogService,
                                 IPrintingService printingService,
                                 IValidationHelper validationHelper) : base("PrintOrder")
        {
            _messageDialogService = messageDialogService;
            _orderingService = orderingService;
            _printingService = printingService;
            _validationHelper = validationHelper;
        }

        protected override async Task<bool> InvokeAsync()
        {
            var party = _validationHelper.GetParty(true);

            if (party == null)
            {
                return false;
            }

            // The flag arguments go straight to the validation helper, which decides what counts
            // as a usable order; unlike the last-order handler, no item count is checked here.
            var order = _validationHelper.GetOrder(true, true);

            if(order == null)
            {
                return false;
            }

            var printOrder = new PrintOrder()
            {
                OrderId = order.Id,
            };

            try
            {
                await _orderingService.PrintOrderAsync(printOrder);
                await _printingService.PrintOrderAsync(party, order);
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
