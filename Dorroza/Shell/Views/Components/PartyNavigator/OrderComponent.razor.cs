/*
 * Builds the item groups a party navigator shows for the current order and handles two user
 * actions on that order. The GroupedItems getter rebuilds its list from Order.Items on every read,
 * shaped by ItemGroupType: one ungrouped bucket, fixed seat buckets, or one bucket per distinct
 * course. ReopenAsync acts only on a closed order and SetSeat only on an open one; both skip while
 * State is Processing and return State to Rendered when done.
 */
using Dorroza.Shell.Models;
using Dorroza.Shell.Models.OrderViews;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Views.Bases;

using Microsoft.AspNetCore.Components;

using MudBlazor;

namespace Dorroza.Shell.Views.Components.PartyNavigator;

public partial class OrderComponent : BaseOrderingComponent
{
    [Parameter]
    public PartyNavigatorItemGroupType ItemGroupType { get; set; }

    [Parameter]
    public int Height { get; set; }

    /// <summary>
    /// Recomputed on each access; any ItemGroupType other than None, Seat or Course yields an empty
    /// list.
    /// </summary>
    public List<PartyNavigatorItemGroup> GroupedItems
    {
        get
        {
            List<PartyNavigatorItemGroup> groupedItems = new List<PartyNavigatorItemGroup>();

            if (ItemGroupType == PartyNavigatorItemGroupType.None)
            {
                PartyNavigatorItemGroup group = new PartyNavigatorItemGroup();
                group.Items.AddRange(Order.Items);

                groupedItems.Add(group);
            }
            else if (ItemGroupType == PartyNavigatorItemGroupType.Seat)
            {
                // Seats 0 to 8 always give nine groups, including empty ones, and seat 0 is
                // labelled as the table; items with a seat above 8 land in no group.
                List<byte> seatLine = new List<byte> { 0, 1, 2, 3, 4, 5, 6, 7, 8 };

                foreach (byte seat in seatLine)
                {
                    PartyNavigatorItemGroup group = new PartyNavigatorItemGroup()
                    {
                        Value = seat
                    };

                    if (seat == 0)
                    {
                        group.Name = $"{Dorroza.Shell.Resources.PartyNavigator.Table}";
                    }
                    else
                    {
                        group.Name = $"{Dorroza.Shell.Resources.PartyNavigator.Seat} {seat}";
                    }

                    foreach (OrderItemView item in Order.Items)
                    {
                        if (item.Seat == seat)
                        {
                            group.Items.Add(item);
                        }
                    }

                    groupedItems.Add(group);
                }
            }
            else if (ItemGroupType == PartyNavigatorItemGroupType.Course)
            {
                // Null and empty courses are distinct values here, so each can form its own group,
                // and both are named NoCourse.
                List<string> courseLine = Order.Items
                    .OrderBy(i => i.Course)
                    .Select(i => i.Course)
                    .Distinct()
                    .ToList();

                foreach (string course in courseLine)
                {
                    PartyNavigatorItemGroup group = new PartyNavigatorItemGroup()
                    {
                        Value = course,
                    };

                    if (string.IsNullOrEmpty(course))
                    {
                        group.Name = $"{Dorroza.Shell.Resources.PartyNavigator.NoCourse}";
                    }
                    else
                    {
                        group.Name = $"{course}";
                    }

                    // Items inside a course group are listed in seat order.
                    foreach (OrderItemView item in Order.Items.OrderBy(i => i.Seat))
                    {
                        if (item.Course == course)
                        {
                            group.Items.Add(item);
                        }
                    }

                    groupedItems.Add(group);
                }
            }

            return groupedItems;
        }
    }

    public async Task ReopenAsync()
    {
        if (!Order.Closed)
        {
            return;
        }

        // Stops a second reopen request from starting while an earlier one is still awaiting
        // ProcessAsync.
        if (this.State == ComponentState.Processing)
        {
            return;
        }

        this.State = ComponentState.Processing;

        await ButtonFunctionProcessor.ProcessAsync("ReopenOrder", null);

        this.State = ComponentState.Rendered;
    }

    public void SetSeat(byte seat)
    {
        if (Order.Closed)
        {
            return;
        }

        if (this.State == ComponentState.Processing)
        {
            return;
        }

        this.State = ComponentState.Processing;

        // Toggles the selection: with Seat at 3, SetSeat(3) sets it to 0 (the table), while
        // SetSeat(5) sets it to 5.
        OrderingUIState.Seat = OrderingUIState.Seat == seat ? (byte)0 : seat;

        this.State = ComponentState.Rendered;
    }
}
