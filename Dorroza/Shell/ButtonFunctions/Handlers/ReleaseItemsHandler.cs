/*
 * Releases held items on the current order. InvokeAsync takes the selected items, or the working
 * item when nothing is selected, and keeps those that are held. It then sends one
 * ReleaseItemsOnOrder request naming them for the current employee. When nothing qualifies, no
 * request is sent and the handler still returns true.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class ReleaseItemsHandler
    : ButtonFunctionHandler<ReleaseItemsParameters>
{
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingService _orderingService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly ISettingsService _settingsService;
    private readonly IValidationHelper _validationHelper;

    public ReleaseItemsHandler(
        IOrderingService orderingService,
        IOrderingUIState orderingUIState,
        IMessageDialogService messageDialogService,
        ISettingsService settingsService,
        IValidationHelper validationHelper)
        : base("ReleaseItems")
    {
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _orderingUIState = orderingUIState;
        _settingsService = settingsService;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync(ReleaseItemsParameters functionParameters)
    {
        IOrder? order = _validationHelper.GetOrder(false, true);
        if (order is null)
        {
            return false;
        }

        List<Guid> selectedItemIds = _orderingUIState.GetCurrentOrderView()
            .SelectedItems.Select(i => i.Id).ToList();

        // With no selection, the working item becomes the only candidate; if there is none, an
        // item-not-found error is shown.
        if (!selectedItemIds.Any())
        {
            IOrderItem? orderItem = _validationHelper
                .GetWorkingItem(TargetItemOptions.None);

            if (orderItem is null)
            {
                await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.ItemNotFoundOnOrder);
                return false;
            }

            selectedItemIds.Add(orderItem.Id);
        }

        List<Guid> itemsToRelease = new();

        // An item is skipped only when it is found on the order and is not held; an id that
        // GetItem cannot resolve is still kept. For example, three selected items with one held
        // send a single id.
        foreach (Guid orderItemId in selectedItemIds)
        {
            IOrderItem? orderItem = order.GetItem(orderItemId);
            if (orderItem is not null && !orderItem.IsHeld)
            {
                // ignore items that aren't held
            }
            else
            {
                itemsToRelease.Add(orderItemId);
            }
        }

        // The employee is checked only when there is something to release.
        if (itemsToRelease.Any())
        {
            IEmployee? employee = _validationHelper.GetEmployee();
            if (employee is null)
            {
                return false;
            }

            // AllItems is false, and the collected ids are sent as OrderItemIds.
            ReleaseItemsOnOrder change = new()
            {
                AllItems = false,
                EmployeeId = employee.Id,
                OrderId = order.Id,
                OrderItemIds = itemsToRelease
            };

            // An OrderingException's message is shown to the user and ends the action with false.
            try
            {
                await _orderingService.ReleaseItemsOnOrderAsync(change);
            }
            catch (OrderingException ex)
            {
                await _messageDialogService.PromptErrorAsync(ex.Message);
                return false;
            }
        }

        return true;
    }
}
