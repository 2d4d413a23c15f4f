/*
 * Converts a state order and its items into a historical order. Translate copies the fields and
 * numbers the items by their position. Resolve runs separately and fills the destination and
 * workflow names from settings, including inactive entries, so names still resolve for settings
 * deactivated after the order was taken.
 */
using Dorroza.Settings;
using Dorroza.Settings.Site;
using System.Collections.Generic;
using System.Linq;
using HistoricalOrder = Dorroza.Historical.Site.Order;
using HistoricalOrderItem = Dorroza.Historical.Site.OrderItem;
using StateOrder = Dorroza.State.IOrder;
using StateOrderItem = Dorroza.State.IOrderItem;

namespace Dorroza.Historical.Translation;

internal class OrderTranslator : IOrderTranslator
{
    private readonly ISettingsService _settingsService;

    public OrderTranslator(ISettingsService settingsService)
    {
        _settingsService = settingsService;
    }

    public void Resolve(HistoricalOrder order)
    {
        // The name is overwritten only when there is a destination number and settings return a
        // Destination. Otherwise it keeps the value set by Translate: the state's name, or an
        // empty string.
        if (order.DestinationNumber.HasValue && _settingsService.GetDestination(order.DestinationNumber.Value, includeInactive: true) is Destination destination)
        {
            order.DestinationName = destination.Name;
        }
        // A null Items list is skipped. For each item the workflow name becomes null when the item
        // has no workflow number.
        order.Items?.ForEach(orderItem =>
        {
            orderItem.WorkflowName = orderItem.WorkflowNumber.HasValue ? _settingsService.GetWorkflow(orderItem.WorkflowNumber.Value, includeInactive: true).Name : null;
        });
    }

    public HistoricalOrder Translate(StateOrder state)
    {
        // A missing channel or destination name becomes an empty string, not null. ExtendedData is
        // copied into a new dictionary, and items go through the position-numbering overload.
        return new HistoricalOrder
        {
            Application = state.Application,
            CreatedTime = state.Created,
            ChannelName = state.ChannelName ?? "",
            ChannelNumber = state.ChannelNumber,
            DestinationName = state.DestinationName ?? "",
            DestinationNumber = state.DestinationNumber,
            EarlyThreshold = state.EarlyThreshold,
            Employee = state.Employee,
            ExtendedData = state.ExtendedData.ToDictionary(),
            Id = state.Id,
            InitialExpectedFinishTime = state.InitialExpectedFinishTime,
            InitialExpectedReleaseTime = state.InitialExpectedReleaseTime,
            InitialExpectedStartTime = state.InitialExpectedStartTime,
            Items = Translate(state.Items),
            LateThreshold = state.LateThreshold,
            Name = state.Name,
            Phone = state.Phone,
            Priority = state.Priority,
            RequestedTime = state.RequestedFinishTime,
            SendGuestNotifications = state.SendGuestNotifications,
            SourceChannelId = state.SourceChannelId,
            SourceChannelName = state.SourceChannelName,
            SourceDeviceId = state.SourceDeviceId,
            SourceId = state.SourceId,
            SyncTime = state.SyncTime,
            Table = state.Table,
            TargetThreshold = state.TargetThreshold,
            IntegrationOrderId = state.IntegrationOrderId
        };
    }

    /// <summary>
    /// Position is not set here; only the overload that takes a position sets it.
    /// </summary>
    private HistoricalOrderItem Translate(StateOrderItem item)
    {
        return new HistoricalOrderItem
        {
            Id = item.Id,
            ExcludedFromTiming = item.ExcludeFromTimingSync,
            Guest = item.Guest,
            Ignored = item.Ignored,
            InitialExpectedFinishTime = item.InitialExpectedFinishTime,
            InitialExpectedReleaseTime = item.InitialExpectedReleaseTime,
            InitialExpectedStartTime = item.InitialExpectedStartTime,
            IsExpoOnly = item.IsExpoOnly,
            Item = item.Item,
            Modifiers = Translate(item.Modifiers),
            Name = item.Name,
            Notes = item.Notes,
            Price = item.Price,
            Quantity = item.Quantity,
            SourceId = item.SourceId,
            SourceGroupId = item.SourceGroupId,
            WorkflowMatched = item.WorkflowMatched,
            WorkflowNumber = item.WorkflowNumber
        };
    }

    /// <summary>
    /// Select's index gives zero-based positions in the state list's order, so items [a, b, c] get
    /// positions 0, 1 and 2.
    /// </summary>
    private List<HistoricalOrderItem> Translate(IReadOnlyList<StateOrderItem> items) =>
        items.Select((item, index) => Translate(item, index)).ToList();

    private HistoricalOrderItem Translate(StateOrderItem item, int position)
    {
        var historicalOrder = Translate(item);
        historicalOrder.Position = position;
        return historicalOrder;
    }
}
