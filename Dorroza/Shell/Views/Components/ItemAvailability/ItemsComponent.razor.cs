/*
 * Lets the user switch an item availability row between unlimited, limited and unavailable, or
 * edit its available or remaining count, by sending a one-item UpdateItemAvailability to
 * OrderingService. Every method follows the same order: build the request from the row, await the
 * update, and change the row's fields in place only after the update returns without an
 * OrderingException. If it throws, the message is shown through MessageDialogService and the row
 * keeps its old values. The two quantity editors first read a number from InputDialogService's
 * numeric keypad.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.State;
using Dorroza.Shell.Models;
using Dorroza.Shell.Services.InputDialog;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dorroza.Shell.Views.Components.ItemAvailability;

public partial class ItemsComponent
{
    /// <summary>
    /// Rows supplied by the parent; the initializer keeps the list non-null when nothing is bound.
    /// </summary>
    [Parameter] public List<ItemAvailabilityView> Items { get; set; } = new();

    [Inject] public IInputDialogService InputDialogService { get; set; }

    public async Task SetUnlimitedAsync(ItemAvailabilityView itemAvailability)
    {
        // A null QuantityAvailable is sent here; on success the row is marked neither limited nor
        // unavailable, while Available and Remaining keep their old values.
        var data = new UpdateItemAvailability
        {
            Details = new List<ItemAvailabilityDetail>
            {
                new ItemAvailabilityDetail
                {
                    ItemId = itemAvailability.ItemId,
                    QuantityAvailable = null
                }
            }
        };

        try
        {
            await OrderingService.UpdateItemAvailabilityAsync(data);
        }
        catch (OrderingException e)
        {
            await MessageDialogService.PromptErrorAsync(e.Message);
            return;
        }
        itemAvailability.Limited = false;
        itemAvailability.Unavailable = false;
    }

    public async Task SetLimitedAsync(ItemAvailabilityView itemAvailability)
    {
        // A row whose Available is 0 is given 25 instead, so Available 0 with Sold 3 sends 25 and
        // leaves Remaining at 22; any other count is resent unchanged.
        var availableValue = itemAvailability.Available == 0 
            ? 25 
            : itemAvailability.Available;

        var data = new UpdateItemAvailability
        {
            Details = new List<ItemAvailabilityDetail>
            {
                new ItemAvailabilityDetail
                {
                    ItemId = itemAvailability.ItemId,
                    QuantityAvailable = availableValue
                }
            }
        };

        try
        {
            await OrderingService.UpdateItemAvailabilityAsync(data);
        }
        catch (OrderingException e)
        {
            await MessageDialogService.PromptErrorAsync(e.Message);
            return;
        }
        itemAvailability.Limited = true;
        itemAvailability.Unavailable = false;
        itemAvailability.Available = availableValue;
        // Recomputed from the new Available so that Remaining stays equal to Available minus Sold.
        itemAvailability.Remaining = itemAvailability.Available - itemAvailability.Sold;
    }

    public async Task SetUnavailableAsync(ItemAvailabilityView itemAvailability)
    {
        // Sends a quantity of 0; on success only the Limited and Unavailable flags change, not
        // Available or Remaining.
        var data = new UpdateItemAvailability
        {
            Details = new List<ItemAvailabilityDetail>
            {
                new ItemAvailabilityDetail
                {
                    ItemId = itemAvailability.ItemId,
                    QuantityAvailable = 0
                }
            }
        };

        try
        {
            await OrderingService.UpdateItemAvailabilityAsync(data);
        }
        catch (OrderingException e)
        {
            await MessageDialogService.PromptErrorAsync(e.Message);
            return;
        }
        itemAvailability.Limited = false;
        itemAvailability.Unavailable = true;
    }

    public async Task SetQuantityAvailableAsync(ItemAvailabilityView itemAvailability)
    {
        var valueString = await InputDialogService.OpenNumericKeypadAsync(
            Dorroza.Shell.Resources.ItemAvailability.QuantityAvailable,
            itemAvailability.Available.ToString(),
            NumericKeypadType.Integer,
            4);
        // An empty or null keypad result leaves this at 0, so 0 is sent; text that is not an
        // integer ends the method with no request and no change to the row.
        var valueInt = 0;

        if (!string.IsNullOrEmpty(valueString))
        {
            if (!int.TryParse(valueString, out valueInt)) 
                return;
        }

        var data = new UpdateItemAvailability
        {
            Details = new List<ItemAvailabilityDetail>
            {
                new ItemAvailabilityDetail
                {
                    ItemId = itemAvailability.ItemId,
                    QuantityAvailable = valueInt
                }
            }
        };

        try
        {
            await OrderingService.UpdateItemAvailabilityAsync(data);
        }
        catch (OrderingException e)
        {
            await MessageDialogService.PromptErrorAsync(e.Message);
            return;
        }
        itemAvailability.Available = valueInt;
        // Entering 10 with Sold 4 gives Available 10 and Remaining 6.
        itemAvailability.Remaining = valueInt - itemAvailability.Sold;
    }

    public async Task SetQuantityRemainingAsync(ItemAvailabilityView itemAvailability)
    {
        var valueString = await InputDialogService.OpenNumericKeypadAsync(
            Dorroza.Shell.Resources.ItemAvailability.QuantityRemaining, 
            itemAvailability.Remaining.ToString(),
            NumericKeypadType.Integer,
            4);
        // The same empty-input rule applies here: empty input counts as 0 remaining, so the new
        // Available becomes just Sold.
        var valueInt = 0;

        if (!string.IsNullOrEmpty(valueString))
        {
            if (!int.TryParse(valueString, out valueInt))
                return;
        }

        // The new available is the row's Sold plus the entered remaining, whether or not the
        // state has the item with a QuantityAvailable.
        valueInt = itemAvailability.Sold + valueInt;

        // With Sold 4 and 6 entered, this sends 10, and the row ends with Available 10 and
        // Remaining 6.
        var data = new UpdateItemAvailability
        {
            Details = new List<ItemAvailabilityDetail>
            {
                new ItemAvailabilityDetail
                {
                    ItemId = itemAvailability.ItemId,
                    QuantityAvailable = valueInt
                }
            }
        };

        try
        {
            await OrderingService.UpdateItemAvailabilityAsync(data);
        }
        catch (OrderingException e)
        {
            await MessageDialogService.PromptErrorAsync(e.Message);
            return;
        }
        itemAvailability.Available = valueInt;
        itemAvailability.Remaining = valueInt - itemAvailability.Sold;
    }
}
