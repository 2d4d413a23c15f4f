/*
 * Holds order items, optionally with a delay, and in inclusive mode also releases held ones. Items
 * come from the selection or, when nothing is selected, from the working item. The clusivity
 * parameter turns them into hold and release lists, which are filtered before any service call.
 * Releases are sent first, then holds, with the delay decided by the release type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.Views.Components;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class HoldItemsHandler : ButtonFunctionHandler<HoldItemsParameters>
{
    private readonly IInputDialogService _inputDialogService;
    private readonly IMessageDialogService _messageDialogService;
    private readonly IOrderingService _orderingService;
    private readonly IOrderingUIState _orderingUIState;
    private readonly IValidationHelper _validationHelper;

    public HoldItemsHandler(IOrderingService orderingService, IOrderingUIState orderingUIState,
        IMessageDialogService messageDialogService, IInputDialogService inputDialogService,
        IValidationHelper validationHelper) : base("HoldItems")
    {
        _inputDialogService = inputDialogService;
        _messageDialogService = messageDialogService;
        _orderingService = orderingService;
        _orderingUIState = orderingUIState;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync(HoldItemsParameters functionParameters)
    {
        var order = _validationHelper.GetOrder(false, true);
        if (order is null)
        {
            return false;
        }

        // If no items are selected, use the working item
        var selectedItemIds = _orderingUIState.GetCurrentOrderView().SelectedItems.Select(i => i.Id).ToList();
        // With no selection and no working item there is nothing to act on, so an error is shown.
        if (!selectedItemIds.Any())
        {
            var orderItem = _validationHelper.GetWorkingItem();
            if (orderItem is null)
            {
                await _messageDialogService.PromptErrorAsync(ButtonFunctions.ItemNotFoundOnOrder);
                return false;
            }
            selectedItemIds.Add(orderItem.Id);
        }
        
        var itemIdsToHold = new List<Guid>();
        var itemIdsToRelease = new List<Guid>();
        // Exclusive holds exactly the selected items. Inclusive holds every other live item and
        // releases the selected ones that are held. For example, with unsent items A (held), B and
        // C and only A selected, A is released and B and C are held. Sent, deleted and voided
        // items are skipped in inclusive mode, and a clusivity value matching neither case leaves
        // both lists empty.
        switch (functionParameters.Clusivity)
        {
            case Clusivity.Exclusive:
            {
                foreach (var orderItemId in selectedItemIds)
                {
                    itemIdsToHold.Add(orderItemId);
                }
                break;
            }
            case Clusivity.Inclusive:
            {
                foreach (var orderItem in order.Items)
                {
                    if (orderItem.IsSent || orderItem.IsDeleted || orderItem.IsVoided)
                    {
                        continue;
                    }

                    if (selectedItemIds.Where(i => i == orderItem.Id).Any())
                    {
                        if (orderItem.IsHeld)
                        {
                            itemIdsToRelease.Add(orderItem.Id);
                        }
                    }
                    else
                    {
                        itemIdsToHold.Add(orderItem.Id);
                    }
                }
                break;
            }
        }

        // Checks run in a fixed order. Unknown ids, held items and deleted or voided items are
        // skipped silently, and only after that does a sent item stop the whole call with an
        // error, before any release or hold is sent. A sent item that is also held is therefore
        // skipped instead of reported.
        var finalItemIdsToHold = new List<Guid>();
        foreach (var orderItemId in itemIdsToHold)
        {
            var orderItem = order.GetItem(orderItemId);
            if (orderItem is null)
            {
                continue;
            }

            string? message = null;

            if (orderItem.IsSent)
            {
                message = $"{orderItem.Description} {ButtonFunctions.IsAlreadySent}";
            }
            
            if (orderItem.IsHeld)
            {
                continue;
            }
            
            if (orderItem.IsDeleted || orderItem.IsVoided)
            {
                continue;
            }
            
            if (message is not null)
            {
                await _messageDialogService.PromptErrorAsync(message);
                return false;
            }
            finalItemIdsToHold.Add(orderItem.Id);
        }

        // Both lists being empty, for example when every chosen item is already held, ends with an
        // error.
        if (!finalItemIdsToHold.Any() && !itemIdsToRelease.Any())
        {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.NoItemsToHold);
            return false;
        }
        
        // Null delay means the held items wait for manual release. With only releases to do, no
        // delay is asked for.
        byte? newMinutes = null;
        switch (functionParameters.ReleaseType)
        {
            // The keypad is prefilled with the configured Minutes, which must be set here. The
            // entered text is parsed as a byte, so only whole numbers from 0 to 255 parse;
            // byte.Parse throws for anything else.
            case ReleaseType.WithDelay when finalItemIdsToHold.Any():
            {
                var numbers = await _inputDialogService.OpenNumericKeypadAsync(ButtonFunctions.MinutesToDelay,
                    functionParameters.Minutes!.Value.ToString(), NumericKeypadType.Integer, 3);
                newMinutes = byte.Parse(numbers);
                break;
            }
            // Configured minutes are used without a prompt, and any other release type leaves the
            // delay null.
            case ReleaseType.WithSpecificDelay:
            {
                newMinutes = functionParameters.Minutes;
                break;
            }
        } 
        
        if (itemIdsToRelease.Count > 0)
        {
            // A release needs the current employee; if the helper returns none, the handler stops
            // before releasing or holding anything.
            var employee = _validationHelper.GetEmployee();
            if (employee is null)
            {
                return false;
            }
            
            var releaseItemsOnOrder = new ReleaseItemsOnOrder
            {
                OrderId = order.Id,
                AllItems = false,
                EmployeeId = employee.Id,
                OrderItemIds = itemIdsToRelease
            };
            await _orderingService.ReleaseItemsOnOrderAsync(releaseItemsOnOrder);
        }
        
        // When only releases were asked for, the work is done once they are sent.
        if (!finalItemIdsToHold.Any())
        {
            return true;
        }
        
        // HoldTime is the device's local time, with its offset, at the moment the request is
        // built.
        var holdItemsOnOrder = new HoldItemsOnOrder
        {
            OrderId = order.Id,
            OrderItemIds = finalItemIdsToHold,
            DelayMinutes = newMinutes,
            HoldTime = DateTimeOffset.Now
        };
        
        try
        {
            await _orderingService.HoldItemsOnOrderAsync(holdItemsOnOrder);
        }
        catch (OrderingException ex)
        {
            // Only the hold call is guarded: an OrderingException here is shown, and releases
            // already sent above are not reverted by this handler.
            await _messageDialogService.PromptErrorAsync(ex.Message);
            return false;
        }
        
        return true;
    }
}
