/*
 * Adds a new order to the current party. It pulls the party, employee, area and destination from
 * the validation helper, and returns false at the first one that comes back null. It then builds
 * an AddOrderToParty command with a fresh order id, sends it while a wait indicator is shown, and
 * makes the new order the user's current order. An OrderingException from either call is shown in
 * an error dialog and the function reports failure.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.User;
using Dorroza.Settings.Layout.Controls.ButtonFunctions;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class AddOrderHandler : ButtonFunctionHandler
    {
        private readonly IMessageDialogService _messageDialogService;
        private readonly IOrderingService _orderingService;
        private readonly IUserOrderingService _userService;
        private readonly IWaitService _waitService;
        private readonly IValidationHelper _validationHelper;

        public AddOrderHandler(
            IUserOrderingService userService,
            IOrderingService orderingService,
            IMessageDialogService messageDialogService,
            IWaitService waitService,
            IValidationHelper validationHelper)
            : base(ButtonFunctionNames.AddOrderToParty)
        {
            _messageDialogService = messageDialogService;
            _orderingService = orderingService;
            _userService = userService;
            _waitService = waitService;
            _validationHelper = validationHelper;
        }

        protected override async Task<bool> InvokeAsync()
        {
            // The false argument is passed to GetParty as given. A null party ends the function
            // without any prompt from this handler.
            var party = _validationHelper.GetParty(false);

            if (party == null)
            {
                return false;
            }

            var employee = _validationHelper.GetEmployee();

            if (employee == null)
            {
                return false;
            }

            var area = _validationHelper.GetArea();

            if (area == null)
            {
                return false;
            }

            var destination = _validationHelper.GetDestination();

            if (destination == null)
            {
                return false;
            }

            // The id is created here so that the same value goes into the command and into
            // SetCurrentOrderAsync afterwards.
            var orderId = Guid.NewGuid();

            // OrderNumber is one more than the party's current order count, so a party holding 2
            // orders gets order number 3. Time is the local time with its offset.
            var addOrderToParty = new AddOrderToParty
            {
                AreaId = area.Id,
                DestinationId = destination.Id,
                EmployeeId = employee.Id,
                OrderId = orderId,
                OrderNumber = party.Orders.Count + 1,
                PartyId = party.Id,
                Time = DateTimeOffset.Now
            };

            try
            {
                // The wait scope is disposed before the current order is set, so the indicator
                // covers only the service call.
                using (await _waitService.StartWaitAsync())
                {
                    await _orderingService.AddOrderToPartyAsync(addOrderToParty);
                }

                // This runs only after AddOrderToPartyAsync returns without throwing. The current
                // order is therefore not moved to an order the service rejected.
                await _userService.SetCurrentOrderAsync(orderId);
            }
            catch (OrderingException ex)
            {
                await _messageDialogService.PromptErrorAsync(ex.Message);
                return false;
            }

            return true;
        }
        
    }
}
