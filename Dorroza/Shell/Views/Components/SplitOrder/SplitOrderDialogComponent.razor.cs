/*
 * A Blazor dialog component for splitting, recombining, moving and seat-distributing the items of
 * one party across its orders. The user toggles item ids into SelectedItems through ClickItem.
 * Each action reads that selection and calls the ordering helper, the button-function processor or
 * the ordering service, mostly inside a wait scope. It then clears the selection and rebuilds
 * Party from OrderingState through ReloadPartyAsync. Every loop or count over orders skips closed
 * ones, and the CanCombineItems, CanDistributeBySeat and CanSplitItem properties apply the same
 * selection rules to decide which actions apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Dorroza.Ordering;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.Services.Views;
using Dorroza.Shell.Views.Bases;

namespace Dorroza.Shell.Views.Components.SplitOrder;

public partial class SplitOrderDialogComponent : BaseComponent
{
    [Inject]
    public IOrderingHelper OrderingButtonFunctionHelper { get; set; }

    [Inject]
    public IValidationHelper ValidationHelper { get; set; }

    [Inject]
    public IOrderingState OrderingState { get; set; }

    [Inject]
    public IOrderViewService OrderViewService { get; set; }

    [Inject]
    public IOrderingService OrderingService { get; set; }

    [Parameter]
    public PartyView Party { get; set; }

    /// <summary>
    /// Ids of order items the user has toggled. Successful actions clear it; error paths that
    /// return early leave it in place.
    /// </summary>
    public List<Guid> SelectedItems { get; set; } = new();

    public async Task AddOrderAsync()
    {
        // Runs the "AddOrderToParty" button function with no argument, then reloads so the new
        // order appears in Party.
        await ButtonFunctionProcessor.ProcessAsync("AddOrderToParty", null);
        await ReloadPartyAsync();
    }

    public async Task DistributeBySeatAsync()
    {
        // The seat split runs only when exactly one open order exists. In every other case the
        // method still clears the selection and reloads.
        if(Party.Orders.Where(i => !i.Closed).Count() == 1)
        {
            using (await WaitService.StartWaitAsync())
            {
                await ButtonFunctionProcessor.ProcessAsync("SplitBySeat", null);
            }
        }

        SelectedItems.Clear();

        await ReloadPartyAsync();
    }

    public async Task CombineItemsAsync()
    {
        // Recombining works on a single item, so zero or several selections are rejected with a
        // prompt and the selection is kept.
        if (SelectedItems.Count == 0)
        {
            await MessageDialogService.PromptErrorAsync(Resources.ButtonFunctions.NoItemsSelected);
            return;
        }

        if (SelectedItems.Count > 1)
        {
            await MessageDialogService.PromptErrorAsync(Resources.ButtonFunctions.CanOnlyRecombineOneItemAtATime);
            return;
        }

        OrderView order = null;
        OrderItemView item = null;
        // The break leaves only the inner loop, so the outer loop goes on scanning the remaining
        // open orders after a match.
        foreach (var tempOrder in Party.Orders.Where(i => !i.Closed))
        {
            foreach (var orderItem in tempOrder.Items)
            {
                if (orderItem.Id == SelectedItems[0])
                {
                    order = tempOrder;
                    item = orderItem;
                    break;
                }
            }
        }

        using (await WaitService.StartWaitAsync())
        {
            await OrderingButtonFunctionHelper.RecombineItem(Party.Id, order.Id, item.Id);
        }

        SelectedItems.Clear();

        await ReloadPartyAsync();
    }

    public async Task SplitItemAsync()
    {
        foreach(var order in Party.Orders.Where(i => !i.Closed))
        {
            foreach(var item in order.Items)
            {
                // Each selected item in an open order is split in turn. An unsent item gets its
                // own error prompt and is skipped, while the other items are still processed.
                if(!SelectedItems.Contains(item.Id)) continue;

                if(!item.IsSent)
                {
                    await MessageDialogService.PromptErrorAsync(Resources.ButtonFunctions.CanOnlySplitSentItems);
                    continue;
                }
            
                var employee = ValidationHelper.GetEmployee();
                // Without an employee the whole method stops, skipping the clear and reload.
                if(employee is null) return;

                // Defaults to a two-way split. With several open orders the count equals the
                // number of open orders, so 3 open orders give splitCount 3.
                byte splitCount = 2;
            
                //This makes splitting easier for larger checks
                //On the split screen we may choose all items are part of the same check
                //but allow the user to select the guest they believe ordered the item
                if (Party.Orders.Where(i => !i.Closed).Count() > 1) splitCount = (byte)Party.Orders.Where(i => !i.Closed).Count();

                var stateOrder = OrderingState.GetOrder(order.Id);
                // The split is built from the state copy of the order and item rather than the
                // view, and an item missing from state is skipped.
                if(stateOrder is null) continue;

                var stateOrderItem = stateOrder.GetItem(item.Id);
                if(stateOrderItem is null) continue;

                var newEntryIds = IdGenerator.ForItem(stateOrderItem);
                // Extends the ids to n × (splitCount − 1), where n is the number ForItem returned.
                // For example, n = 1 and splitCount 4 add 2 more ids for a total of 3, while
                // splitCount 2 keeps n ids.
                if(splitCount > 2)
                {
                    newEntryIds.AddRange(IdGenerator.Count(newEntryIds.Count * (splitCount- 2)));
                }

                var splitItemOnOrder = new SplitItemOnOrder()
                {
                    OrderId = order.Id,
                    OrderItemId = item.Id,
                    SplitItemId = Guid.NewGuid(),
                    SplitCount = splitCount,
                    EmployeeId = employee.Id,
                    ApprovedByEmployeeId = null,
                    NewEntryIds = newEntryIds,
                };

                try
                {
                    using (await WaitService.StartWaitAsync())
                    {
                        await OrderingService.SplitItemOnOrderAsync(splitItemOnOrder);

                        // With more than one open order, the new entries are spread over the other
                        // orders right after the split.
                        if (Party.Orders.Count(i => !i.Closed) > 1)
                        {
                            await DistributeSplitItemsAsync(order.Id, newEntryIds);
                        }
                    }
                }
                catch(OrderingException ex)
                {
                    await MessageDialogService.PromptErrorAsync(ex.Message);
                    // An ordering failure ends the whole method, so later selected items are not
                    // split and the party is not reloaded.
                    return;
                }
            }
        }

        SelectedItems.Clear();

        await ReloadPartyAsync();
    }

    /// <summary>
    /// Walks the open orders other than the source and moves the next id from newEntryIds into each
    /// one, using a separate move request per order. For example, with source A and other orders B
    /// and C, newEntryIds[0] goes to B and newEntryIds[1] to C. The list holds at least splitCount
    /// − 1 ids, one per other open order, so the index stays in range.
    /// </summary>
    private async Task DistributeSplitItemsAsync(Guid fromOrderId, List<Guid> newEntryIds)
    {
        var employee = ValidationHelper.GetEmployee();
        if (employee is null) return;

        var index = 0;

        foreach (var order in Party.Orders.Where(i => !i.Closed))
        {
            if (order.Id == fromOrderId)
            {
                continue;
            }

            var moveItems = new MoveItems()
            {
                AreaId = SettingsService.GetAreas()[0].Id,
                Time = DateTimeOffset.Now,
                EmployeeId = employee.Id,
                Details = new()
            };

            var detail = new MoveItemDetail()
            {
                CreateOrder = false,
                FromOrderId = fromOrderId,
                ToOrderId = order.Id,
                OrderItemIds = new()
                {
                    newEntryIds[index++]
                }
            };

            moveItems.Details.Add(detail);

            try
            {
                using (await WaitService.StartWaitAsync())
                {
                    await OrderingService.MoveItemsAsync(moveItems);
                }
            }
            catch (OrderingException ex)
            {
                await MessageDialogService.PromptErrorAsync(ex.Message);
                return;
            }
        }

        await ReloadPartyAsync();
    }

    public async Task MoveItemsAsync(Guid toOrderId)
    {
        // An empty selection does nothing and triggers no reload.
        if (!SelectedItems.Any()) return;

        var employee = ValidationHelper.GetEmployee();
        if (employee is null) return;

        var moveItems = new MoveItems()
        {
            AreaId = SettingsService.GetAreas()[0].Id,
            Time = DateTimeOffset.Now,
            EmployeeId = employee.Id,
            Details = new()
        };

        // Builds one request with a detail for each other open order that holds selected items.
        // Selected items already in the target order are not touched.
        foreach(var order in Party.Orders.Where(i => !i.Closed).Where(i => i.Id != toOrderId))
        {
            var detail = new MoveItemDetail()
            {
                CreateOrder = false,
                FromOrderId = order.Id,
                ToOrderId = toOrderId,
                OrderItemIds = order.Items.Where(i => SelectedItems.Contains(i.Id)).Select(i => i.Id).ToList(),
            };

            // Orders holding none of the selected items are left out of the request.
            if(detail.OrderItemIds.Any()) moveItems.Details.Add(detail);
        }

        try
        {
            using (await WaitService.StartWaitAsync())
            {
                await OrderingService.MoveItemsAsync(moveItems);
            }
        }
        catch (OrderingException ex)
        {
            await MessageDialogService.PromptErrorAsync(ex.Message);
            return;
        }

        SelectedItems.Clear();

        await ReloadPartyAsync();
    }

    public void ClickItem(Guid orderItemId)
    {
        // Toggles the id: a second click on the same item removes it from the selection.
        if (SelectedItems.Contains(orderItemId))
        {
            SelectedItems.Remove(orderItemId);
        }
        else
        {
            SelectedItems.Add(orderItemId);
        }
    }

    private async Task ReloadPartyAsync()
    {
        using (await WaitService.StartWaitAsync())
        {
            // Re-reads the party by its current id and replaces Party with a fresh view, so later
            // loops and the Can properties see the updated orders.
            var party = OrderingState.GetParty(Party.Id);
            Party = OrderViewService.MapToPartyView(party);
        }
    }

    public bool CanCombineItems
    {
        get
        {
            // True only when every selected item found in an open order has a SplitCount. Selected
            // ids not found in any open order do not block it.
            if (SelectedItems.Count == 0) return false;

            foreach (var order in Party.Orders.Where(i => !i.Closed))
            {
                foreach (var item in order.Items)
                {
                    if (!SelectedItems.Contains(item.Id)) continue;

                    if (item.SplitCount is null)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }

    public bool CanDistributeBySeat
    {
        get
        {
            // Applies only while the party has at most one open order.
            if (Party.Orders.Where(i => !i.Closed).Count() > 1) return false;

            var seatsRepresented = new List<byte>();

            foreach (var order in Party.Orders.Where(i => !i.Closed))
            {
                foreach (var item in order.Items)
                {
                    // A null seat compares false here, so items without a seat are ignored along
                    // with seat 0.
                    if (item.Seat > 0)
                    {
                        if (!seatsRepresented.Contains(item.Seat.Value))
                        {
                            seatsRepresented.Add(item.Seat.Value);
                        }
                    }
                }
            }

            // At least two distinct seats are needed. Seats 1, 1 and 2 give {1, 2}, which is true,
            // while seats 0 and 3 give {3}, which is false.
            return seatsRepresented.Count > 1;
        }
    }

    public bool CanSplitItem
    {
        get
        {
            // Every selected item in an open order must be unsplit, have a quantity of at most 1,
            // and be sent. One item failing any of these makes the result false.
            if (SelectedItems.Count == 0) return false;

            foreach (var order in Party.Orders.Where(i => !i.Closed))
            {
                foreach (var item in order.Items)
                {
                    if (!SelectedItems.Contains(item.Id)) continue;

                    if (item.SplitCount != null)
                    {
                        return false;
                    }

                    if (item.Quantity > 1)
                    {
                        return false;
                    }

                    if(!item.IsSent)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
