/*
 * Reprints the order kept as the user's last order. InvokeAsync returns false without a message
 * when there is no last order, when its party can't be found in ordering state, or when the order
 * has no items. Otherwise it sends a PrintOrder command for the order id to the ordering service,
 * then prints the party and order through the printing service.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using Dorroza.Shell.Services.Printing;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class PrintLastOrderHandler : ButtonFunctionHandler
    {
        private readonly IMessageDialogService _messageDialogService;
        private readonly IOrderingService _orderingService;
        private readonly IOrderingState _orderingState;
        private readonly IPrintingService _printingService;
        private readonly IUserOrderingState _userState;

        public PrintLastOrderHandler(IOrderingService orderingService,
                                    IUserOrderingState userState,
                                    IMessageDialogService messageDialogService,
                                    IPrintingService printingService,
                                    IOrderingState orderingState) : base("PrintLastOrder")
        {
            _messageDialogService = messageDialogService;
            _orderingService = orderingService;
            _orderingState = orderingState;
            _printingService = printingService;
            _userState = userState;
        }

        protected override async Task<bool> InvokeAsync()
        {
            var order = _userState.LastOrder;

            if(order == null)
            {
                return false;
            }

            var party = _orderingState.GetParty(order.PartyId);

            if (party == null)
            {
                return false;
            }

            // An order with no items ends here, with nothing printed and no message.
            if (order.Items.Count == 0)
            {
                return false;
            }

            var printOrder = new PrintOrder()
            {
                OrderId = order.Id,
            };

            // The two calls run in order, so if the ordering service throws, the printing service
            // is skipped. Only OrderingException is caught and shown; other exceptions propagate
            // to the caller.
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
