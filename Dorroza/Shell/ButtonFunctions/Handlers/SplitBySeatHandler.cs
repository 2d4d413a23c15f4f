/*
 * Splits the current order into one new order per seat. It collects the seats of items that are
 * neither deleted nor voided, sorts the distinct values, and leaves the lowest seat's items on the
 * original order. For each remaining seat it builds one move detail that targets a freshly
 * generated order id with CreateOrder set. All details go to the ordering service in one MoveItems
 * request; an OrderingException is shown to the user and returns false.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Services;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;
namespace Dorroza.Shell.ButtonFunctions.Handlers;

public class SplitBySeatHandler : ButtonFunctionHandler {
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingService _orderingService;
    private readonly IValidationHelper _validationHelper;

    public SplitBySeatHandler(
        IOrderingService orderingService,
        IMessageDialogService messageDialogService,
        IValidationHelper validationHelper)
        : base("SplitBySeat") {
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync() {
        IOrder? order = _validationHelper.GetOrder(false, true);
        if (order is null) {
            return false;
        }
        // Items without a seat are skipped here and are never moved, so they remain on the
        // original order.
        List<int> seats = new();
        foreach (IOrderItem orderItem in order.Items) {
            if (orderItem.IsDeleted || orderItem.IsVoided || !orderItem.Seat.HasValue) {
                continue;
            }
            seats.Add(orderItem.Seat.Value);
        }
        IEmployee? employee = _validationHelper.GetEmployee();
        if (employee is null) {
            return false;
        }
        TemporarySettings.Area area = _validationHelper.GetArea();
        if (area is null) {
            return false;
        }

        // Example: item seats 3, 1, 3, 2 give the unique sorted seats 1, 2, 3. Seat 1 is removed
        // below, so seats 2 and 3 each get a new order. An order with no seated items returns
        // false here.
        List<int> uniqueSeats = seats.Distinct().ToList();
        uniqueSeats.Sort();
        if (uniqueSeats.Count == 0) {
            return false;
        }
        uniqueSeats.RemoveAt(0); // Items of the first seat stay on the original order

        var moveItems = new MoveItems {
            AreaId = area.Id,
            EmployeeId = employee.Id,
            Time = DateTimeOffset.Now,
        };
        // If only one seat was found, the loop adds nothing and the request is sent with an empty
        // Details list.
        foreach (var seat in uniqueSeats) {
            List<Guid> orderItemIds = new();
            // The same deleted and voided filter as the seat scan is applied, so each detail lists
            // only the live items of that seat.
            foreach (IOrderItem orderItem in order.Items.Where(i => !i.IsDeleted && !i.IsVoided && i.Seat == seat)) {
                orderItemIds.Add(orderItem.Id);
            }
            var moveItemDetail = new MoveItemDetail {
                CreateOrder = true,
                FromOrderId = order.Id,
                OrderItemIds = orderItemIds,
                ToOrderId = Guid.NewGuid(),
            };
            moveItems.Details.Add(moveItemDetail);
        }
        try {
            await _orderingService.MoveItemsAsync(moveItems);
        } catch (OrderingException e) {
            await _messageDialogService.PromptErrorAsync(e.Message);
            return false;
        }
        return true;
    }
}
